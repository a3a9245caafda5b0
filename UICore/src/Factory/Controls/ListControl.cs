using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using Configurator.Shared.Functional;
using NLog;
using ResourcesLibrary;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq.Expressions;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers.Types;
using UI.Core.Localization;
using UI.Core.Resources;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Provides data processing functionality for text or binary configuration blocks.
    /// which can be either saved in a binary file or sent to a phone.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Note that in the past, devices used to have SMS as their main way of communicating with the end-user.
    /// However, it is more popular to use binary records, which are more versatile for development and supported by all our new devices.
    /// Text as well as Binary configuration blocks remain to be supported in TAT, but SMS/Binary export is now optional.
    /// </para>
    /// <para>
    /// In case of a text block O/M is 160 characters and is not fixed in length.
    /// When used to generate a binary block, the control will be an array of integer values, each holding a small part of text block.
    /// List control is a container for list property.
    /// </para>
    /// </remarks>
    public class ListControl : ListControlBase<DynamicPropertyBase>, ILocalizable
    { 
        private int _startId;
        private int _endId;
        private int _maxLength;
        private int _minLength;
        private string _mask;
        private string _text;
        private string _default;
        private string _image;

        /// <summary>
        /// Initializes a new instance of the <see cref="ListControl"/> class.
        /// </summary>
        /// <param name="startId">The start id.</param>
        /// <param name="maxLength">The maximum length.</param>
        public ListControl(int startId, int maxLength = 160)
        {
            // The default of 160 matches the text block limit described above.
            StartId = startId;
            MaxLength = maxLength;
        }
        
        /// <summary>
        /// Gets or sets the first/start identifier of list property.
        /// </summary>
        /// <value>
        /// The first/start identifier.
        /// </value>
        public int StartId
        {
            get => _startId;
            set => SetProperty(ref _startId , value);
        }

        /// <summary>
        /// Gets or sets the ending identifier.
        /// </summary>
        /// <value>
        /// The ending identifier.
        /// </value>
        public int EndId
        {
            get => _endId;
            set => SetProperty(ref _endId, value);
        }

        /// <summary>
        /// Gets or sets the maximum text length.
        /// </summary>
        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        /// <summary>
        /// Gets or sets the minimum text length.
        /// </summary>
        public int MinLength
        {
            get => _minLength;
            set => SetProperty(ref _minLength, value);
        }

        /// <summary>
        /// Gets or sets the mask.
        /// </summary>
        public string Mask 
        { 
            get => _mask;
            set => SetProperty(ref _mask, value); 
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        public string Default
        {
            get => _default;
            set => SetProperty(ref _default, value);
        }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        /// <summary>
        /// Gets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public override ControlType ControlType => ControlType.List;

        /// <summary>
        /// Creates the specified ui control.
        /// </summary>
        /// <param name="uiControl">The ui control.</param>
        /// <returns>A list control instance.</returns>
        public static ListControl Create(UiControl uiControl)
        {
            var control = uiControl.ListConfiguration.ToResult().OnSuccess(list =>
            {
                // A mask takes precedence over Validate and is passed on with the prefix "mask".
                // EndId is inclusive: StartId 10 with 5 items gives EndId 14. Image is set only
                // when the resource exists; otherwise it is null.
                var listControl = new ListControl(list.StartId, list.TextMaxLength)
                {
                    LocalizationKey = uiControl.List,
                    Text = Translator.Translate(uiControl.Label),
                    ValidationRule = string.IsNullOrEmpty(list.Mask) ? list.Validate : "mask" + list.Mask,
                    Disabled = uiControl.Disabled,
                    ReadOnly = list.IsReadOnly,
                    EndId = list.StartId + list.NumberOfItems - 1,
                    Default = list.Default,
                    MinLength = list.TextMinLength,
                    Mask = list.Mask,
                    MaxLength = list.TextMaxLength,
                    Image = ResourceValidator.ResourceExists(list.Image) ? "/Brand;component/" + list.Image : null
                };

                // One property is created per item, with consecutive ids starting at StartId, so
                // the ids line up with the range ending at EndId.
                for (int i = 0; i < list.NumberOfItems; i++)
                {
                    // The default is converted to the list type and back to a string. A null
                    // conversion result becomes an empty string, so every item gets a non-null
                    // default.
                    var defaultValue = (TypeConverter.Convert(list.ListType, list.Default) ?? string.Empty).ToString();
                    var dynamicProperty = PropertyVault.Default.GenerateProperty(i + list.StartId, uiControl, defaultValue);
                    listControl.Values.Add(dynamicProperty);
                }

                return listControl;
            }).Value;

            // The control is registered with the messenger under its StartId, which links its
            // Values to that id through the combo box converter.
            Messenger.Instance
                .Register<ListControl, ObservableCollection<DynamicPropertyBase>>(control, x => x.Values, control.StartId, new ComboBoxItemsSourceConverter());

            return control;
        }

        /// <summary>
        /// The invariant culture keeps the id free of culture-specific formatting.
        /// </summary>
        public string PropertyId => StartId.ToString(CultureInfo.InvariantCulture);

        public string LocalizationKey { get; private set; }

        /// <summary>
        /// Holds the first id, the last id worked out from the current Values count, and MaxLength.
        /// For example, StartId 10 with 5 values and 160 gives { 10, 14, 160 }.
        /// </summary>
        public object[] Params => new object[] { StartId, StartId + Values.Count - 1, MaxLength };
    }
}
