/*
 * View model for one I/O scenario. It holds a source combo listing I/O entries, an operand combo,
 * low-level, high-level and activation-delay integer inputs, and optional ignore and logic
 * switches, each registered with the visibility dependence service. When the source changes, the
 * level bounds and operand choices are rebuilt from the chosen I/O entry and the parent callback
 * receives the new and previous source. The low and high inputs limit each other: low's maximum
 * follows high's value, and high's minimum follows low's value. UpdateSource, driven by sibling
 * scenarios, returns released sources to the list and removes sources taken elsewhere.
 */
using Configuration.Generator.Conventions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configuration.Generator.Shared.XmlModels.UiControls;
using System.Text;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;
using Configuration.Generator.Shared;
using Configuration.Generator.Shared.XmlModels;
using WPF.Base;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Controls.Dependencies;

namespace UI.Core.Factory.Controls
{
    public class CustomIoScenarioControl : ControlBase
    {
        private readonly IEnumerable<IoInfo> _ioInfos;
        /// <summary>
        /// The source value last reported to the parent, sent as oldValue on the next change; it
        /// starts at 0.
        /// </summary>
        private int _sourceOldValue;
        private string _groupName;
        private readonly Action<int, int, int> _sourceChangedAction;

        private ComboBoxControl _sourceControl;
        private ComboBoxControl _operandControl;
        private IntegerUpDownControl _lowLevelControl;
        private IntegerUpDownControl _highLevelControl;
        private IntegerUpDownControl _activationDelayControl;
        private StateSwitchControl _ignore;
        private StateSwitchControl _logic;

        public CustomIoScenarioControl(CustomIoScenario scenario, IEnumerable<IoInfo> ioInfos, Action<int, int, int> sourceChangedAction)
        {
            var visibilityDependence = ResourceLocator.GetInstance<IVisibilityDependence>();
            _sourceChangedAction = sourceChangedAction;
            _ioInfos = ioInfos;
            GroupName = scenario.GroupName;
            ValidationRule = scenario.Validate;
            Disabled = scenario.Disabled;
            ReadOnly = scenario.ReadOnly;
            // The scenario is passed as the UiControl, so the source combo gets one item per I/O
            // entry.
            SourceControl = ComboBoxControl.Create(scenario, _ioInfos.ToList());
            OperandControl = ComboBoxControl.Create(scenario.Operand);
            visibilityDependence.OnControl(scenario.Operand, OperandControl);
            LowLevelControl = IntegerUpDownControl.Create(scenario.LowLevel, "LowLevel");
            visibilityDependence.OnControl(scenario.LowLevel, LowLevelControl);
            HighLevelControl = IntegerUpDownControl.Create(scenario.HighLevel, "HighLevel");
            visibilityDependence.OnControl(scenario.HighLevel, HighLevelControl);
            ActivationDelayControl = IntegerUpDownControl.Create(scenario.ActivationDelay, "ActivationDelay");
            visibilityDependence.OnControl(scenario.ActivationDelay, ActivationDelayControl);

            if (scenario.Ignore != null)
            {
                Ignore = StateSwitchControl.Create(scenario.Ignore, false);
                visibilityDependence.OnControl(scenario.Ignore, Ignore);
            }

            if (scenario.Logic != null)
            {
                Logic = StateSwitchControl.Create(scenario.Logic, false);
                visibilityDependence.OnControl(scenario.Logic, Logic);
            }

            // The initial source is the first I/O entry's parameter id, or 0 when there are none.
            // It is set before the handler is attached, so it does not trigger the handler; the
            // manual call below applies it instead.
            SourceControl.Property.UpdateValue(_ioInfos.FirstOrDefault()?.ParameterId ?? 0);
            SourceControl.Property.PropertyChanged += SourceControl_PropertyChanged;
            LowLevelControl.Property.PropertyChanged += LowLevelProperty_PropertyChanged;
            HighLevelControl.Property.PropertyChanged += HighLevelProperty_PropertyChanged;
            // Called directly with null args, which the handler ignores, to apply bounds and
            // operand items for the initial source and to notify the parent.
            SourceControl_PropertyChanged(SourceControl.Property, null);
        }

        public string GroupName
        {
            get => _groupName;
            set => SetProperty(ref _groupName, value);
        }

        public override ControlType ControlType => ControlType.CustomIoScenario;

        public ComboBoxControl SourceControl
        {
            get => _sourceControl;
            set => SetProperty(ref _sourceControl, value);
        }

        public ComboBoxControl OperandControl
        {
            get => _operandControl;
            set => SetProperty(ref _operandControl, value);
        }

        public IntegerUpDownControl LowLevelControl
        {
            get => _lowLevelControl;
            set => SetProperty(ref _lowLevelControl, value);
        }

        public IntegerUpDownControl HighLevelControl
        {
            get => _highLevelControl;
            set => SetProperty(ref _highLevelControl, value);
        }

        public IntegerUpDownControl ActivationDelayControl
        {
            get => _activationDelayControl;
            set => SetProperty(ref _activationDelayControl, value);
        }
        public StateSwitchControl Ignore
        {
            get => _ignore;
            set => SetProperty(ref _ignore, value);
        }
        public StateSwitchControl Logic
        {
            get => _logic;
            set => SetProperty(ref _logic, value);
        }
        /// <summary>
        /// Sets ParameterType to "int32" on the passed scenario before construction; the handlers
        /// below cast the source and level properties to Int32DynamicProperty.
        /// </summary>
        public static ControlBase Create(CustomIoScenario scenario, IEnumerable<IoInfo> ioInfos, Action<int, int, int> sourceChangedAction)
        {
            scenario.ParameterType = "int32";
            return new CustomIoScenarioControl(scenario, ioInfos, sourceChangedAction);
        }

        /// <summary>
        /// Runs on every PropertyChanged of the source property, whatever the property name. When
        /// the value matches no I/O entry (for example 0 with an empty list), it returns early, so
        /// the bounds, operand items and _sourceOldValue are left as they were.
        /// </summary>
        private void SourceControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var sourceProperty = (Int32DynamicProperty)sender;
            IoInfo associatedIoInfo = _ioInfos.FirstOrDefault(i => i.ParameterId == sourceProperty.Value);
            if (associatedIoInfo == null)
            {
                return;
            }

            ((Int32DynamicProperty)LowLevelControl.Property).MinValue = (int)associatedIoInfo.LowMin;
            ((Int32DynamicProperty)HighLevelControl.Property).MaxValue = (int)associatedIoInfo.HighMax;
            // Operand items are rebuilt with consecutive values from 0, skipping any item whose
            // text is "Monitoring" in any case. For example, Off, Monitoring, Low, High become
            // Off=0, Low=1, High=2.
            OperandControl.Collection.Clear();
            int index = 0;
            foreach (var item in associatedIoInfo.CollectionItems.Where(c => !c.Text.Equals("Monitoring", StringComparison.OrdinalIgnoreCase)))
            {
                OperandControl.Collection.Add(new SelectableDynamicPropertyBase<int>(string.Empty, item.Text)
                {
                    PropertyId = OperandControl.Property.Id.ToString(CultureInfo.InvariantCulture),
                    Value = index
                });
                index++;
            }
            // The parent is notified before _sourceOldValue is overwritten, so it receives the
            // previous source as oldValue.
            _sourceChangedAction?.Invoke(sourceProperty.Id, sourceProperty.Value, _sourceOldValue);
            _sourceOldValue = sourceProperty.Value;
            // Commits 1 and then 0, so the operand ends on the first remaining item, passing
            // through another value even when it was already 0.
            OperandControl.CommitValue(1);
            OperandControl.CommitValue(0);
        }

        /// <summary>
        /// Keeps low below or equal to high by setting low's maximum to high's current value; it
        /// fires on any PropertyChanged of the high property.
        /// </summary>
        private void HighLevelProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Int32DynamicProperty)LowLevelControl.Property).MaxValue = ((Int32DynamicProperty)sender).Value;
        }

        /// <summary>
        /// The mirror rule: high's minimum becomes low's current value.
        /// </summary>
        private void LowLevelProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ((Int32DynamicProperty)HighLevelControl.Property).MinValue = ((Int32DynamicProperty)sender).Value;
        }

        /// <summary>
        /// oldValue is the source another scenario released. It is added back only if absent from
        /// this list and matching an I/O entry, with its parameter id as text. value is the source
        /// that scenario took: it is removed here, and if this scenario had it selected, it
        /// switches to the first remaining item. For example, list {2101, 2103} with a sibling
        /// moving from 2102 to 2103 becomes {2101, 2102}.
        /// </summary>
        public void UpdateSource(int value, int oldValue)
        {
            if (SourceControl.Collection.FirstOrDefault(i => i.Value == oldValue) == null)
            {
                var releasedIoInfo = _ioInfos.FirstOrDefault(i => i.ParameterId == oldValue);
                if (releasedIoInfo != null)
                {
                    SourceControl.Collection.Add(new SelectableDynamicPropertyBase<int>(string.Empty, releasedIoInfo.ParameterId.ToString())
                    {
                        PropertyId = SourceControl.Property.Id.ToString(CultureInfo.InvariantCulture),
                        Value = releasedIoInfo.ParameterId
                    });
                }
            }

            var takenItem = SourceControl.Collection.FirstOrDefault(i => i.Value == value);
            if (takenItem != null)
            {
                SourceControl.Collection.Remove(takenItem);
                if ((int)SourceControl.Property.GetValue() == value)
                {
                    var newSelectedItem = SourceControl.Collection.FirstOrDefault();
                    if (newSelectedItem != null)
                    {
                        SourceControl.Property.UpdateValue(newSelectedItem.Value);
                    }
                }
            }
            // Replaces the collection with a copy sorted by value, so a re-added entry appears in
            // order rather than at the end.
            SourceControl.Collection = new ObservableCollection<SelectableDynamicPropertyBase<int>>(SourceControl.Collection.OrderBy(c => c.Value));
        }
    }
}
