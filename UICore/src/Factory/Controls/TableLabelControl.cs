/*
 * Shows a translated caption inside a table and keeps the untranslated label as its localization
 * key.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using ResourcesLibrary;
using System.Windows;
using UI.Core.DataStorage;
using Injector = UI.Core.ResourceLocator;
using UI.Core.Helpers;
using UI.Core.Localization;
using WPF.Base;

namespace UI.Core.Factory.Controls
{
    public class TableLabelControl : ControlBase, ILocalizable
    {
        private string _text;

        public TableLabelControl(UiControl uiControl)
        {
            LocalizationKey = uiControl.Label;
            // Translated once here; later changes go through the Text setter, which raises change
            // notification.
            Text = Translator.Translate(uiControl.Label);
        }
        public override ControlType ControlType => ControlType.TableLabel;

        public string Text
        {
            get => _text;
            set
            {
                SetProperty(ref _text, value);
            }
        }

        public string PropertyId { get; private set; }

        public string LocalizationKey { get; private set; }

        public object[] Params { get; private set; }
    }
}
