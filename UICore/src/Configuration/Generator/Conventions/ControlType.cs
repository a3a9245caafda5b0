namespace Configuration.Generator.Conventions
{
    /// <summary>
    /// Kind of a generated control.
    /// </summary>
    public enum ControlType
    {
        ComboBox,
        /// <summary>
        /// CustomIo shares this value, so converting it to text may give either name.
        /// </summary>
        CustomIoControl,
        /// <summary>
        /// Another name of CustomIoControl.
        /// </summary>
        CustomIo = CustomIoControl,
        /// <summary>
        /// Numbering continues from the alias's value, so this is CustomIoControl plus one.
        /// </summary>
        CustomIoScenario,
        DigitalPriorityControl,
        Double,
        DoutList,
        DynamicTable,
        FileTransfer,
        Group,
        GroupBox,
        IntegerUpDown,
        IoDepedency,
        Label,
        List,
        ListComboBox,
        Lls,
        LongUpDown,
        RangeSlider,
        ScenarioCollection,
        StateSwitch,
        StateSwitchMasked,
        TabControl,
        TableLabel,
        TextBox,
        TextBoxDomain,
        CanConfiguration,
        TextBoxMasked,
        BitMask,
        UIntegerUpDown,
        Calculator,
        Button,
        AutoScan
    }
}
