using System;
using System.Xml.Serialization;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// A list block: NumberOfItems parameters with consecutive ids from StartId.
    /// </summary>
    public class ListConfiguration
    {
        public int StartId { get; set; }
        public int NumberOfItems { get; set; }
        public int TextMinLength { get; set; }
        public int TextMaxLength { get; set; } = 160;
        public string Mask { get; set; }
        public string Validate { get; set; }
        public bool IsReadOnly { get; set; }
        public string Default { get; set; }
        public string Image { get; set; }

        [XmlIgnore]
        public Type ListType { get; set; }

        /// <summary>
        /// ListType as written in the XML, a type name such as "System.String".
        /// </summary>
        [XmlElement(nameof(ListType))]
        public string ListTypeName
        {
            get => ListType?.FullName;
            set => ListType = value == null ? null : Type.GetType(value, true);
        }
    }
}
