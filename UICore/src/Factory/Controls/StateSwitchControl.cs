/*
 * Presents a byte-valued parameter as a set of selectable buttons, one per visible configured
 * item, laid out a given number per row. The factory methods generate the vault property, build
 * the selections from the item list and fill in the label, validation and state flags. At run time
 * the control watches its property: while visible, a value that matches no selection is reset to
 * the property's default. Later additions and removals in Collection are mirrored into the base
 * class's allowed values.
 */
using Configuration.Generator.Conventions;
using Configurator.Shared.Functional;
using ResourcesLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Configuration.Generator.Shared.XmlModels;
using Injector = UI.Core.ResourceLocator;
using TypeConverter = UI.Core.Helpers.Types.TypeConverter;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Localization;
using UI.Core.Services;
using WPF.Base;

namespace UI.Core.Factory.Controls
{
    public class StateSwitchControl : CollectionControlBase<Byte>, ILocalizable
    {
        private string _text;
        private int _buttonsInRow;
        /// <summary>
        /// Set only by the first CreateIo overload; the other factories leave it null.
        /// </summary>
        private Action<object> _onItemMouseUpPredicate;

        #region Constructors

        public StateSwitchControl(
            DynamicPropertyBase property,
            List<SelectableDynamicPropertyBase<byte>> collection,
            int buttonsInRow = 2)
        {
            ButtonsInRow = buttonsInRow;

            Property = property;

            Property.PropertyChanged += StateChanged;

            // The list is copied before the handler is attached, so the initial items do not pass
            // through Collection_CollectionChanged; only later Add and Remove actions do.
            Collection = new ObservableCollection<SelectableDynamicPropertyBase<byte>>(collection);
            Collection.CollectionChanged += Collection_CollectionChanged;
        }
        #endregion

        #region Properties

        public override ControlType ControlType => ControlType.StateSwitch;

        public string Text
        {
            get => _text;
            set
            {
                SetProperty(ref _text, value);
            }
        }

        public int ButtonsInRow
        {
            get => _buttonsInRow;
            set
            {
                SetProperty(ref _buttonsInRow, value);
            }
        }

        public Action<object> OnItemMouseUpPredicate
        {
            get => _onItemMouseUpPredicate;
            set
            {
                SetProperty(ref _onItemMouseUpPredicate, value);
            }
        }

        /// <summary>
        /// Formatted with the invariant culture so the id text does not depend on the current
        /// culture.
        /// </summary>
        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey { get; private set; }
        /// <summary>
        /// An empty array, not null: no formatting arguments are supplied for the localization key.
        /// </summary>
        public object[] Params => Array.Empty<object>();
        #endregion

        private void StateChanged(object prop, PropertyChangedEventArgs e)
        {
            // While collapsed, an out-of-set value is left unchanged.
            if (Visibility == Visibility.Collapsed)
            {
                return;
            }

            if (!(prop is DynamicPropertyBase usedProperty))
            {
                return;
            }

            // For example, with selections 0 and 1 and the property set to 2, no match is found
            // and the property is reset; with an empty Collection, All is true and any value
            // resets.
            byte valueSet = (byte)TypeConverter.Convert(typeof(byte), usedProperty.GetValue());

            if (Collection.All(x => x.Value != valueSet))
            {
                usedProperty.ResetToDefault();
            }
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Replace, Move and Reset change the collection
            // without updating the allowed values.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (SelectableDynamicPropertyBase<byte> property in e.NewItems)
                        {
                            AddAllowedValue(property.Value);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (SelectableDynamicPropertyBase<byte> property in e.OldItems)
                        {
                            RemoveAllowedValue(property.Value);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Row width starts at 2 and is replaced by a positive configured ButtonsInRow. For table
        /// use it is replaced again by the total item count, which includes items hidden by
        /// Visible: four configured items with one hidden give four per row for three buttons.
        /// </summary>
        public static StateSwitchControl Create(UiControl uiControl, bool isTableControl = false)
        {
            DynamicPropertyBase property = PropertyVault.Default.GenerateProperty(uiControl);
            List<SelectableDynamicPropertyBase<byte>> availableSelections = GetAvailableSelections(uiControl);

            var buttonsInRow = 2;

            if (uiControl.ButtonsInRow > 0)
            {
                buttonsInRow = uiControl.ButtonsInRow;
            }

            if (isTableControl)
            {
                buttonsInRow = uiControl.CollectionConfiguration.CollectionItems.Count;
            }

            // The initializer runs after the constructor, so these values are set after the state
            // handler is attached.
            return new StateSwitchControl(property, availableSelections, buttonsInRow)
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }
        
        /// <summary>
        /// Puts every visible selection in a single row and passes the mouse-up action through.
        /// </summary>
        public static StateSwitchControl CreateIo(UiControl uiControl, Action<object> onItemMouseUpPredicate = null)
        {
            DynamicPropertyBase property = PropertyVault.Default.GenerateProperty(uiControl);
            List<SelectableDynamicPropertyBase<byte>> availableSelections = GetAvailableSelections(uiControl);

            var buttonsInRow = availableSelections.Count;

            return new StateSwitchControl(property, availableSelections, buttonsInRow)
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl),
                OnItemMouseUpPredicate = onItemMouseUpPredicate
            };
        }

        /// <summary>
        /// The parameter id comes from the caller rather than from uiControl, and the vault
        /// property is generated with the supplied default value.
        /// </summary>
        public static StateSwitchControl CreateIo(int parameterId, UiControl uiControl, object defaultValue)
        {
            DynamicPropertyBase property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue);
            List<SelectableDynamicPropertyBase<byte>> availableSelections = GetAvailableSelections(parameterId, uiControl);

            var buttonsInRow = availableSelections.Count;

            return new StateSwitchControl(property, availableSelections, buttonsInRow)
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }
            
        /// <summary>
        /// Builds like the id-based CreateIo but keeps the constructor's default of two buttons per
        /// row.
        /// </summary>
        public static StateSwitchControl CreateGeoFencing(
            int parameterId, 
            UiControl uiControl,
            object defaultValue,
            string parameterGroupName = "")
        {
            DynamicPropertyBase property = PropertyVault.Default.GenerateProperty(parameterId, uiControl, defaultValue);
            List<SelectableDynamicPropertyBase<byte>> availableSelections = GetAvailableSelections(parameterId, uiControl);

            return new StateSwitchControl(property, availableSelections)
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                LabelControl = LabelControl.Create(uiControl)
            };
        }

        /// <summary>
        /// Hidden items are dropped; each selection carries the control's ParameterId and the
        /// item's visibility dependency.
        /// </summary>
        private static List<SelectableDynamicPropertyBase<byte>> GetAvailableSelections(UiControl uiControl)
        {
            List<SelectableDynamicPropertyBase<byte>> selections = new List<SelectableDynamicPropertyBase<byte>>();

            foreach (CollectionItem item in uiControl.CollectionConfiguration.CollectionItems
                .Where(x => x.Visible))
            {
                selections.Add(new SelectableDynamicPropertyBase<byte>(uiControl.CollectionConfiguration.Name, item.Text)
                {
                    PropertyId = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value),
                    VisibilityFromId = item.VisibilityDependOnId,
                    VisibilityFromValues = item.VisibilityDependOnValues
                });
            }

            return selections;
        }

        /// <summary>
        /// Unlike the overload above, this takes the id from the caller and copies no visibility
        /// dependency.
        /// </summary>
        private static List<SelectableDynamicPropertyBase<byte>> GetAvailableSelections(int parameterId, UiControl uiControl)
        {
            List<SelectableDynamicPropertyBase<byte>> selections = new List<SelectableDynamicPropertyBase<byte>>();

            foreach (CollectionItem item in uiControl.CollectionConfiguration.CollectionItems
                .Where(x => x.Visible))
            {
                selections.Add(new SelectableDynamicPropertyBase<byte>(uiControl.CollectionConfiguration.Name, item.Text)
                {
                    PropertyId = parameterId.ToString(CultureInfo.InvariantCulture),
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value),
                });
            }

            return selections;
        }
    }
}
