namespace Configuration.Generator.Shared.XmlModels.UiControls
{
    /// <summary>
    /// A button showing its Label that opens its WikiUrl.
    /// </summary>
    public class ButtonModel : UiControl
    {
    }
}
