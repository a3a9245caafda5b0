using WPF.Base;

namespace UI.Core.Factory.Controls.RangeSlider
{
    /// <summary>
    /// One caption row under a range slider: the range, its description and the thumb value.
    /// </summary>
    public class RangeSliderProperties : Model
    {
        private string _caption;
        private string _description;
        private string _value;

        public string Caption
        {
            get => _caption;
            set => SetProperty(ref _caption, value);
        }

        public string Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        public string Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
    }
}
