using Configuration.Generator.Shared.XmlModels;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UI.Core.Controls;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents a factory class used to create <see cref="PriorityControl" /> class.
    /// </summary>
    public class PrioritySwitchControlFactory
    {
        /// <summary>
        /// Creates the specified priority switch control.
        /// </summary>
        /// <param name="uiControl">The ui control.</param>
        /// <returns>
        /// The priority switch control.
        /// </returns>
        public static PriorityControl Create(UiControl uiControl)
        {
            var priorityItems = new List<PrioritySwitchItem>();
            // Only items marked Visible become switch items, so hidden collection items never get
            // a switch.
            var items = uiControl.CollectionConfiguration.CollectionItems.Where(x => x.Visible);
            foreach (var collectionItem in items)
            {
                // Every switch item carries the same collection name and the parameter id written
                // in invariant culture, so all switches point to one parameter and differ only by
                // Value.
                priorityItems.Add(new PrioritySwitchItem(
                    uiControl.CollectionConfiguration.Name,
                    uiControl.ParameterId.ToString(CultureInfo.InvariantCulture))
                {
                    CollectionName = uiControl.CollectionConfiguration.Name,
                    Value = collectionItem.Value
                });
            }

            return new PriorityControl(priorityItems, PropertyVault.Default.GenerateProperty(uiControl), uiControl.Orientation);
        }
    }
}
