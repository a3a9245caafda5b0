// Stand-in for the Bluetooth radio: the setting BLUETOOTH_STANDIN maps addresses to loopback endpoints,
// e.g. "00:80:E1:00:00:01=127.0.0.1:7001;00:80:E1:00:00:02=127.0.0.1:7002".
using System;
using System.Collections.Generic;
using System.Net;

namespace InTheHand.Net.Bluetooth
{
  internal static class StandInRadio
  {
    public static Dictionary<BluetoothAddress, IPEndPoint> Devices()
    {
      var devices = new Dictionary<BluetoothAddress, IPEndPoint>();
      var setting = Environment.GetEnvironmentVariable("BLUETOOTH_STANDIN") ?? string.Empty;
      foreach (var entry in setting.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
      {
        var parts = entry.Split('=', 2);
        if (parts.Length == 2 && BluetoothAddress.TryParse(parts[0], out var address) && IPEndPoint.TryParse(parts[1], out var endPoint))
          devices[address] = endPoint;
      }

      return devices;
    }
  }

  public static class BluetoothService
  {
    public static readonly Guid SerialPort = new Guid("00001101-0000-1000-8000-00805F9B34FB");
  }
}
