/*
 * An immutable description of a device: its type, IMEI and firmware version. The version is kept
 * both as raw text and as a parsed Version. The string overload of Create parses the leading
 * dotted number and falls back to 0.0 when that fails. WithType and ToString work from the stored
 * values only.
 */
using System;
using System.Text.RegularExpressions;

namespace Jalterex.FirmwareUpdater {
    public sealed class Device {
        private static readonly Regex VersionRegex = new Regex("^(?<Version>(\\d+)(\\.\\d+){1,3})", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// A placeholder with an unknown type, empty strings and version 0.0.
        /// </summary>
        public static readonly Device Empty = new Device(DeviceType.Unknown, String.Empty, new Version(), String.Empty);

        private Device(DeviceType type, string imei, Version version, string versionText) {
            Type  = type;
            IMEI  = imei;
            Version = version;
            VersionText = versionText;
        }

        public static Device Create(DeviceType type, string imei, Version version, string versionText) {
            return new Device(type, imei, version, versionText);
        }

        public static Device Create(DeviceType type, string imei, string version) {
            return new Device(type, imei, ParseVersion(version), version);
        }

        public DeviceType Type       { get; }
        public       string IMEI        { get; }
        public      Version Version     { get; }
        public       string VersionText { get; }

        /// <summary>
        /// Returns the same instance when the type is unchanged, so callers can compare by
        /// reference to see whether anything changed.
        /// </summary>
        public Device WithType(DeviceType type) {
            if(Type == type) {
                return this;
            }

            return new Device(type, IMEI, Version, VersionText);
        }

        /// <summary>
        /// Text with no leading number, such as "v3.2", gives 0.0. So does a component too large
        /// for an int, which makes TryParse fail. Null text makes Regex.Match throw
        /// ArgumentNullException.
        /// </summary>
        private static Version ParseVersion(string version) {

            Match match = VersionRegex.Match(version);
            if(!match.Success) {
                return new Version();
            }

            if(!Version.TryParse(match.Groups["Version"].Value, out Version parsed)) {
                return new Version();
            }

            return parsed;
        }

        public override string ToString() {
            return $"{Type},{IMEI},{Version}";
        }
    }
}
