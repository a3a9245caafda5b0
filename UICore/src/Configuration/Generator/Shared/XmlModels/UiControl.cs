using System.Collections.Generic;
using Configuration.Generator.Conventions;
using Configuration.Generator.Enums;
using Configuration.Generator.Shared.XmlModels.RangeSlider;
using Configurator.Shared.Enums;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One element of the XML layout. The element kind is the subclass, recognised by its class
    /// name.
    /// </summary>
    public class UiControl : IVisibilityConfiguration
    {
        public ControlType ControlType { get; set; }
        public int ParameterId { get; set; }
        /// <summary>
        /// Value type name, such as "int32" or "double", read case-insensitively.
        /// </summary>
        public string ParameterType { get; set; }
        public string Label { get; set; }
        public string GroupName { get; set; }
        public string Units { get; set; }
        public string List { get; set; }
        public string Default { get; set; }
        public decimal Increment { get; set; } = 1;
        /// <summary>
        /// decimal.MinValue means no lower limit.
        /// </summary>
        public decimal Min { get; set; } = decimal.MinValue;
        /// <summary>
        /// decimal.MaxValue means no upper limit.
        /// </summary>
        public decimal Max { get; set; } = decimal.MaxValue;
        public decimal FontSize { get; set; }
        public int TextMinLength { get; set; }
        /// <summary>
        /// Longer texts are cut; 160 when the XML does not set it.
        /// </summary>
        public int TextMaxLength { get; set; } = 160;
        public string Validate { get; set; }
        /// <summary>
        /// Input mask of a masked text box.
        /// </summary>
        public string Mask { get; set; }
        public bool Disabled { get; set; }
        public bool ReadOnly { get; set; }
        public Orientation Orientation { get; set; }
        public bool LabelDockTop { get; set; }
        public int ButtonsInRow { get; set; }
        public double RightMargin { get; set; }
        public TextWrapping TextWrap { get; set; }
        public string RestrictedChars { get; set; }
        public string WikiUrl { get; set; }
        public List<UiControl> NestedControls { get; set; }
        public CollectionConfiguration CollectionConfiguration { get; set; }
        public ListConfiguration ListConfiguration { get; set; }
        public RangeSliderModel Slider { get; set; }
        public int StartId { get; set; }
        public int Offset { get; set; }
        public string CustomIoItemName { get; set; }
        public string Path { get; set; }
        public TransferType TransferType { get; set; }
        public bool AllowDelete { get; set; }
        public string VisibilityDependOn { get; set; }
        public int VisibilityDependOnId { get; set; }
        public string VisibilityDependOnValues { get; set; }
        public string InvisibilityDependOnValues { get; set; }
        public string EnableOnValues { get; set; }
        public string DisableOnValues { get; set; }
    }
}
