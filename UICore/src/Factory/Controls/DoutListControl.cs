/*
 * Builds ItemsCount rows for one geozone from a DoutConfiguration. Each row holds an enable switch
 * and three integer inputs (on duration, off duration, active time). Each row's parameter ids are
 * the matching UiControl's start id, plus its per-row offset times the row index, plus a geozone
 * shift. All four start from the default value "0".
 */
using System.Collections.ObjectModel;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;

namespace UI.Core.Factory.Controls
{
    public class DoutListControl : ControlBase
    {
        public ObservableCollection<DoutListItem> Items { get; set; }

        public override ControlType ControlType => ControlType.DoutList;

        public DoutListControl(int geozoneNo, DoutConfiguration doutList)
        {
            Items = new ObservableCollection<DoutListItem>();
            // Geozone shift applied to every parameter id. For example, geozone 2 with Offset 100
            // gives 200; an enable StartId of 5000 with Offset 4 then gives row 3 the id 5000 + 12
            // + 200 = 5212.
            var moveOffset = geozoneNo * doutList.Offset;
            var enableUiControl = doutList.Enable;
            var dOutOnDurationUiControl = doutList.DoutOnDuration;
            var dOutOffDurationUiControl = doutList.DoutOffDuration;
            var activeTimeUiControl = doutList.ActiveTime;
            for (var i = 0; i < doutList.ItemsCount; i++)
            {
                // The shared Enable UiControl's label is overwritten on each row, numbered from 1,
                // before the switch is created from that same object, so after the loop it keeps
                // the last row's label.
                enableUiControl.Label = $"{doutList.ItemsLabel} {i + 1}";
                var newItem = new DoutListItem
                {
                    Enable = StateSwitchControl.CreateGeoFencing(enableUiControl.StartId + (enableUiControl.Offset * i) + moveOffset, doutList.Enable, "0", doutList.ItemsLabel),
                    DoutOnDuration = IntegerUpDownControl.Create(dOutOnDurationUiControl.StartId + (dOutOnDurationUiControl.Offset * i) + moveOffset, dOutOnDurationUiControl, "0", "DoutOnDuration"),
                    DoutOffDuration = IntegerUpDownControl.Create(dOutOffDurationUiControl.StartId + (dOutOffDurationUiControl.Offset * i) + moveOffset, dOutOffDurationUiControl, "0", "DoutOffDuration"),
                    ActiveTime = IntegerUpDownControl.Create(activeTimeUiControl.StartId + (activeTimeUiControl.Offset * i) + moveOffset, activeTimeUiControl, "0", "ActiveTime"),
                };
                Items.Add(newItem);
            }
        }

        public static DoutListControl Create(int geozoneNo, DoutConfiguration doutList)
        {
            return new DoutListControl(geozoneNo, doutList);
        }
    }

    /// <summary>
    /// Plain holder for one row's controls; its setters raise no change notifications.
    /// </summary>
    public class DoutListItem
    {
        public StateSwitchControl Enable { get; set; }
        public IntegerUpDownControl DoutOnDuration { get; set; }
        public IntegerUpDownControl DoutOffDuration { get; set; }
        public IntegerUpDownControl ActiveTime { get; set; }
    }
}
