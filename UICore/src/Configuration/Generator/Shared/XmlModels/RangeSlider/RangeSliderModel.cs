using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels.RangeSlider
{
    /// <summary>
    /// Slider with one to five thumbs, each bound to a parameter.
    /// </summary>
    public class RangeSliderModel : UiControl
    {
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool Invert { get; set; }
        public string UnitsId { get; set; }
        public string LostLocalizationId { get; set; }
        public List<RangeSliderThumb> Thumbs { get; set; }
    }
}
