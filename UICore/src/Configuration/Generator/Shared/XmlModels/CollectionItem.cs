namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One option of a collection; visible unless the XML says otherwise.
    /// </summary>
    public class CollectionItem
    {
        public string Text { get; set; }
        public int Value { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibilityDependOnId { get; set; }
        public string VisibilityDependOnValues { get; set; }
    }
}
