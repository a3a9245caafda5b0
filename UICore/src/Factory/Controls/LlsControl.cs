using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using ResourcesLibrary;
using System;
using System.Globalization;
using UI.Core.AssignableSensors;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents config object of fuel level sensor.
    /// </summary>
    public class LlsControl : ControlBase, ILocalizable
    {
        private LabelControl _labelControl;
        private string _text;
        private AssignableSensorsCollection _assignableSensorsCollection;

        /// <summary>
        /// Gets or sets the label control.
        /// </summary>
        /// <value>
        /// The label control.
        /// </value>
        public LabelControl LabelControl
        {
            get => _labelControl;
            set => SetProperty(ref _labelControl, value);
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public override ControlType ControlType => ControlType.Lls;

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Reads Property.Id, so Property must be assigned before this is read. Create always
        /// assigns it.
        /// </summary>
        public string PropertyId => Property.Id.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey { get; private set; }

        /// <summary>
        /// Gets the parameters that can be inserted into localisation 
        /// string and format it accordingly. Used only when instance 
        /// variable is being created in code behind.
        /// </summary>
        public object[] Params => Array.Empty<object>();

        /// <summary>
        /// Gets or sets the assignable/available sensors collection.
        /// </summary>
        /// <value>
        /// The assignable sensors collection.
        /// </value>
        public AssignableSensorsCollection AssignableSensorsCollection
        {
            get => _assignableSensorsCollection;
            set => SetProperty(ref _assignableSensorsCollection, value);
        }

        /// <summary>
        /// Creates the specified ui control.
        /// </summary>
        /// <param name="uiControl">The ui control.</param>
        /// <returns>The fuel level control instance.</returns>
        public static LlsControl Create(UiControl uiControl)
        {
            // The sensor collection is resolved from ResourceLocator rather than built from
            // uiControl, and the label is created from the same uiControl as the text.
            return new LlsControl()
            {
                LocalizationKey = uiControl.Label,
                Text = Translator.Translate(uiControl.Label),
                Property = PropertyVault.Default.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl),
                ValidationRule = uiControl.Validate,
                AssignableSensorsCollection = ResourceLocator.GetInstance<AssignableSensorsCollection>()
            };
        }
    }
}
