namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One action of a rule answer; ParameterId is the target of the Cross actions.
    /// </summary>
    public class RuleAction
    {
        public ActionType Type { get; set; }
        public string Value { get; set; }
        public int ParameterId { get; set; }
    }
}
