using System;

namespace UI.Core.Factory
{
    /// <summary>
    /// Declared in UI.Core.Factory so that "Converters" written in UI.Core.Factory.Controls
    /// finds this class before the namespace UI.Core.Converters.
    /// </summary>
    public static class Converters
    {
        /// <summary>
        /// Hex text in written order, e.g. "0102" gives { 0x01, 0x02 }.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Convert.FromHexString(hex);
        }
    }
}
