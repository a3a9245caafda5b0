namespace Jalterex.FirmwareUpdater
{
  /// <summary>
  /// Device families.
  /// </summary>
  public enum DeviceType
  {
    Unknown,
    FMB,
    TSM
  }
}
