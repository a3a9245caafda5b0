// Stand-in for the Bluetooth library's address type (the library is not served here): only what BtPort calls.
using System;
using System.Globalization;

namespace InTheHand.Net
{
  public sealed class BluetoothAddress : IEquatable<BluetoothAddress>
  {
    private readonly ulong _value;

    private BluetoothAddress(ulong value)
    {
      _value = value;
    }

    /// <summary>
    /// Parses six hex pairs, separated by ':' or written together.
    /// </summary>
    public static bool TryParse(string text, out BluetoothAddress address)
    {
      address = null;
      var digits = text?.Replace(":", string.Empty);
      if (digits == null || digits.Length != 12 ||
          !ulong.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var value))
        return false;

      address = new BluetoothAddress(value);
      return true;
    }

    public bool Equals(BluetoothAddress other) => other is not null && other._value == _value;

    public override bool Equals(object obj) => Equals(obj as BluetoothAddress);

    public override int GetHashCode() => _value.GetHashCode();

    public static bool operator ==(BluetoothAddress x, BluetoothAddress y) => x?.Equals(y) ?? y is null;

    public static bool operator !=(BluetoothAddress x, BluetoothAddress y) => !(x == y);
  }

  public sealed class BluetoothEndPoint
  {
    public BluetoothEndPoint(BluetoothAddress address, Guid service)
    {
      Address = address;
      Service = service;
    }

    public BluetoothAddress Address { get; }

    public Guid Service { get; }
  }
}
