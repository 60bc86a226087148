/*
 * Tests how TORLERIOPacket finds frame ends. PacketReady must say whether the list holds a whole
 * frame, and the list constructor parses one frame and removes it from the front of the list, even
 * when stuffed bytes look like a terminator.
 */
using System.Collections.Generic;
using WelreLor;
using Xunit;

public class PacketTests
{
    [Fact]
    public void PacketWithDleEtxInItsPayloadParsesWhole()
    {
        byte[] mac = { 1, 2, 3, 4, 5, 6 };
        var sent = new TORLERIOPacket(mac, NFOMessageTypes.MSG_NFO_SERIALDATA, true, 0x1234);
        byte[] payload = new byte[256];
        // Even bytes are 0x10 and odd ones 0x03, the ASCII DLE and ETX codes.
        for (int i = 0; i < payload.Length; i++) payload[i] = (byte)(i % 2 == 0 ? 0x10 : 0x03);
        sent.SetPayloadBytes(payload);
        // The scrambled frame differs on each call: take one whose stuffed bytes hold DLE DLE ETX.
        var buffer = new List<byte>(sent.GetPacketData());
        while (StuffedDleBeforeEtx(buffer) < 0)
            buffer = new List<byte>(sent.GetPacketData());
        // A second frame follows, so the parser must end the first one at its real terminator and
        // not at the stuffed pair inside it.
        buffer.AddRange(new TORLERIOPacket(mac, NFOMessageTypes.MSG_NFO_GETVERSION, false, 7).GetPacketData());

        Assert.True(TORLERIOPacket.PacketReady(buffer));
        var first = new TORLERIOPacket(buffer);
        Assert.Equal(NFOMessageTypes.MSG_NFO_SERIALDATA, first.MessageType);
        Assert.Equal(0x1234, first.MessageID);
        Assert.Equal(payload, first.GetPayloadBytes());

        Assert.True(TORLERIOPacket.PacketReady(buffer));
        Assert.Equal(NFOMessageTypes.MSG_NFO_GETVERSION, new TORLERIOPacket(buffer).MessageType);
        // Both parses removed their bytes from the list, so nothing is left.
        Assert.Empty(buffer);
    }

    /// <summary>Where the frame's body holds a stuffed DLE followed by ETX, or -1.</summary>
    static int StuffedDleBeforeEtx(List<byte> frame)
    {
        // Starts past the first two bytes. A DLE whose byte after next is ETX is a hit; otherwise
        // i++ skips the DLE's partner, so a pair is never read from its middle.
        for (int i = 2; i < frame.Count - 4; i++)
        {
            if (frame[i] != TORLERIOPacket.DLE)
                continue;
            if (frame[i + 2] == TORLERIOPacket.ETX)
                return i;
            i++;
        }
        return -1;
    }

    [Fact]
    public void HalfAPacketIsNotReady()
    {
        byte[] data = new TORLERIOPacket(new byte[6], NFOMessageTypes.MSG_NFO_APPLVALID, false, 1).GetPacketData();
        var half = new List<byte>(data).GetRange(0, data.Length - 1);
        Assert.False(TORLERIOPacket.PacketReady(half));
    }

    [Fact]
    public void APacketCutJustAfterAStuffedDleBeforeEtxIsNotReady()
    {
        var sent = new TORLERIOPacket(new byte[6], NFOMessageTypes.MSG_NFO_SERIALDATA, false, 1);
        sent.SetPayloadBytes(new byte[256]);
        var frame = new List<byte>(sent.GetPacketData());
        int at;
        while ((at = StuffedDleBeforeEtx(frame)) < 0)
            frame = new List<byte>(sent.GetPacketData());
        // Keeping at + 3 bytes ends the list on that ETX, which follows a stuffed DLE and so does
        // not end the frame.
        Assert.False(TORLERIOPacket.PacketReady(frame.GetRange(0, at + 3)));
    }
}
