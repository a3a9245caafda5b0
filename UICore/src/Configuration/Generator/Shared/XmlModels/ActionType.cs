namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// What an answer to a rule prompt does.
    /// </summary>
    public enum ActionType
    {
        Reset,
        SetValue,
        CrossSetValue,
        CrossReset
    }
}
