/*
 * Runs the flash and reset code against Line, a RealProxy that implements IWelreLor in memory:
 * each Write is decoded as ASCII, kept in Sent and answered through Reply, and that answer comes
 * back on the next ReadBuffer. Tests load hex fixtures from temp files, then check the command
 * order in Sent, Success or ErrorText on the job arguments, and the node that was given to
 * SetParameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading.Tasks;
using DorbeVex;
using DorteVik;
using IntelHex;
using TORLERIODfuse;
using WelreLor;
using ZalroRio;
using ZenvoRia;
using Xunit;

public class FlashTests
{
    // A serial line that records what is written and answers each command through Reply.
    class Line : RealProxy
    {
        public readonly List<string> Sent = new List<string>();
        public Func<string, string> Reply = cmd => "";
        /// <summary>
        /// ReadParameters stores this value into the node it gets, so a test sets the value the
        /// code reads back.
        /// </summary>
        public double ResetStart;
        public INode Written;
        public bool Busy, Closed;
        /// <summary>
        /// Replies not yet read: several writes queue their replies in order until one ReadBuffer
        /// takes them all.
        /// </summary>
        string pending = "", log = "";
        public Line() : base(typeof(IWelreLor)) { }
        public IWelreLor Port { get { return (IWelreLor)GetTransparentProxy(); } }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            object[] a = call.Args;
            object ret = null;
            switch (call.MethodName)
            {
                // Only the bytes from offset a[1], count a[2], are decoded, so a partial write is
                // recorded as just that part.
                case "Write": string s = Encoding.ASCII.GetString((byte[])a[0], (int)a[1], (int)a[2]); Sent.Add(s); pending += Reply(s); break;
                case "ReadBuffer": ((List<byte>)a[0]).AddRange(Encoding.ASCII.GetBytes(pending)); pending = ""; break;
                case "ReadParameters": ((INode)a[0]).SetRealValue(((IInverterInfo)a[1]).Protocol, ResetStart); break;
                case "SetParameter": Written = (INode)a[0]; break;
                case "get_IsBusy": ret = Busy; break;
                case "Close": Closed = true; break;
                case "get_LogText": ret = log; break;
                case "set_LogText": log = (string)a[0]; break;
            }
            Type rt = ((MethodInfo)call.MethodBase).ReturnType;
            // A method not handled above still needs a result of its type; a value type gets its
            // default, as false or 0, since null can't stand for it.
            if (ret == null && rt.IsValueType && rt != typeof(void)) ret = Activator.CreateInstance(rt);
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    static string TempFile(params string[] lines)
    {
        string path = Path.GetTempFileName();
        File.WriteAllLines(path, lines);
        return path;
    }

    // 4 bytes at 0x00000 and 16 bytes at 0x10000 (type 04 record): RawData is 0x10010 bytes.
    static IntelHEX Above64K()
    {
        // The type 04 records set the upper 16 address bits to 0000, then to 0001, which puts the
        // 16-byte record at 0x10000.
        return IntelHEX.FromFile(TempFile(":020000040000FA", ":0400000001020304F2", ":020000040001F9",
            ":1000000000112233445566778899AABBCCDDEEFFF8", ":00000001FF"));
    }

    static string ConvertToDfu()
    {
        string dfu = Path.GetTempFileName();
        // Two contiguous 4-byte records at 0x100, then a type 04 record that moves two bytes to
        // 0x08000000: the test below expects them as two elements.
        STDFUFilesWrapper.ConvertHexToDfu(TempFile(":0401000001020304F1", ":0401040005060708DD", ":020000040800F2",
            ":02000000AABB99", ":00000001FF"), dfu);
        return dfu;
    }

    [Fact]
    public void HexSegmentsBecomeDfuElementsAtTheirAddresses()
    {
        string dfu = ConvertToDfu();
        DfuFile file = DfuFile.FromFile(dfu);
        Assert.Equal(new uint[] { 0x100, 0x08000000 }, file.Data.Select(d => d.ElementAddress));
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, file.Data[0].ElementData);
        Assert.Equal(new byte[] { 0xAA, 0xBB }, file.Data[1].ElementData);
        byte[] bytes = File.ReadAllBytes(dfu);
        // The last four bytes of the file must match a fixed value, so any change in the converted
        // output shows up here.
        Assert.Equal(0x4C36A1F5u, BitConverter.ToUInt32(bytes, bytes.Length - 4));
    }

    [Fact]
    public void DfuFileWithAChangedByteIsRefused()
    {
        string dfu = ConvertToDfu();
        byte[] bytes = File.ReadAllBytes(dfu);
        // Flips one bit in a byte lying past both prefixes; that alone must make FromFile throw.
        bytes[DfuFile.PrefixSize + DfuFile.TargetPrefixSize + 8] ^= 0x01;
        File.WriteAllBytes(dfu, bytes);
        Assert.Throws<Exception>(() => DfuFile.FromFile(dfu));
    }

    // P89C669 wants each command echoed, then 3 more chars; the lock-byte read reads two hex digits ('o').
    [Theory]
    [InlineData(":020000050702F0A5\r\n>", true)]
    [InlineData(":020000050702F1A5\r\n>", false)]
    [InlineData(":020000050702F0G5\r\n>", false)]
    public void P89C669RepliesAreMatchedAndReadBytesAreUsed(string lockReply, bool ok)
    {
        // The lock read must echo ':020000050702F0' and then give 'A5'. In row two the echo ends
        // F1, and in row three 'G5' isn't hex, so both fail. Other reads answer '15'.
        var line = new Line { Reply = cmd => cmd == "U" ? "U" : cmd == ":020000050702F0" ? lockReply : cmd + (cmd.StartsWith(":02000005") ? "15" : "") + "\r\n>" };
        var e = new FlashCopParameterArgs(line.Port, Above64K(), true, false);
        new P89C669().DoWork(null, e);

        Assert.Equal(ok, e.Success);
        // This command carries A5, the byte read back, so it is sent only when the read was
        // accepted.
        Assert.Equal(ok, line.Sent.Contains(":030000030601A54E"));
    }

    [Fact]
    public void P89C669SendsEachRecordAfterItsHighAddress()
    {
        var line = new Line { Reply = cmd => cmd == "U" ? "U" : cmd + (cmd.StartsWith(":02000005") ? "00" : "") + "\r\n>" };
        IntelHEX hex = Above64K();
        new P89C669().DoWork(null, new FlashCopParameterArgs(line.Port, hex, true, false));

        var expected = new List<string> { ":020000040000FA" };
        for (int i = 0; i < hex.sDataCommands.Count; i++)
            expected.AddRange(new[] { i < 0x1000 ? ":020000040000FA" : ":020000040001F9", hex.sDataCommands[i] });
        // The comparison starts just after this command; if it was never sent, IndexOf gives -1
        // and start is 0.
        int start = line.Sent.IndexOf(":0100000307F5") + 1;
        Assert.Equal(expected, line.Sent.Skip(start).Take(expected.Count));
    }

    // A sync or job that Connect refuses (no port, or one another job holds busy) fails with
    // Connect's reason and leaves a busy port to its job.
    [Theory]
    [InlineData("dsp sync", false)]
    [InlineData("dsp sync", true)]
    [InlineData("cop sync", false)]
    [InlineData("cop sync", true)]
    [InlineData("dsp flash", true)]
    [InlineData("cop flash", true)]
    [InlineData("cop verify", true)]
    public void RefusedPortFailsWithConnectsReasonAndIsNotClosed(string job, bool busy)
    {
        // The port is passed only when busy is true; otherwise it is null, which Connect refuses
        // as invalid.
        var line = new Line { Busy = true };
        IWelreLor port = busy ? line.Port : null;
        var dsp = new FlashDSPParameterArgs(port, new List<HexData>());
        var cop = new FlashCopParameterArgs(port, null, job == "cop flash", job == "cop verify");
        HexContainer.Init(AppDomain.CurrentDomain.BaseDirectory);

        if (job == "dsp sync") new TexasDSP().DoSync(dsp);
        else if (job == "cop sync") new P89C669().DoSync(cop);
        else if (job == "dsp flash") new TexasDSP().DoWork(null, dsp);
        else new P89C669().DoWork(null, cop);

        Assert.StartsWith(busy ? "COM Port is busy." : "Invalid COM port specified", job.StartsWith("dsp") ? dsp.ErrorText : cop.ErrorText);
        Assert.False(line.Closed);
    }

    [Fact]
    public void AT89C51RE2Sends128ByteRecordsWithPageSwitchAndChecksum()
    {
        // A ':05000004' command with '00' at index 17–18 gets its digits at index 9–12 echoed with
        // '=1E'; every other command gets '.'.
        var line = new Line { Reply = cmd => cmd == "U" ? "U" : cmd.StartsWith(":05000004") && cmd.Substring(17, 2) == "00"
            ? "\r\n" + cmd.Substring(9, 4) + "=1E\r\n" : ".\r\n" };
        var e = new FlashCopParameterArgs(line.Port, Above64K(), true, false);
        new AT89C51RE2().DoWork(null, e);

        Assert.True(e.Success);
        int first = line.Sent.IndexOf(":80000000" + "01020304" + string.Concat(Enumerable.Repeat("FF", 124)) + "F2");
        Assert.Equal(":020000020000FC", line.Sent[first - 1]);
        // 512 records of 128 bytes cover 0x10000 bytes, so the line at first + 512 switches page,
        // and the last 16 bytes follow as one shorter record.
        Assert.Equal(new[] { ":020000021000EC", ":1000000000112233445566778899AABBCCDDEEFFF8", ":020000040800F2", ":010000008778" },
            line.Sent.Skip(first + 512));
    }

    /// <summary>
    /// From the rows: CopFwUpdateReq clears 0x0080 (0xFFFF → 0xFF7F). DspFwUpdateReq clears 0x0040
    /// and sets 0x0002 (0x80C1 → 0x8083). MasterRestartReq sets 0x0002 on 0x0000. FactoryResetReq
    /// clears 0x0002 (0xFFFF → 0xFFFD).
    /// </summary>
    [Theory]
    [InlineData(Protocol.TORLERIO_SERIAL, 0x0000, ResetRequest.MasterRestartReq, 0x0002)]
    [InlineData(Protocol.TORLERIO_SERIAL, 0xFFFF, ResetRequest.CopFwUpdateReq, 0xFF7F)]
    [InlineData(Protocol.TORLERIO_SERIAL, 0xFFFF, ResetRequest.FactoryResetReq, 0xFFFD)]
    [InlineData(Protocol.MODBUS_RTU, 0x80C1, ResetRequest.DspFwUpdateReq, 0x8083)]
    public void ResetRequestClearsItsBitAndKeepsFactoryResetSet(Protocol protocol, int start, ResetRequest request, int written)
    {
        var line = new Line { ResetStart = start };
        var info = new BasicInverterInfo { Protocol = protocol };
        ResetHelper.ReadAndSendResetRquest(line.Port, info, request);

        Assert.Equal("E00E5", ((ParameterNode)line.Written).ID);
        Assert.Equal(written, line.Written.GetRealValue(protocol));
    }

    [Fact]
    public void FirmwareUpdateStatusWaitEndsWhenTheDriveAnswersWithoutTheBit()
    {
        var line = new Line { ResetStart = (int)FwImgStatus.StatusFwImgDspErasd };
        var info = new BasicInverterInfo { Protocol = Protocol.TORLERIO_SERIAL };
        // Runs as a task, so a wait that never ends shows up as the 5 s timeout below rather than
        // as a hung test.
        var wait = Task.Run(() => ResetHelper.WaitForFirmwareUpdateStatus(line.Port, info, FwImgStatus.StatusDspImgRcving, 1));

        Assert.True(wait.Wait(5000), "still waiting after 5 s");
        Assert.False(wait.Result);
    }
}
