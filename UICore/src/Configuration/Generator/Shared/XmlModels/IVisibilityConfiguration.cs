namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// The visibility and enable rules of an element.
    /// </summary>
    public interface IVisibilityConfiguration
    {
        /// <summary>
        /// Expression such as "12:1 AND 15:0 OR 3:2"; empty means no expression rule.
        /// </summary>
        string VisibilityDependOn { get; }

        /// <summary>
        /// Source parameter of the four value lists; zero or less means none.
        /// </summary>
        int VisibilityDependOnId { get; }

        string VisibilityDependOnValues { get; }

        string InvisibilityDependOnValues { get; }

        string EnableOnValues { get; }

        string DisableOnValues { get; }
    }
}
