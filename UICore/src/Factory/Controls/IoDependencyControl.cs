using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Provides 3 respectable dynamic property collection controls that are concluded based on the normalization of available IOs from the device under configuration.
    /// </summary>
    public class IoDependencyControl : ControlBase
    {
        /// <summary>
        /// Gets the control type.
        /// </summary>
	    public override ControlType ControlType => ControlType.IoDepedency;

        /// <summary>
        /// Initializes a new instance of the <see cref="IoDependencyControl" /> class.
        /// </summary>
        /// <param name="itemCount">The number of respectable collections to generate.</param>
        /// <param name="ioItems">IO items.</param>
        /// <param name="ioDependencyModeCollectionConfiguration">A mode 
        /// <see cref="SelectableDynamicPropertyCollection" /> collection configuration.</param>
        /// <param name="startId">The first id of a property to begin P_ids with.</param>
        /// <exception cref="ArgumentNullException">
        /// ioItems
        /// or
        /// ioDependencyModeCollectionConfiguration
        /// </exception>
        public IoDependencyControl(int itemCount, IEnumerable<IoItem> ioItems, CollectionConfiguration ioDependencyModeCollectionConfiguration, int startId)
        {
            // Both arguments are checked before the count test, so a null argument throws even
            // when itemCount is zero or negative.
            if (ioItems == null)
            {
                throw new ArgumentNullException(nameof(ioItems));
            }

            if (ioDependencyModeCollectionConfiguration == null)
            {
                throw new ArgumentNullException(nameof(ioDependencyModeCollectionConfiguration));
            }

            Items = new ObservableCollection<IoDependencyItem>();
            
            // A count of zero or less leaves Items empty and attaches no selection handlers.
            if (itemCount <= 0)
            {
                return;
            }

            // At most three selector pairs are built; a requested count of 5 still yields 3.
            itemCount = Math.Min(itemCount, 3);
            for (int i = 0; i < itemCount; i++)
            {
                // Each selector gets its own set of entry objects. Hiding an entry in one selector
                // therefore leaves it visible in the selector where it was picked.
                var ioCollection = new ObservableCollection<SelectableDynamicPropertyBase<int>>(
                    ioItems.Select(ioItem => new SelectableDynamicPropertyBase<int>(string.Empty, ioItem.Name)
                    {
                        Value = ioItem.IoId
                    }));

                // Ids are handed out in pairs: the I/O selector takes startId + 2 * i and its mode
                // selector the next id. With startId 100 and three items, the ids run 100 to 105.
                var ioComboBoxUiControl = new UiControl
                {
                    ControlType = ControlType.ListComboBox,
                    ParameterId = startId + (i * 2),
                    ParameterType = "Int32"
                };
                var ioComboBoxControl = ComboBoxControl.Create(ioComboBoxUiControl);
                ioComboBoxControl.Collection = ioCollection;

                var ioDependencyModeComboBoxControl = ComboBoxControl.Create(new UiControl
                {
                    ControlType = ControlType.ListComboBox,
                    ParameterId = ioComboBoxUiControl.ParameterId + 1,
                    CollectionConfiguration = ioDependencyModeCollectionConfiguration
                });

                var item = new IoDependencyItem
                {
                    IoProperty = ioComboBoxControl,
                    IoDependencyMode = ioDependencyModeComboBoxControl
                };
                Items.Add(item);
            }

            // Normalize all IO collections: When the user selects a IO property, make this item unavaliable for all other collections.

            foreach (var ioDependencyItem in Items)
            {
                // Handlers are attached only after every item exists, so each handler can reach
                // all the other selectors.
                ioDependencyItem.IoProperty.SelectionChanged += (s, a) =>
                {
                    // RemovedItems holds the previous choice and AddedItems the new one. Either
                    // can be empty, which gives null here.
                    var unselectedItem = a.RemovedItems.Cast<SelectableDynamicPropertyBase<int>>().FirstOrDefault();
                    var selectedItem = a.AddedItems.Cast<SelectableDynamicPropertyBase<int>>().FirstOrDefault();

                    foreach (var item in Items.Where(i => i != ioDependencyItem))
                    {
                        // An entry with Value 0 is never hidden or shown by this handler, so it
                        // stays available in every selector.
                        if (selectedItem != null && selectedItem.Value != 0)
                        {
                            // Single needs exactly one entry with the picked IoId in each other
                            // selector. All selectors are built from the same ioItems, so IoId
                            // values there must be unique or this throws.
                            var itemToLock = item.IoProperty.Collection.Single(i => i.Value == selectedItem.Value);
                            itemToLock.IsVisible = false;
                        }

                        // The choice just left is made visible again in the other selectors, so it
                        // can be picked there.
                        if (unselectedItem != null && unselectedItem.Value != 0)
                        {
                            var itemToUnlock = item.IoProperty.Collection.Single(i => i.Value == unselectedItem.Value);
                            itemToUnlock.IsVisible = true;
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Gets or sets a collection of IO dependency items.
        /// </summary>
        public ObservableCollection<IoDependencyItem> Items { get; set; }

        /// <summary>
        /// Creates an instance of a <see cref="IoDependencyControl" /> object.
        /// </summary>
        /// <param name="itemCount">The number of respectable collections to generate.</param>
        /// <param name="ioItems">IO items.</param>
        /// <param name="ioDependencyModeCollection">A mode 
        /// <see cref="SelectableDynamicPropertyCollection" /> collection configuration.</param>
        /// <param name="startId">The first id of a property to begin P_ids with.</param>
        /// <returns>Returns the created instance <see cref="IoDependencyControl" />.</returns>
        public static IoDependencyControl Create(int itemCount, IEnumerable<IoItem> ioItems,
            CollectionConfiguration ioDependencyModeCollection, int startId)
        {
            return new IoDependencyControl(itemCount, ioItems, ioDependencyModeCollection, startId);
        }
    }
}
