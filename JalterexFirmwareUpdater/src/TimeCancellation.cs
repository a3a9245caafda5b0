using System;
using System.Threading;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Cancellation which fires after a period of time.
  /// </summary>
  public sealed class TimeCancellation : IDisposable
  {
    private readonly CancellationTokenSource _source;

    private TimeCancellation(int milliseconds)
    {
      _source = new CancellationTokenSource(milliseconds);
    }

    public static TimeCancellation FromMilliseconds(int milliseconds)
    {
      return new TimeCancellation(milliseconds);
    }

    public CancellationToken Token => _source.Token;

    public void Dispose()
    {
      _source.Dispose();
    }
  }
}
