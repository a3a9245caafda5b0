namespace Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator
{
    /// <summary>
    /// Vehicle weight input (kg): initial value and slider range.
    /// </summary>
    public class WeightParameter
    {
        public int Weight { get; set; }
        public int MinWeight { get; set; }
        public int MaxWeight { get; set; }
        public int WeightIncrement { get; set; }
    }
}
