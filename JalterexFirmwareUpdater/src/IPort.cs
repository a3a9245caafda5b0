using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Port interface.
  /// </summary>
  public interface IPort
  {
    /// <summary>
    /// The type of port.
    /// </summary>
    PortType Type { get; }

    /// <summary>
    /// The name of port (e.g. COM7 or a bluetooth address).
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The device family behind the port.
    /// </summary>
    DeviceType DeviceType { get; }

    /// <summary>
    /// Sets the device family behind the port.
    /// </summary>
    void SetDeviceType(DeviceType deviceType);

    Task<bool> OpenAsync(int timeout, CancellationToken cancellationToken = default);

    Task<bool> CloseAsync(int timeout, CancellationToken cancellationToken = default);

    Task<bool> WriteAsync(byte[] array, int offset, int count, int timeout, CancellationToken cancellationToken = default);

    Task<int> ReadAsync(byte[] array, int offset, int count, int timeout, CancellationToken cancellationToken = default);

    Task<bool> WaitForRemovalAsync(int timeout, CancellationToken cancellationToken = default);

    Task<bool> WaitForArrivalAsync(int timeout, CancellationToken cancellationToken = default);
  }
}
