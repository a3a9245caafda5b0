using Configuration.Generator.Shared.XmlModels;

namespace UI.Core.Controls
{
    /// <summary>
    /// The visibility and enable rules of a menu entry.
    /// </summary>
    public class DependOn : IVisibilityConfiguration
    {
        public string VisibilityDependOn { get; set; }

        public int VisibilityDependOnId { get; set; }

        public string VisibilityDependOnValues { get; set; }

        public string InvisibilityDependOnValues { get; set; }

        public string EnableOnValues { get; set; }

        public string DisableOnValues { get; set; }
    }
}
