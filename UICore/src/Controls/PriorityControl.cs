using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Configuration.Generator.Conventions;
using Configuration.Generator.Enums;
using UI.Core.Factory.Controls;
using UI.Core.Factory.DynamicProperties;
using WPF.Base;

namespace UI.Core.Controls
{
    /// <summary>
    /// Lets the user reorder items; the order is stored in Property as a comma-separated list of
    /// item values.
    /// </summary>
    public class PriorityControl : ControlBase
    {
        private ObservableCollection<PrioritySwitchItem> _collection;
        private Orientation _orientation;
        public override ControlType ControlType => ControlType.DigitalPriorityControl;

        public ObservableCollection<PrioritySwitchItem> Collection
        {
            get => _collection;
            set => SetProperty(ref _collection, value);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set => SetProperty(ref _orientation, value);
        }

        public RelayCommand<PrioritySwitchItem> SwapUpCommand { get; }
        public RelayCommand<PrioritySwitchItem> SwapDownCommand { get; }

        public PriorityControl(IEnumerable<PrioritySwitchItem> controlCollectionConfiguration, DynamicPropertyBase property, Orientation orientation)
        {
            _collection = new ObservableCollection<PrioritySwitchItem>(controlCollectionConfiguration);
            _orientation = orientation;
            SwapUpCommand = new RelayCommand<PrioritySwitchItem>(SwapUp);
            SwapDownCommand = new RelayCommand<PrioritySwitchItem>(SwapDown);
            Property = property;
            // Any change to Property, including the one SavePriorities writes, reapplies the
            // stored order to the collection.
            Property.PropertyChanged += (s, a) => { SetUpPriorities(); };
        }

        /// <summary>
        /// Moving the first item up gives a target index of -1, which SavePriorities ignores.
        /// </summary>
        private void SwapUp(PrioritySwitchItem value)
        {
            SavePriorities(Collection.IndexOf(value), Collection.IndexOf(value) - 1);
        }

        /// <summary>
        /// Moving the last item down gives a target index equal to Count, which is ignored too.
        /// </summary>
        private void SwapDown(PrioritySwitchItem value)
        {
            SavePriorities(Collection.IndexOf(value), Collection.IndexOf(value) + 1);
        }

        /// <summary>
        /// Reorders the collection to match the stored list, e.g. "2,0,1" puts the item with Value
        /// 2 first.
        /// </summary>
        private void SetUpPriorities()
        {
            if (Property == null)
            {
                return;
            }
            var priorityList = Property.GetValue()?.ToString()?.Split(',');

            for (int i = 0; i < priorityList?.Length; i++)
            {
                // Entries that are not integers are skipped, and their position index is still
                // consumed.
                if (!int.TryParse(priorityList[i], out var value))
                {
                    continue;
                }
                var selectedItem = Collection.FirstOrDefault(x => x.Value == value);
                // A value with no item, such as a hidden one, is skipped, and a position past the
                // end moves the item last, so the listed items still follow the stored order.
                if (selectedItem == null)
                {
                    continue;
                }
                Collection.Move(Collection.IndexOf(selectedItem), Math.Min(i, Collection.Count - 1));
            }
        }

        /// <summary>
        /// Moves first, then writes the new order, so the PropertyChanged handler finds the
        /// collection already in that order.
        /// </summary>
        private void SavePriorities(int selectedItemIndex, int newItemIndex)
        {
            // The first item cannot move up nor the last one down; the order stays as it is.
            if (newItemIndex < 0 || newItemIndex >= Collection.Count)
            {
                return;
            }
            Collection.Move(selectedItemIndex, newItemIndex);

            var priorityList = Collection.Select(c => c.Value);
            Property.UpdateValue(string.Join(",", priorityList));
        }
    }
}
