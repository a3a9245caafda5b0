namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One IO element of an IO configuration.
    /// </summary>
    public class IoItem : IVisibilityConfiguration
    {
        public string Name { get; set; }
        public int IoId { get; set; }
        /// <summary>
        /// The first parameter id of the item's block of settings.
        /// </summary>
        public int StartId { get; set; }
        public string Units { get; set; }
        public int SmsEventId { get; set; }
        public string CustomIoItemName { get; set; }
        public string VisibilityDependOn { get; set; }
        public int VisibilityDependOnId { get; set; }
        public string VisibilityDependOnValues { get; set; }
        public string InvisibilityDependOnValues { get; set; }
        public string EnableOnValues { get; set; }
        public string DisableOnValues { get; set; }
    }
}
