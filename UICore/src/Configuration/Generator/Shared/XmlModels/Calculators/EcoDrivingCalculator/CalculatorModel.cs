namespace Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator
{
    /// <summary>
    /// Eco-driving calculator: the three parameters it writes and its input ranges.
    /// </summary>
    public class CalculatorModel : UiControl
    {
        public int AccelerationId { get; set; }
        public int BrakingId { get; set; }
        public int CorneringId { get; set; }
        public EcoDrivingParameters EcoDrivingParameters { get; set; }
    }
}
