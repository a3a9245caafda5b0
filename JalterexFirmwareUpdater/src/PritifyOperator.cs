using System.Text;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Formats bytes for the log.
  /// </summary>
  public static class PritifyOperator
  {
    /// <summary>
    /// Returns the bytes as hex pairs, 16 to a line.
    /// </summary>
    public static string Pritify(byte[] array, int offset, int count)
    {
      var builder = new StringBuilder();
      for (var i = 0; i < count; ++i)
      {
        if (i > 0)
          builder.Append(i % 16 == 0 ? '\n' : ' ');

        builder.Append(array[offset + i].ToString("X2"));
      }

      return builder.ToString();
    }
  }
}
