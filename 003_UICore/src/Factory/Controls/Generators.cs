namespace UI.Core.Factory.Controls
{
    using System;
    using System.Linq;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using ResourcesLibrary;
    using UI.Core.Services;
    using UI.Core.Controls.Dependencies;
    using Configuration.Generator;
    using Configuration.Generator.Conventions;
    using Configuration.Generator.Shared.XmlModels;
    using Configuration.Generator.Shared.XmlModels.Calculators;
    using Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator;
    using Configuration.Generator.Shared.XmlModels.RangeSlider;
    using Configuration.Generator.Shared.XmlModels.UiControls;
    using WPF.Base;

    /// <summary>
    /// Builds view-model controls from XML layout models, dispatching on the runtime type name of
    /// each model.
    /// </summary>
    public static class Generators
    {
        private static readonly IVisibilityDependence VisibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();
        private static readonly IConfigurationProvider ConfigurationProvider = ResourceLocator.GetInstance<IConfigurationProvider>();

        public static ObservableCollection<ControlBase> GenerateControls(ICollection<UiControl> uiControls, Func<ShowDialogArgs, string> showDialog = null, IEnumerable<IoInfo> ioInfos = null)
        {
            var controlsList = new List<ControlBase>(uiControls.Count);

            foreach (var uiControl in uiControls)
            {
                // Top-level controls are generated with the table flag false; null results are
                // dropped and never get visibility rules.
                var baseControl = GenerateControlByType(uiControl, false, showDialog, ioInfos);

                if (baseControl != null)
                {
                    VisibilityDependence.OnControl(uiControl, baseControl);
                    controlsList.Add(baseControl);
                }
            }

            return new ObservableCollection<ControlBase>(controlsList);
        }

        public static ObservableCollection<TabItem> GenerateTabItems(ICollection<UiControl> uiControls)
        {
            var groupsCollection = new ObservableCollection<TabItem>();

            foreach (var uiControl in uiControls)
            {
                // Only models that produce a GroupBoxControl become tabs; anything else in a tab
                // group is skipped silently.
                if (!(GenerateControlByType(uiControl) is GroupBoxControl baseControl))
                {
                    continue;
                }

                groupsCollection.Add(new TabItem
                {
                    Content = baseControl.Controls,
                    Header = baseControl.Text,
                    Orientation = baseControl.Orientation,
                    WikiUrl = baseControl.WikiUrl
                });

            }

            return groupsCollection;
        }

        /// <summary>
        /// Returns null for any type name without a case, so callers must handle null.
        /// </summary>
        public static ControlBase GenerateControlByType(UiControl uiControl, bool isTableControl = false, Func<ShowDialogArgs, string> showDialog = null, IEnumerable<IoInfo> ioInfos = null)
        {
            ControlBase control = null;
            // Matches on the class's simple name, so renaming a model class silently stops it
            // being generated.
            switch (uiControl.GetType().Name)
            {
                case "GroupBox":
                    var controlItems = uiControl.NestedControls;
                    // Falls back to the group name when no label is set, and nested controls
                    // receive the same I/O info.
                    control = new GroupBoxControl(uiControl, uiControl.Label ?? uiControl.GroupName)
                    {
                        Controls = GenerateControls(controlItems, ioInfos: ioInfos)
                    };
                    break;
                case "Collection":
                    // An empty or missing mask selects the plain state switch; any mask selects
                    // the masked variant.
                    if (string.IsNullOrEmpty(uiControl.CollectionConfiguration.Mask))
                    {
                        var stateSwitchControl = StateSwitchControl.Create(uiControl, isTableControl);
                        control = stateSwitchControl;
                    }
                    else
                    {
                        var stateMaskedControl = StateSwitchMaskedControl.Create(uiControl, isTableControl);
                        control = stateMaskedControl;
                    }
                    break;
                case "CustomIoTable":
                    var customIoControl = new CustomIoControl(uiControl, ConfigurationProvider);
                    control = customIoControl;
                    break;
                case "FileTransfer":
                    var filetranfercontrol = FileTransferControl.Create(uiControl, showDialog);
                    control = filetranfercontrol;
                    break;
                case "CanConfiguration":
                    var canControl = CanConfigurationControl.Create(uiControl);
                    control = canControl;
                    break;
                case "Group":
                    var subControls = uiControl.NestedControls;
                    var groupControl = new GroupControl(uiControl.Orientation)
                    {
                        Controls = GenerateControls(subControls, ioInfos: null)
                    };

                    control = groupControl;
                    break;
                case "TableLabel":
                    var tableLabelControl = new TableLabelControl(uiControl);
                    control = tableLabelControl;
                    break;
                case "TextBoxMasked":
                    var textBoxMaskedControl = TextBoxMaskedControl.Create(uiControl);
                    control = textBoxMaskedControl;
                    break;
                case "TextBoxDomain":
                    var textBoxDomainControl = TextBoxDomainControl.Create(uiControl);
                    control = textBoxDomainControl;
                    break;
                case "BitMask":
                    var bitMaskControl = BitMaskControl.Create(uiControl);
                    control = bitMaskControl;
                    break;
                case "DropDownList":
                    var comboBoxControl = ComboBoxControl.Create(uiControl, (List<IoInfo>)null);
                    control = comboBoxControl;
                    break;
                case "List":
                    var listControl = ListControl.Create(uiControl);
                    control = listControl;
                    break;
                case "Lls":
                    var llsControl = LlsControl.Create(uiControl);
                    control = llsControl;
                    break;
                case "NumberInput":
                    // Parameter type is matched case-insensitively; any unlisted or missing type
                    // falls back to the plain integer input.
                    if (string.Equals(uiControl.ParameterType, "double", StringComparison.OrdinalIgnoreCase))
                    {
                        var doubleUpDownControl = DoubleUpDownControl.Create(uiControl, string.Empty);
                        control = doubleUpDownControl;
                    }
                    else if (string.Equals(uiControl.ParameterType, "int64", StringComparison.OrdinalIgnoreCase))
                    {
                        var longUpDownControl = LongUpDownControl.Create(uiControl);
                        control = longUpDownControl;
                    }
                    else if (string.Equals(uiControl.ParameterType, "uint32", StringComparison.OrdinalIgnoreCase))
                    {
                        var intUpDownControl = UIntegerUpDownControl.Create(uiControl);
                        control = intUpDownControl;
                    }
                    else
                    {
                        var intUpDownControl = IntegerUpDownControl.Create(uiControl, string.Empty);
                        control = intUpDownControl;
                    }
                    break;
                case "TextBox":
                case "Mac":
                case "Pin":
                    var textBoxControl = TextBoxControl.Create(uiControl);
                    control = textBoxControl;
                    break;
                case "TabGroup":
                    var nestedTabControls = uiControl.NestedControls;
                    var tabItems = GenerateTabItems(nestedTabControls);
                    var tabControl = new UI.Core.Factory.Controls.TabControl(uiControl.WikiUrl)
                    {
                        TabItems = tabItems
                    };
                    control = tabControl;
                    break;
                case "PrioritySwitch":
                    var prioritySwitchControl = PrioritySwitchControlFactory.Create(uiControl);
                    control = prioritySwitchControl;
                    break;
                case "TableControl":
                    // These casts yield null if the model is not of the expected class despite its
                    // name.
                    var dynamicTableControl = DynamicTableControl.Create(uiControl as TableControl);
                    control = dynamicTableControl;
                    break;
                case "CalculatorModel":
                    var calculatorControl = CalculatorControl.Create(uiControl as CalculatorModel);
                    control = calculatorControl;
                    break;
                case "ButtonModel":
                    var buttonsControl = ButtonControl.Create(uiControl as ButtonModel);
                    control = buttonsControl;
                    break;
                case "RangeSliderModel":
                    var rangeSliderControl = RangeSliderControl.Create(uiControl as RangeSliderModel);
                    control = rangeSliderControl;
                    break;
                case "AutoScan":
                    var autoScanControl = AutoScanControl.Create();
                    control = autoScanControl;
                    break;
                case "CustomIoScenarioCollection":
                    var customIoScenarioCollectionControl = CustomIoScenarioCollectionControl.Create(uiControl as CustomIoScenarioCollection, ioInfos);
                    control = customIoScenarioCollectionControl;
                    break;
            }

            return control;
        }
    }
}
