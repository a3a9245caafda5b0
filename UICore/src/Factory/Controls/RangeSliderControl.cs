/*
 * Models a slider with one to five thumbs, each bound to a parameter in PropertyVault, plus a
 * table of caption rows that describe the ranges between thumbs. The constructor reads the model
 * into ids, disabled flags, limits and units. For each enabled thumb it then registers a vault
 * dependency and appends a caption row, and finally appends a closing row and checks the thumb
 * order. Thumb values flow two ways: the public setters push a value into the vault and the
 * matching row, while vault dependencies write the backing field, raise change notification and
 * update the row. Row i in RangeProperties belongs to thumb i, so rows must be added in thumb
 * order.
 */
using System;
using System.Collections.ObjectModel;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using Configuration.Generator.Shared.XmlModels.RangeSlider;
using Configurator.Shared.Functional;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class RangeSliderControl : ControlBase
    {
        /// <summary>
        /// Backing fields for the thumbs; the vault dependencies write these directly through
        /// ChangeThumbValueByThumbNumber rather than through the public setters.
        /// </summary>
        private int _firstThumbValue;
        private int _secondThumbValue;
        private int _thirdThumbValue;
        private int _fourthThumbValue;
        private int _fifthThumbValue;
        /// <summary>
        /// Kept after construction so caption rows can read the thumb and closing-row localization
        /// ids.
        /// </summary>
        private readonly RangeSliderModel _rangeSlider;
        /// <summary>
        /// One row per enabled thumb followed by one closing row; for example, three thumbs give
        /// "&lt;1", "1-2", "2-3", "&gt;3".
        /// </summary>
        private ObservableCollection<RangeSlider.RangeSliderProperties> _rangeProperties;

        public int FirstThumbValue
        {
            get => _firstThumbValue;
            set
            {
                // Row 0 is written without a disabled check because the first thumb always exists:
                // SetSliderInitialProperties rejects a thumb count below one.
                SetProperty(ref _firstThumbValue, value);
                PropertyVault.Default.UpdateProperty(FirstThumbId, value);
                RangeProperties[0].Value = value.ToString();
            }
        }

        public int SecondThumbValue
        {
            get => _secondThumbValue;
            set
            {
                SetProperty(ref _secondThumbValue, value);
                PropertyVault.Default.UpdateProperty(SecondThumbId, value);
                // A disabled second thumb has no row of its own, and index 1 then holds the
                // closing row (one thumb gives "<1", ">1"), so writing here would overwrite that
                // row's value.
                if (!SecondDisabled)
                {
                    RangeProperties[1].Value = value.ToString();
                }
            }
        }

        public int ThirdThumbValue
        {
            get => _thirdThumbValue;
            set
            {
                SetProperty(ref _thirdThumbValue, value);
                PropertyVault.Default.UpdateProperty(ThirdThumbId, value);
                // Same guard as the second thumb: when the third thumb is disabled, index 2 is
                // either the closing row or past the end.
                if (!ThirdDisabled)
                {
                    RangeProperties[2].Value = value.ToString();
                }
            }
        }

        public int FourthThumbValue
        {
            get => _fourthThumbValue;
            set
            {
                SetProperty(ref _fourthThumbValue, value);
                PropertyVault.Default.UpdateProperty(FourthThumbId, value);
                if (!FourthDisabled)
                {
                    RangeProperties[3].Value = value.ToString();
                }
            }
        }

        public int FifthThumbValue
        {
            get => _fifthThumbValue;
            set
            {
                SetProperty(ref _fifthThumbValue, value);
                PropertyVault.Default.UpdateProperty(FifthThumbId, value);
                if (!FifthDisabled)
                {
                    RangeProperties[4].Value = value.ToString();
                }
            }
        }
        /// <summary>
        /// MinValue and MaxValue are checked once, at construction.
        /// </summary>
        public int MaxValue { get; set; }

        public int MinValue { get; set; }

        /// <summary>
        /// Thumb ids are vault parameter ids; ids of thumbs beyond the model's thumb count stay 0.
        /// </summary>
        public int FirstThumbId { get; set; }

        public int SecondThumbId { get; set; }

        public int ThirdThumbId { get; set; }

        public int FourthThumbId { get; set; }

        public int FifthThumbId { get; set; }

        /// <summary>
        /// The flags are set from the thumb count, so they are contiguous from the top: once a
        /// thumb is disabled, every later one is too.
        /// </summary>
        public bool SecondDisabled { get; set; }

        public bool ThirdDisabled { get; set; }

        public bool FourthDisabled { get; set; }

        public bool FifthDisabled { get; set; }

        public bool Invert { get; set; }

        public string Units { get; set; }

        public override ControlType ControlType => ControlType.RangeSlider;

        public ObservableCollection<RangeSlider.RangeSliderProperties> RangeProperties
        {
            get => _rangeProperties;
            set => SetProperty(ref _rangeProperties, value);
        }

        /// <summary>
        /// Builds from the slider model attached to a UI control description.
        /// </summary>
        public static RangeSliderControl Create(UiControl uiControl)
        {
            return new(uiControl.Slider);
        }
        
        public static RangeSliderControl Create(RangeSliderModel rangeSlider)
        {
            return new(rangeSlider);
        }

        public RangeSliderControl(RangeSliderModel rangeSlider)
        {
            _rangeSlider = rangeSlider;

            // Must run first, because the disabled flags and thumb ids it sets decide which
            // dependencies and rows are created below.
            SetSliderInitialProperties(rangeSlider);

            // Created before any dependency is registered, because both AddCaption and the
            // dependency callbacks index into it.
            RangeProperties = new ObservableCollection<RangeSlider.RangeSliderProperties>();

            // The first thumb is always registered, since at least one thumb is guaranteed; its
            // caption names the range below it.
            UpdateSliderThumbDependency(thumbNumber: 0, FirstThumbId, nameof(FirstThumbValue), "<1");

            if (!SecondDisabled)
            {
                UpdateSliderThumbDependency(thumbNumber: 1, SecondThumbId, nameof(SecondThumbValue), "1-2");
            }

            if (!ThirdDisabled)
            {
                UpdateSliderThumbDependency(thumbNumber: 2, ThirdThumbId, nameof(ThirdThumbValue), "2-3");
            }

            if (!FourthDisabled)
            {
                UpdateSliderThumbDependency(thumbNumber: 3, FourthThumbId, nameof(FourthThumbValue), "3-4");
            }

            if (!FifthDisabled)
            {
                UpdateSliderThumbDependency(thumbNumber: 4, FifthThumbId, nameof(FifthThumbValue), "4-5");
            }

            // The closing row goes last so that each thumb's index still matches its row index.
            AddLastLocalizationRow();

            // Runs after the dependencies exist and uses whatever the thumb fields hold at that
            // point.
            CheckThumbsValueValidity();
        }

        /// <summary>
        /// Each enabled thumb must not be greater than the next enabled one; disabled thumbs stay
        /// 0 and are not compared.
        /// </summary>
        private void CheckThumbsValueValidity()
        {
            // Only consecutive pairs are compared, and equal values pass; for example, thumbs at 5
            // and 3 throw here with FirstThumbId as the parameter name, while 3 and 5 pass.
            if (!SecondDisabled && FirstThumbValue > SecondThumbValue)
            {
                throw new ArgumentOutOfRangeException(FirstThumbId.ToString(), "First Thumb value shouldn't be greater than second");
            }
            
            if (!ThirdDisabled && SecondThumbValue > ThirdThumbValue)
            {
                throw new ArgumentOutOfRangeException(SecondThumbId.ToString(), "Second Thumb value shouldn't be greater than third");
            }
            
            if (!FourthDisabled && ThirdThumbValue > FourthThumbValue)
            {
                throw new ArgumentOutOfRangeException(ThirdThumbId.ToString(), "Third Thumb value shouldn't be greater than fourth");
            }
            
            if (!FifthDisabled && FourthThumbValue > FifthThumbValue)
            {
                throw new ArgumentOutOfRangeException(FourthThumbId.ToString(), "Fourth Thumb value shouldn't be greater than fifth");
            }
        }

        /// <summary>
        /// Appends a row whose description is translated from uid; the row's position in
        /// RangeProperties is its index for later Value writes.
        /// </summary>
        private void AddCaption(string caption, string uid, string defaultValue)
        {
            RangeProperties.Add(new RangeSlider.RangeSliderProperties
            {
                Caption = caption,
                Description = ResourcesLibrary.Translator.TranslateDescription(uid)
            });
        }

        /// <summary>
        /// The first disabled thumb decides the closing caption: with three thumbs, FourthDisabled
        /// is the first true flag, giving "&gt;3"; with all five enabled the caption is "&gt;5".
        /// Every closing row uses the model's LostLocalizationId.
        /// </summary>
        private void AddLastLocalizationRow()
        {
            if (SecondDisabled)
            {
                AddCaption(">1", $"RangeSlider.{_rangeSlider.LostLocalizationId}", "Lost");

                return;
            }

            if (ThirdDisabled)
            {
                AddCaption(">2", $"RangeSlider.{_rangeSlider.LostLocalizationId}", "Lost");

                return;
            }

            if (FourthDisabled)
            {
                AddCaption(">3", $"RangeSlider.{_rangeSlider.LostLocalizationId}", "Lost");

                return;
            }

            if (FifthDisabled)
            {
                AddCaption(">4", $"RangeSlider.{_rangeSlider.LostLocalizationId}", "Lost");

                return;
            }

            AddCaption(">5", $"RangeSlider.{_rangeSlider.LostLocalizationId}", "Lost");
        }

        private void UpdateSliderThumbDependency(int thumbNumber, int thumbId, string propertyChangedLabel, string caption)
        {
            // A thumb id that the vault cannot resolve aborts construction with an
            // ArgumentOutOfRangeException.
            Result<DynamicPropertyBase> thumbProperty = PropertyVault.Default.GetProperty(thumbId);

            if (thumbProperty.IsFailure)
            {
                throw new ArgumentOutOfRangeException(nameof(thumbId));
            }

            // When the vault property changes, the value goes into the backing field instead of
            // the public setter, so it is not pushed back to the vault through UpdateProperty.
            // Notification for the thumb property is then raised by hand and the thumb's row is
            // updated.
            thumbProperty.Value.AddDependency(x => {
                ChangeThumbValueByThumbNumber(thumbNumber, (int) x);
                OnPropertyChanged(propertyChangedLabel);
                RangeProperties[thumbNumber].Value = x.ToString();
            });

            // Appended after earlier thumbs' rows, this row lands at index thumbNumber only
            // because thumbs are registered in ascending order.
            AddCaption(caption, $"RangeSlider.{_rangeSlider.Thumbs[thumbNumber].LocalizationId}", _rangeSlider.Thumbs[thumbNumber].LocalizationId);
        }

        /// <summary>
        /// Numbers outside 0 to 4 match no case and change nothing.
        /// </summary>
        private void ChangeThumbValueByThumbNumber(int thumbNumber, int value)
        {
            switch (thumbNumber)
            {
                case 0:
                    _firstThumbValue = value;
                    break;
                case 1:
                    _secondThumbValue = value;
                    break;
                case 2:
                    _thirdThumbValue = value;
                    break;
                case 3:
                    _fourthThumbValue = value;
                    break;
                case 4:
                    _fifthThumbValue = value;
                    break;
            }
        }

        private void SetSliderInitialProperties(RangeSliderModel rangeSlider)
        {
            MaxValue = rangeSlider.MaxValue;
            MinValue = rangeSlider.MinValue;

            // Equal limits are rejected too; for example, MinValue 10 with MaxValue 10 throws.
            if (MinValue >= MaxValue)
            {
                throw new ArgumentOutOfRangeException(MinValue.ToString(), "MaxValue value should be greater then MinValue");
            }

            // Counts 1 to 5 map the thumbs in order to ids; any other count, including zero,
            // throws.
            switch (rangeSlider.Thumbs.Count)
            {
                case 1:
                    FirstThumbId = rangeSlider.Thumbs[0].ParameterId;
                    SecondDisabled = true;
                    ThirdDisabled = true;
                    FourthDisabled = true;
                    FifthDisabled = true;
                    break;

                case 2:
                    FirstThumbId = rangeSlider.Thumbs[0].ParameterId;
                    SecondThumbId = rangeSlider.Thumbs[1].ParameterId;
                    ThirdDisabled = true;
                    FourthDisabled = true;
                    FifthDisabled = true;
                    break;

                case 3:
                    FirstThumbId = rangeSlider.Thumbs[0].ParameterId;
                    SecondThumbId = rangeSlider.Thumbs[1].ParameterId;
                    ThirdThumbId = rangeSlider.Thumbs[2].ParameterId;
                    FourthDisabled = true;
                    FifthDisabled = true;
                    break;

                case 4:
                    FirstThumbId = rangeSlider.Thumbs[0].ParameterId;
                    SecondThumbId = rangeSlider.Thumbs[1].ParameterId;
                    ThirdThumbId = rangeSlider.Thumbs[2].ParameterId;
                    FourthThumbId = rangeSlider.Thumbs[3].ParameterId;
                    FifthDisabled = true;
                    break;

                case 5:
                    FirstThumbId = rangeSlider.Thumbs[0].ParameterId;
                    SecondThumbId = rangeSlider.Thumbs[1].ParameterId;
                    ThirdThumbId = rangeSlider.Thumbs[2].ParameterId;
                    FourthThumbId = rangeSlider.Thumbs[3].ParameterId;
                    FifthThumbId = rangeSlider.Thumbs[4].ParameterId;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(rangeSlider.Thumbs.ToString(), "Not allowed count of slider thumbs added!");

            }

            Invert = rangeSlider.Invert;

            // ResourceManager.GetString returns null for a missing name, so the raw UnitsId is
            // shown in that case.
            Units = ResourcesLibrary.StaticLoc.ResourceManager.GetString(rangeSlider.UnitsId) ?? rangeSlider.UnitsId;
        }
    }
}
