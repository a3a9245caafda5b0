/*
 * Turns configuration models (UiControl and its subclasses) into view-model controls.
 * GenerateControlByType is the dispatcher; it selects a control by the model's runtime class name.
 * GenerateControls and GenerateTabItems walk lists of models through it, and container cases
 * (group box, group, tab group) call back into these walkers for their nested models, so a model
 * tree becomes a control tree recursively. Models whose class name matches no case produce null;
 * the list walkers drop them.
 */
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

    public static class Generators
    {
        /// <summary>
        /// Both services are resolved once, at type initialization, and shared by every generated
        /// control.
        /// </summary>
        private static readonly IVisibilityDependence VisibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();
        private static readonly IConfigurationProvider ConfigurationProvider = ResourceLocator.GetInstance<IConfigurationProvider>();

        public static ObservableCollection<ControlBase> GenerateControls(ICollection<UiControl> uiControls, Func<ShowDialogArgs, string> showDialog = null, IEnumerable<IoInfo> ioInfos = null)
        {
            // The capacity is preset to the input count; unmatched models yield fewer controls
            // than this.
            var controlsList = new List<ControlBase>(uiControls.Count);

            foreach (var uiControl in uiControls)
            {
                var baseControl = GenerateControlByType(uiControl, false, showDialog, ioInfos);

                if (baseControl != null)
                {
                    // Visibility rules are attached only to controls that were actually created,
                    // pairing each control with the model it came from.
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
                // Only group box models become tabs; every other model in the list is skipped
                // without notice. showDialog and ioInfos are not forwarded, so they take their
                // null defaults.
                if (!(GenerateControlByType(uiControl) is GroupBoxControl baseControl))
                {
                    continue;
                }

                // The tab reuses the group box's generated children, translated text, orientation
                // and wiki link.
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

        public static ControlBase GenerateControlByType(UiControl uiControl, bool isTableControl = false, Func<ShowDialogArgs, string> showDialog = null, IEnumerable<IoInfo> ioInfos = null)
        {
            ControlBase control = null;
            // Dispatch uses the runtime class name, not a property, so each case string must match
            // a model class name exactly; an unmatched name leaves control null.
            switch (uiControl.GetType().Name)
            {
                case "GroupBox":
                    // A null Label falls back to GroupName, which becomes the localization key.
                    // Nested models get ioInfos but not showDialog.
                    control = new GroupBoxControl(uiControl, uiControl.Label ?? uiControl.GroupName)
                    {
                        Controls = GenerateControls(uiControl.NestedControls, ioInfos: ioInfos)
                    };
                    break;
                case "Collection":
                    // An empty or null mask selects the plain state switch; any mask text selects
                    // the masked variant.
                    if (string.IsNullOrEmpty(uiControl.CollectionConfiguration.Mask))
                    {
                        control = StateSwitchControl.Create(uiControl, isTableControl);
                    }
                    else
                    {
                        control = StateSwitchMaskedControl.Create(uiControl, isTableControl);
                    }
                    break;
                case "CustomIoTable":
                    control = new CustomIoControl(uiControl, ConfigurationProvider);
                    break;
                case "FileTransfer":
                    control = FileTransferControl.Create(uiControl, showDialog);
                    break;
                case "CanConfiguration":
                    control = CanConfigurationControl.Create(uiControl);
                    break;
                case "Group":
                    control = new GroupControl(uiControl.Orientation)
                    {
                        Controls = GenerateControls(uiControl.NestedControls, ioInfos: null)
                    };
                    break;
                case "TableLabel":
                    control = new TableLabelControl(uiControl);
                    break;
                case "TextBoxMasked":
                    control = TextBoxMaskedControl.Create(uiControl);
                    break;
                case "TextBoxDomain":
                    control = TextBoxDomainControl.Create(uiControl);
                    break;
                case "BitMask":
                    control = BitMaskControl.Create(uiControl);
                    break;
                case "DropDownList":
                    control = ComboBoxControl.Create(uiControl);
                    break;
                case "List":
                    control = ListControl.Create(uiControl);
                    break;
                case "Lls":
                    control = LlsControl.Create(uiControl);
                    break;
                case "NumberInput":
                    // The comparisons ignore case: "Double" selects the double control, "INT64"
                    // the long one and "uint32" the unsigned one. Any other value, including null,
                    // falls through to the int control.
                    if (string.Equals(uiControl.ParameterType, "double", StringComparison.OrdinalIgnoreCase))
                    {
                        control = DoubleUpDownControl.Create(uiControl, string.Empty);
                    }
                    else if (string.Equals(uiControl.ParameterType, "int64", StringComparison.OrdinalIgnoreCase))
                    {
                        control = LongUpDownControl.Create(uiControl);
                    }
                    else if (string.Equals(uiControl.ParameterType, "uint32", StringComparison.OrdinalIgnoreCase))
                    {
                        control = UIntegerUpDownControl.Create(uiControl);
                    }
                    else
                    {
                        control = IntegerUpDownControl.Create(uiControl, string.Empty);
                    }
                    break;
                case "TextBox":
                case "Mac":
                case "Pin":
                    // Three model names share one text box control; any difference between them
                    // has to come from the model's own settings.
                    control = TextBoxControl.Create(uiControl);
                    break;
                case "TabGroup":
                    control = new UI.Core.Factory.Controls.TabControl(uiControl.WikiUrl)
                    {
                        TabItems = GenerateTabItems(uiControl.NestedControls)
                    };
                    break;
                case "PrioritySwitch":
                    control = PrioritySwitchControlFactory.Create(uiControl);
                    break;
                case "TableControl":
                    // The cast uses as, so a model of another class that carries this name would
                    // be passed on as null.
                    control = DynamicTableControl.Create(uiControl as TableControl);
                    break;
                case "CalculatorModel":
                    control = CalculatorControl.Create(uiControl as CalculatorModel);
                    break;
                case "ButtonModel":
                    control = ButtonControl.Create(uiControl as ButtonModel);
                    break;
                case "RangeSliderModel":
                    control = RangeSliderControl.Create(uiControl as RangeSliderModel);
                    break;
                case "AutoScan":
                    control = AutoScanControl.Create();
                    break;
                case "CustomIoScenarioCollection":
                    control = CustomIoScenarioCollectionControl.Create(uiControl as CustomIoScenarioCollection, ioInfos);
                    break;
            }

            return control;
        }
    }
}
