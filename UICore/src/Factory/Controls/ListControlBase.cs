using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents a property container that has multiple child controls.
    /// </summary>
    /// <typeparam name="T">A control that is <see cref="DynamicPropertyBase"/>.</typeparam>
    /// <seealso cref="UI.Core.Factory.Controls.LabeledControlBase" />
    public abstract class ListControlBase<T> : LabeledControlBase where T : DynamicPropertyBase
    {
        private readonly PropertyChangedEventHandler _notifyValuesPropertyChanged;
        private ObservableCollection<T> _values;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListControlBase{T}"/> class.
        /// </summary>
        protected ListControlBase()
        {
            // A change to any item raises PropertyChanged for "Values", so bindings read the whole
            // collection again.
            _notifyValuesPropertyChanged = (a, b) => { Update(); };
            Values = new ObservableCollection<T>();
            _values.CollectionChanged += Values_CollectionChanged;
        }

        /// <summary>
        /// Gets or sets the values collection.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public ObservableCollection<T> Values
        {
            get => _values;
            set
            {
                if (_values != null)
                {
                    // The old collection and its items are detached first, so they stop driving
                    // updates for this control.
                    _values.CollectionChanged -= Values_CollectionChanged;
                    foreach (T item in _values)
                    {
                        if (item != null)
                        {
                            item.PropertyChanged -= _notifyValuesPropertyChanged;
                        }
                    }
                }

                SetProperty(ref _values, value);

                if (value != null)
                {
                    value.CollectionChanged += Values_CollectionChanged;
                }
            }
        }
        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed and replaced items stop driving updates; a Clear reports no old items.
            foreach (T item in e.OldItems ?? new List<T>())
            {
                if (item != null)
                {
                    item.PropertyChanged -= _notifyValuesPropertyChanged;
                }
            }

            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                // Added, replacing and moved items are handled. NewItems being null is treated as an
                // empty list.
                foreach (T item in e.NewItems! ?? new List<T>())
                {
                    if (item != null)
                    {
                        // Removing the handler before adding it keeps an item that is added twice
                        // from firing Update twice.
                        item.PropertyChanged -= _notifyValuesPropertyChanged;
                        item.PropertyChanged += _notifyValuesPropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Updates of message and mask of the wrapped group of controls when controls value is changed.
        /// </summary>
        public void Update()
        {
            OnPropertyChanged("Values");
        }
    }
}
