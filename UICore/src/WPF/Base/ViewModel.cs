namespace WPF.Base
{
    /// <summary>
    /// Base of the view-models that views bind to.
    /// </summary>
    public abstract class ViewModel : Model
    {
    }
}
