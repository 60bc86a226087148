/*
 * Loads small Intel HEX and TI text fixtures from temp files and checks how IntelHEX and HexData
 * lay out the parsed bytes and look up words.
 */
using System.IO;
using IntelHex;
using Xunit;

public class HexFileTests
{
    [Fact]
    public void IntelHexRecordsAreRawDataPaddedAndReframedIn16ByteRecords()
    {
        string path = Path.GetTempFileName();
        // There are 4 bytes at 0x00 and 2 at 0x40. RawData runs to 0x42, is padded with FF up to
        // the next 16-byte boundary at 0x50, and splits into five 16-byte records.
        File.WriteAllLines(path, new[]
        {
            ":020000040000FA",
            ":0400000001020304F2",
            ":02004000AABB59",
            ":00000001FF"
        });
        IntelHEX hex = IntelHEX.FromFile(path);

        Assert.Equal(0x50, hex.RawData.Count);
        Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF }, hex.RawData.GetRange(0, 5).ToArray());
        Assert.Equal(0xAA, hex.RawData[0x40]);
        Assert.Equal(5, hex.DataCommands.Count);
        Assert.Equal(":1000000001020304FFFFFFFFFFFFFFFFFFFFFFFFF2", hex.sDataCommands[0]);
        // The 41 chars are ':' plus 8 header digits plus 32 data digits; CalcCRC over them with a
        // "00" checksum placeholder must give the record's own checksum.
        Assert.Equal(IntelHEX.CalcCRC(hex.sDataCommands[4].Substring(0, 41) + "00"), hex.sDataCommands[4].Substring(41));
    }

    [Fact]
    public void IntelHexWithTooLittleDataIsRefused()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { ":0400000001020304F2", ":00000001FF" });
        Assert.Throws<System.Exception>(() => IntelHEX.FromFile(path));
    }

    [Fact]
    public void TiBlocksAreReadWithDestinationLengthAndWords()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "TI", "0002", "8000", "", "1234", "ABCD", "0000", "0001", "8100", "", "0055", "Download completed" });
        var blocks = HexData.FromFile(path);

        Assert.Equal(2, blocks.Count);
        Assert.Equal(0x8000, blocks[0].Destination);
        // Four header bytes come first, then each word low byte first, as 1234 → 34 12; hence the
        // second block's single word sits at index 4.
        Assert.Equal(new byte[] { 0x00, 0x80, 0x01, 0x00, 0x34, 0x12, 0xCD, 0xAB }, blocks[0].DataBuffer);
        Assert.Equal(1, blocks[1].Size);
        Assert.Equal(0x0055, blocks[1].DataBuffer[4]);
    }

    [Fact]
    public void TiBlockWordsAreFoundByTheirWordAddress()
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, new[] { "TI", "0002", "8000", "", "1234", "ABCD", "0000", "0001", "8100", "", "0055", "Download completed" });
        var blocks = HexData.FromFile(path);

        Assert.Equal(0x1234, HexData.FindValue(blocks, 0x8000));
        Assert.Equal(0xABCD, HexData.FindValue(blocks, 0x8001));
        // 0x8002 lies in no block, so FindValue gives 0.
        Assert.Equal(0, HexData.FindValue(blocks, 0x8002));
        Assert.Equal(0x0055, HexData.FindValue(blocks, 0x8100));
    }
}
