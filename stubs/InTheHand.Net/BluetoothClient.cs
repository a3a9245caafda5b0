// Stand-in for the Bluetooth library's RFCOMM client: connects a TCP socket to the loopback endpoint
// that the setting BLUETOOTH_STANDIN maps the address to.
using System;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net.Sockets
{
  public sealed class BluetoothClient : IDisposable
  {
    public Socket Client { get; private set; }

    public bool Connected => Client?.Connected ?? false;

    public void Connect(BluetoothEndPoint remoteEndPoint)
    {
      if (!StandInRadio.Devices().TryGetValue(remoteEndPoint.Address, out var endPoint))
        throw new SocketException((int)SocketError.HostNotFound);

      var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
      try
      {
        socket.Connect(endPoint);
      }
      catch
      {
        socket.Dispose();
        throw;
      }

      Client = socket;
    }

    public void Close()
    {
      Client?.Close();
    }

    public void Dispose()
    {
      Client?.Dispose();
    }
  }

  public sealed class BluetoothDeviceInfo
  {
    public BluetoothDeviceInfo(BluetoothAddress address)
    {
      DeviceAddress = address;
    }

    public BluetoothAddress DeviceAddress { get; }
  }
}
