namespace Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator
{
    /// <summary>
    /// Vehicle power input (kW): initial value and slider range.
    /// </summary>
    public class PowerParameter
    {
        public int Power { get; set; }
        public int MinPower { get; set; }
        public int MaxPower { get; set; }
        public int PowerIncrement { get; set; }
    }
}
