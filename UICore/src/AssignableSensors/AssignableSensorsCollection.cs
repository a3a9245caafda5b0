namespace UI.Core.AssignableSensors
{
    /// <summary>
    /// The fuel-level sensors that LLS controls share; one instance through ResourceLocator.
    /// </summary>
    public class AssignableSensorsCollection
    {
    }
}
