/*
 * Holds one scenario control per configured scenario and coordinates their source selections. Each
 * child gets SourceChanged as its callback. When one scenario changes its source, every other
 * scenario is told which source was taken and which was released.
 */
using Configuration.Generator.Conventions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Configuration.Generator.Shared.XmlModels.UiControls;
using System.Windows;
using System.Xml.Serialization;
using System.Windows.Controls;
using Configuration.Generator.Shared;
using Configuration.Generator.Shared.XmlModels;
using WPF.Base;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Controls.Dependencies;
using System.Linq;

namespace UI.Core.Factory.Controls
{
    public class CustomIoScenarioCollectionControl : ControlBase
    {
        private ObservableCollection<ControlBase> _customIoControls;
        public ObservableCollection<ControlBase> CustomIoControls
        {
            get => _customIoControls;
            set => SetProperty(ref _customIoControls, value);
        }

        public CustomIoScenarioCollectionControl(List<CustomIoScenario> scenarios, IEnumerable<IoInfo> ioInfos)
        {
            CustomIoControls = new ObservableCollection<ControlBase>();
            foreach (var scenario in scenarios)
            {
                CustomIoControls.Add(CustomIoScenarioControl.Create(scenario, ioInfos, SourceChanged));
            }
        }

        public override ControlType ControlType => ControlType.ScenarioCollection;


        public static ControlBase Create(CustomIoScenarioCollection scenarioCollection, IEnumerable<IoInfo> ioInfos)
        {
            return new CustomIoScenarioCollectionControl(scenarioCollection.CustomIoScenarios, ioInfos);
        }


        /// <summary>
        /// The child whose source property id equals id is left out, so the sender is not updated
        /// by its own change. For example, if scenario A moves from source 2101 to 2102, every
        /// other scenario gets 2101 back in its list and loses 2102. Children are assumed to be
        /// CustomIoScenarioControl.
        /// </summary>
        private void SourceChanged(int id, int value, int oldValue)
        {
            var controls = CustomIoControls.Where(c => ((CustomIoScenarioControl)c)?.SourceControl?.Property?.Id != id).ToList();
            foreach (var updatingControl in controls)
            {
                ((CustomIoScenarioControl)updatingControl).UpdateSource(value, oldValue);
            }
        }
    }
}
