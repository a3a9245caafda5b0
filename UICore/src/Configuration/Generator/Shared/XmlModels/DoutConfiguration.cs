namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Output timing rows per geozone; row ids move by Offset for each geozone.
    /// </summary>
    public class DoutConfiguration
    {
        public int Offset { get; set; }
        public int ItemsCount { get; set; }
        public string ItemsLabel { get; set; }
        public UiControl Enable { get; set; }
        public UiControl DoutOnDuration { get; set; }
        public UiControl DoutOffDuration { get; set; }
        public UiControl ActiveTime { get; set; }
    }
}
