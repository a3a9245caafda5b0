namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Represents a container for a <see cref="ComboBoxControl" /> that is generated from <see cref="IoItem" /> enum and the combination operator
    /// </summary>
    public class IoDependencyItem
    {
        /// <summary>
        /// Gets or sets the I/O property, a <see cref="ComboBoxControl" />.
        /// </summary>
        public ComboBoxControl IoProperty { get; set; }

        /// <summary>
        /// Gets or sets the I/O dependency mode, a <see cref="ComboBoxControl" />.
        /// </summary>
        public ComboBoxControl IoDependencyMode { get; set; }
    }
}
