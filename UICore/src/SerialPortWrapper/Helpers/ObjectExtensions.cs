using System.Reflection;

namespace SerialPortWrapper.Helpers
{
    public static class ObjectExtensions
    {
        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Copies the fields of the object; referenced objects, lists included, are shared with the
        /// source.
        /// </summary>
        public static object ShallowCopy(this object source)
        {
            return MemberwiseCloneMethod.Invoke(source, null);
        }
    }
}
