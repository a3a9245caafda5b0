using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// Table of columns holding equally many controls.
    /// </summary>
    public class TableControl : UiControl
    {
        public int PresetId { get; set; }
        public List<TableControlColumn> Columns { get; set; }
    }
}
