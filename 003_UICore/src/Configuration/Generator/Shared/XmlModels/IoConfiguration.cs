using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    public class IoConfiguration
    {
        public List<IoItem> IoItems { get; set; }
    }
}
