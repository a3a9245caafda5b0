using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Options of a collection control; the option texts are localized as "Name[Text]".
    /// </summary>
    public class CollectionConfiguration
    {
        public string Name { get; set; }
        /// <summary>
        /// Hex bitmask of the allowed values; empty for a plain collection.
        /// </summary>
        public string Mask { get; set; }
        public List<CollectionItem> CollectionItems { get; set; }
    }
}
