/*
 * A state switch whose allowed byte values come from a bit mask string rather than from the item
 * list. Setting Mask decodes the string into bytes, walks the bits from lowest to highest and
 * registers the index of each set bit as an allowed value. Create fills in the fields, adjusts the
 * buttons per row and adds one selection per visible item.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using ResourcesLibrary;
using System;
using System.Globalization;
using System.Windows;
using Injector = UI.Core.ResourceLocator;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.Helpers.Types;
using System.Collections;
using System.Linq;
using UI.Core.Localization;
using UI.Core.Services;
using WPF.Base;

namespace UI.Core.Factory.Controls
{
    public class StateSwitchMaskedControl : CollectionControlBase<byte>, ILocalizable
    {
        private Thickness _margin;

        private int _buttonsInRow;

        private string _text;

        private string _mask;

        #region Constructors
        /// <summary>
        /// Two buttons per row unless Create overrides it.
        /// </summary>
        public StateSwitchMaskedControl()
        {
            ButtonsInRow = 2;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Create builds this as a right-only margin from the configuration.
        /// </summary>
        public Thickness Margin
        {
            get => _margin;
            set
            {
                SetProperty(ref _margin, value);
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

        public string Text
        {
            get => _text;
            set
            {
                SetProperty(ref _text, value);
            }
        }

        public string Mask
        {
            get => _mask;
            set
            {
                SetProperty(ref _mask, value, () =>
                {
                    // Works on a copy, so the stored Mask keeps its original text.
                    string mask = _mask;

                    // An odd length gets a leading "0", e.g. "123" becomes "0123".
                    if (mask.Length % 2 > 0)
                    {
                        mask = mask.Insert(0, "0");
                    }

                    // "00", which "0" also becomes after padding, has no set bits, so decoding is
                    // skipped.
                    if (string.Equals(mask, "00", StringComparison.Ordinal))
                    {
                        return;
                    }

                    var maskBytes = Converters.StringToByteArray(mask);

                    // Reversing puts the last hex byte first, so bit 0 is the low bit of the
                    // rightmost byte: mask "0102" allows 1 and 8.
                    if (BitConverter.IsLittleEndian)
                    {
                        maskBytes = maskBytes.Reverse().ToArray();
                    }

                    BitArray maskBits = new BitArray(maskBytes);
                    // BitArray enumerates each byte from its lowest bit, so position n here is bit
                    // n of the reordered byte sequence.
                    int[] bits = maskBits.Cast<bool>().Select(bit => bit ? 1 : 0).ToArray();

                    // For example, "05" gives bits 1,0,1,0,0,0,0,0, so the values 0 and 2 are
                    // allowed.
                    byte bitValue = 0;
                    foreach (int bit in bits)
                    {
                        if (bit == 1)
                        {
                            AddAllowedValue(bitValue);
                        }
                        bitValue++;
                    }

                }, nameof(Mask));
            }
        }
        #endregion

        public override ControlType ControlType => ControlType.StateSwitchMasked;
        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);
        public string LocalizationKey { get; private set; }
        /// <summary>
        /// Null rather than an empty array.
        /// </summary>
        public object[] Params => null;
        
        public static StateSwitchMaskedControl Create(UiControl uiControl, bool isTableControl = false)
        {
            // Initializer assignments run in order, so Mask registers the allowed values before
            // Property is attached and before any items are added.
            var control = new StateSwitchMaskedControl
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                Mask = uiControl.CollectionConfiguration.Mask,
                ValidationRule = uiControl.Validate,
                Disabled = uiControl.Disabled,
                ReadOnly = uiControl.ReadOnly,
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl),
                Margin = new Thickness(0, 0, uiControl.RightMargin, 0)
            };

            if (uiControl.ButtonsInRow > 0)
            {
                control.ButtonsInRow = uiControl.ButtonsInRow;
            }

            // For table use the row holds every configured item, counting hidden ones, and the
            // label is collapsed.
            if (isTableControl)
            {
                control.ButtonsInRow = uiControl.CollectionConfiguration.CollectionItems.Count;
                control.LabelControl.Visibility = Visibility.Collapsed;
            }

            // Only visible items become buttons; each carries the control's ParameterId.
            foreach (CollectionItem item in uiControl.CollectionConfiguration.CollectionItems
                .Where(x => x.Visible))
            {
                control.Collection.Add(new SelectableDynamicPropertyBase<byte>(uiControl.CollectionConfiguration.Name, item.Text)
                {
                    PropertyId = uiControl.ParameterId.ToString(CultureInfo.InvariantCulture),
                    Value = (byte)TypeConverter.Convert(typeof(byte), item.Value)
                });
            }

            return control;
        }
    }
}
