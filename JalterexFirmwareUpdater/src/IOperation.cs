using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Operation executed against a port.
  /// </summary>
  public interface IOperation<TResult>
  {
    Task<TResult> TryExecute(IPort port, int timeout, CancellationToken cancellationToken);
  }
}
