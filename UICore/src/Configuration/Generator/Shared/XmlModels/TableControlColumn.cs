/*
 * One named column of a TableControl, holding that column's controls.
 */
using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    public class TableControlColumn
    {
        public string Name { get; set; }
        public List<UiControl> UiControls { get; set; }
    }
}
