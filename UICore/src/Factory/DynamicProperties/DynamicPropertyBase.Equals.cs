using System.Collections.Generic;

namespace UI.Core.Factory.DynamicProperties
{
    public abstract partial class DynamicPropertyBase<T>
    {
        /// <summary>
        /// Equal when both have the same id and value. Equals(object) and GetHashCode stay by
        /// reference, since properties change while they sit in collections.
        /// </summary>
        public bool Equals(DynamicPropertyBase<T> other)
        {
            return other != null && Id == other.Id && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }
    }
}
