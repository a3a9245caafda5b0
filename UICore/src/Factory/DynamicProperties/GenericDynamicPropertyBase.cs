namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Represents a typed <see cref="DynamicPropertyBase{T}"/>.
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    public abstract class GenericDynamicPropertyBase<T> : DynamicPropertyBase<T>
    {
    }
}
