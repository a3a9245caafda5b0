namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Port types.
  /// </summary>
  public enum PortType
  {
    COM,
    BlueTooth
  }
}
