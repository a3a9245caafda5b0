using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Factory which produces <see cref="IPort"/>
  /// </summary>
  public sealed class PortFactory
  {
    /// <summary>
    /// Both statics are created lazily on first use, without locking.
    /// </summary>
    private static PortNameComparer _comparer;
    private static PortFactory _default;

    /// <summary>
    /// Default instance.
    /// </summary>
    public static PortFactory Default
    {
      // The default instance is shared by all callers of Default.
      get { return _default ?? (_default = new PortFactory()); }
    }

    private static PortNameComparer Comparer
    {
      get { return _comparer ?? (_comparer = new PortNameComparer()); }
    }

    /// <summary>
    /// Sorts port names so that the "COM" prefix is ignored. The rest is still compared as text,
    /// not as a number: "COM10" sorts before "COM2" because "10" &lt; "2" in ordinal order.
    /// </summary>
    private sealed class PortNameComparer : IComparer<string>
    {
      public int Compare(string x, string y)
      {
        if (ReferenceEquals(x, y))
          return 0;

        // A null name sorts after every non-null name.
        if (x == null)
          return 1;

        if (y == null)
          return -1;

        x = Normalize(x);
        y = Normalize(y);

        return StringComparer.OrdinalIgnoreCase.Compare(x, y);
      }

      private static string Normalize(string name)
      {
        // The prefix check ignores case, so "com3" and "COM3" both normalize to "3". A bare "COM"
        // normalizes to an empty string and sorts first.
        if (name.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
          name = name.Length > 3 ? name.Substring(3) : String.Empty;

        return name;
      }
    }

    #region Port name methods

    /// <summary>
    /// Returns port names (e.g. COM1, COM22)
    /// </summary>
    public ISet<string> PortNames()
    {
      // A SortedSet uses this comparer for equality too, so two names that differ only in letter
      // case collapse into one entry.
      return new SortedSet<string>(SerialPort.GetPortNames(), Comparer);
    }

    #endregion Port name methods

    #region Create methods

    /// <summary>
    /// Creates a port object.
    /// </summary>
    /// <param name="name">Pot name.</param>
    /// <exception cref="ArgumentNullException">
    /// Name is null.
    /// </exception>
    /// <returns>Port object.</returns>
    public IPort Create(string name, DeviceType deviceType = DeviceType.Unknown)
    {
      if (name == null)
        throw new ArgumentNullException(nameof(name));

      // The prefix check ignores case, as the sort above does, so "com3" is a COM port too. Any
      // other name is created as a BlueTooth port.
      if (name.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
      {
        return Create(PortType.COM, name, deviceType);
      }
      else
      {
        return Create(PortType.BlueTooth, name, deviceType);
      }
    }

    /// <summary>
    /// Creates a port object.
    /// </summary>
    /// <param name="type">Port type.</param>
    /// <param name="name">Pot name.</param>
    /// <exception cref="ArgumentNullException">
    /// Name is null.
    /// </exception>
    /// <returns>Port object.</returns>
    public IPort Create(PortType type, string name, DeviceType deviceType = DeviceType.Unknown)
    {
      switch (type)
      {
        case PortType.COM:
          return new ComPort(name, deviceType: deviceType);
        case PortType.BlueTooth:
          return new BtPort(name, deviceType);
        default:
          // Only COM and BlueTooth are supported; any other PortType value throws.
          throw new NotSupportedException($"{type} is not supported port type.");
      }
    }

    #endregion Create methods
  }
}
