using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels.UiControls
{
    /// <summary>
    /// Custom IO scenarios sharing one list of IO sources.
    /// </summary>
    public class CustomIoScenarioCollection : UiControl
    {
        public List<CustomIoScenario> CustomIoScenarios { get; set; }
    }
}
