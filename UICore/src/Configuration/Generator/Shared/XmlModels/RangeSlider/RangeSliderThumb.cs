/*
 * Ties one slider thumb to the parameter it edits and its label's localization id.
 */
namespace Configuration.Generator.Shared.XmlModels.RangeSlider
{
    public class RangeSliderThumb
    {
        public int ParameterId { get; set; }
        public string LocalizationId { get; set; }
    }
}
