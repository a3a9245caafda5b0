extern alias UICore;

using Xunit;

namespace Tests.UICore
{
    public class Crc16Tests
    {
        // The device stand-in compiles the same file, so the UI core's copy is named through its
        // alias. Expected values are worked out bit by bit for CRC-16/ARC (reflected 0xA001, init
        // 0, no final XOR); 0xBB3D is that variant's published check value of "123456789".
        [Theory]
        [InlineData(new byte[] { 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39 }, 0xBB3D)]
        [InlineData(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }, 0xD6C5)]
        [InlineData(new byte[0], 0x0000)]
        public void Checksum_of_a_frame(byte[] frame, int expected)
        {
            Assert.Equal((ushort)expected, UICore::UI.Core.Communication.Crc16.ComputeChecksum(frame));
        }
    }
}
