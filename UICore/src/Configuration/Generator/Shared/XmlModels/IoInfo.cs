using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// An IO source a scenario can choose: its parameter, level limits and operand names.
    /// </summary>
    public class IoInfo
    {
        public string Label { get; set; }
        public int ParameterId { get; set; }
        public decimal LowMin { get; set; }
        public decimal HighMax { get; set; }
        public List<CollectionItem> CollectionItems { get; set; }
    }
}
