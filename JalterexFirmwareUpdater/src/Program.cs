using System;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// The firmware updater's start: lists the ports, or puts the device behind a port into boot mode.
  /// </summary>
  internal static class Program
  {
    internal static async Task<int> Main(string[] args)
    {
      // No argument: list the serial ports
      if (args.Length == 0)
      {
        foreach (var name in PortFactory.Default.PortNames())
          Console.WriteLine(name);

        return 0;
      }

      IPort port;
      try
      {
        var deviceType = DeviceType.Unknown;
        if (args.Length > 1 && !Enum.TryParse(args[1], true, out deviceType))
          throw new ArgumentException($"{args[1]} is not a device type.");

        port = PortFactory.Default.Create(args[0], deviceType);
      }
      catch (ArgumentException ex)
      {
        Console.Error.WriteLine(ex.Message);
        return 2;
      }

      // Enter boot mode
      var result = await port.ExecuteAsync(new BlueNrgEnterBootModeOperation(3)).ConfigureAwait(false);
      Console.WriteLine(result);
      ((IDisposable)port).Dispose();

      return result == EnterBootModeOperation.Result.Ok ? 0 : 1;
    }
  }
}
