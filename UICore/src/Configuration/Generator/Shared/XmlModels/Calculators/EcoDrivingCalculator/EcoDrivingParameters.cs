namespace Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator
{
    /// <summary>
    /// Either parameter is null when its element is missing from the XML.
    /// </summary>
    public class EcoDrivingParameters
    {
        public WeightParameter WeightParameter { get; set; }
        public PowerParameter PowerParameter { get; set; }
    }
}
