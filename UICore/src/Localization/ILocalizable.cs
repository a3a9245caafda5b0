namespace UI.Core.Localization
{
    /// <summary>
    /// A view model whose Text is the translation of LocalizationKey, formatted with Params.
    /// </summary>
    public interface ILocalizable
    {
        string PropertyId { get; }

        string LocalizationKey { get; }

        object[] Params { get; }

        string Text { get; }
    }
}
