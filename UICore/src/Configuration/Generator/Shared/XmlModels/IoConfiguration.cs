using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// IO elements and the templates of their settings, the columns of the IO table. A setting's
    /// parameter id is its item's StartId plus the template's Offset; a setting without a
    /// template is not shown.
    /// </summary>
    public class IoConfiguration
    {
        public List<IoItem> IoItems { get; set; }
        public UiControl Priority { get; set; }
        public UiControl Operand { get; set; }
        public UiControl HighLevel { get; set; }
        public UiControl LowLevel { get; set; }
        public UiControl EventOnly { get; set; }
        public UiControl AveragingConstant { get; set; }
        public UiControl Phone { get; set; }
        public UiControl Text { get; set; }
        public UiControl CanType { get; set; }
        public UiControl CanSrc { get; set; }
        public UiControl CanId { get; set; }
        public UiControl DataMask { get; set; }
        public UiControl TimeInterval { get; set; }
        /// <summary>
        /// Switches shown only in custom IO tables.
        /// </summary>
        public List<UiControl> CustomOptions { get; set; }
    }
}
