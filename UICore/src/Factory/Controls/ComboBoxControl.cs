/*
 * Builds the view model for a drop-down of int-valued choices and keeps the base class's allowed
 * values in step with its item collection. The constructor subscribes to the collection, so each
 * item added or removed through it is registered or dropped as an allowed value. The two static
 * factories copy label, validation and state flags from a UiControl and fill the collection from
 * visible configured items. The first factory also adds one item per I/O entry. When a list
 * configuration exists, either factory registers the collection with the messenger under the
 * list's start id. The view reports selection changes through HandleSelectionChanged, which
 * re-raises them to subscribers.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Localization;
using System.Windows.Controls;
using ResourcesLibrary;

namespace UI.Core.Factory.Controls
{
    public class ComboBoxControl : CollectionControlBase<int>, ILocalizable
    {
        private string _text;

        public event Action<object, SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// The handler is attached before any factory fills Collection, so the items added in
        /// Create also become allowed values.
        /// </summary>
        public ComboBoxControl()
        {
            Collection.CollectionChanged += Collection_CollectionChanged;
        }

        public override ControlType ControlType => ControlType.ComboBox;

        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey { get; private set; }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Always an empty array, so nothing is supplied alongside LocalizationKey.
        /// </summary>
        public object[] Params => Array.Empty<object>();

        /// <summary>
        /// Only Add and Remove are mirrored; Reset (as raised by Clear), Replace and Move leave the
        /// allowed values unchanged. Each item is cast to SelectableDynamicPropertyBase&lt;int&gt;,
        /// so an item of another type throws InvalidCastException.
        /// </summary>
        private void Collection_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems!)
                    {
                        AddAllowedValue(((SelectableDynamicPropertyBase<int>)newItem).Value);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems!)
                    {
                        RemoveAllowedValue(((SelectableDynamicPropertyBase<int>)oldItem).Value);
                    }

                    break;
            }
        }

        /// <summary>
        /// Gets its property from PropertyVault with an empty group name, and each item's
        /// PropertyId is the UiControl's ParameterId in invariant culture. Configured items with
        /// Visible false are skipped. Each I/O entry becomes an item whose text and value are both
        /// its parameter id; for example, ParameterId 2101 gives text "2101" and value 2101.
        /// </summary>
        public static ComboBoxControl Create(UiControl uiControl, List<IoInfo>? ioInfos = null)
        {
            var comboBox = new ComboBoxControl
            {
                LocalizationKey = uiControl.Label,
                Text = uiControl.Label.Translate(),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl, ""),
                LabelControl = LabelControl.Create(uiControl)
            };

            if (uiControl.CollectionConfiguration != null)
            {
                foreach (var collectionItem in uiControl.CollectionConfiguration.CollectionItems.Where(x => x.Visible))
                {
                    comboBox.Collection.Add(new SelectableDynamicPropertyBase<int>(uiControl.CollectionConfiguration.Name, collectionItem.Text)
                    {
                        PropertyId = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture), Value = collectionItem.Value
                    });
                }
            }

            if (uiControl.ListConfiguration != null)
            {
                // Hands the messenger a selector for Collection and the list's start id; no
                // converter is passed here, unlike the other overload.
                Messenger.Instance.Subscribe(comboBox, x => x.Collection, uiControl.ListConfiguration.StartId);
            }

            if (ioInfos != null)
            {
                foreach (var ioInfo in ioInfos)
                {
                    comboBox.Collection.Add(new SelectableDynamicPropertyBase<int>(ioInfo.Label, ioInfo.ParameterId.ToString())
                    {
                        PropertyId = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture), CollectionName = string.Empty, Value = ioInfo.ParameterId
                    });
                }
            }

            return comboBox;
        }

        /// <summary>
        /// Differs from the other factory: the property comes from an explicit parameter id and
        /// default value, item PropertyIds use that parameterId instead of uiControl.ParameterId,
        /// no I/O entries are added, and the messenger subscription gets a
        /// ComboBoxItemsSourceConverter.
        /// </summary>
        public static ComboBoxControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            var comboBox = new ComboBoxControl
            {
                LocalizationKey = uiControl.Label,
                Text = uiControl.Label.Translate(),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue, ""),
                LabelControl = LabelControl.Create(uiControl)
            };

            if (uiControl.CollectionConfiguration != null)
            {
                foreach (var collectionItem in uiControl.CollectionConfiguration.CollectionItems.Where(x => x.Visible))
                {
                    comboBox.Collection.Add(new SelectableDynamicPropertyBase<int>(uiControl.CollectionConfiguration.Name, collectionItem.Text)
                    {
                        PropertyId = parameterId.ToString(CultureInfo.InvariantCulture), Value = collectionItem.Value
                    });
                }
            }

            if (uiControl.ListConfiguration != null)
            {
                Messenger.Instance.Subscribe(comboBox, x => x.Collection, uiControl.ListConfiguration.StartId, new ComboBoxItemsSourceConverter());
            }

            return comboBox;
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        public void HandleSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            SelectionChanged?.Invoke(sender, args);
        }
    }
}
