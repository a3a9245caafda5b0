// Stand-in for the Bluetooth library's device discovery: an inquiry probes every endpoint that the
// setting BLUETOOTH_STANDIN maps and reports the addresses whose endpoint accepts a connection.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Bluetooth
{
  public sealed class DiscoverDevicesEventArgs : EventArgs
  {
    public DiscoverDevicesEventArgs(BluetoothDeviceInfo[] devices, bool cancelled, object userState)
    {
      Devices = devices;
      Cancelled = cancelled;
      UserState = userState;
    }

    public BluetoothDeviceInfo[] Devices { get; }

    public bool Cancelled { get; }

    public object UserState { get; }
  }

  public sealed class BluetoothComponent : IDisposable
  {
    /// <summary>
    /// A radio inquiry takes its time; the stand-in pauses this long before it completes.
    /// </summary>
    private const int InquiryTime = 100;

    private volatile bool _disposed;

    public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress;

    public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

    public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object state)
    {
      new Thread(() => Discover(maxDevices, state)) { IsBackground = true }.Start();
    }

    private void Discover(int maxDevices, object state)
    {
      var found = new List<BluetoothDeviceInfo>();
      foreach (var device in StandInRadio.Devices())
      {
        if (found.Count >= maxDevices)
          break;

        try
        {
          using var socket = new Socket(device.Value.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
          socket.Connect(device.Value);
          found.Add(new BluetoothDeviceInfo(device.Key));
        }
        catch (SocketException)
        {
        }
      }

      Thread.Sleep(InquiryTime);
      if (_disposed)
        return;

      DiscoverDevicesProgress?.Invoke(this, new DiscoverDevicesEventArgs(found.ToArray(), false, state));
      if (!_disposed)
        DiscoverDevicesComplete?.Invoke(this, new DiscoverDevicesEventArgs(found.ToArray(), false, state));
    }

    public void Dispose()
    {
      _disposed = true;
    }
  }
}
