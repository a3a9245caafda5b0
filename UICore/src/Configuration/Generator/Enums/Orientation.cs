namespace Configuration.Generator.Enums
{
    /// <summary>
    /// Layout direction, in the order of the WPF values.
    /// </summary>
    public enum Orientation
    {
        Horizontal,
        Vertical
    }
}
