using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// A value rule with its prompt. Without YesActions the prompt is only a message; NoActions is
    /// never null.
    /// </summary>
    public class RuleDependence
    {
        /// <summary>
        /// Comma-separated trigger values and "low-high" ranges.
        /// </summary>
        public string Value { get; set; }
        public string Message { get; set; }
        public List<RuleAction> YesActions { get; set; }
        public List<RuleAction> NoActions { get; set; } = new List<RuleAction>();
    }
}
