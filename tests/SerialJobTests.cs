using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorriLio;
using DorteVik;
using TaldeLix;
using WelreLor;
using ZalroRio;
using ZenvoRia;
using Xunit;

/// <summary>
/// Starts the drive stand-in (stubs/drive) on test port 1 with drive id 1 and the main form that
/// lists it; the test process runs with the stand-in's LD_PRELOAD library (README, .ci/run).
/// </summary>
public class DriveFixture : IDisposable
{
    public const string Port = "/dev/ttyUSB1";
    public readonly DorriLio.DorriLio Form;

    public DriveFixture()
    {
        Stands.Drive("start 1 1");
        // A one-second timeout and a single retry keep failing reads short; tests that change
        // Retries put 1 back.
        Globals.TimeOut = 1;
        Globals.Retries = 1;
        Globals.ContinueOnError = false;
        Form = new DorriLio.DorriLio();
    }

    public void Dispose()
    {
        Form.Dispose();
        Stands.Drive("stop 1");
    }
}

/// <summary>
/// One fixture is shared by the whole collection, and its tests never run in parallel, since they
/// share one port and one drive.
/// </summary>
[CollectionDefinition("drive", DisableParallelization = true)]
public class DriveCollection : ICollectionFixture<DriveFixture> { }

[Collection("drive")]
public class SerialJobTests
{
    readonly DriveFixture drive;

    public SerialJobTests(DriveFixture drive)
    {
        this.drive = drive;
        // xUnit builds the class anew for each test, so this resets the flag that the id-range
        // test turns off.
        Globals.IdentifyWithP2P = true;
    }

    /// <summary>
    /// Loads the shipped template fresh, so each node has its own parameter values; port, id and
    /// protocol are set after the tree node is built.
    /// </summary>
    static TORLERIOTreeNode Inverter(Protocol protocol = Protocol.TORLERIO_SERIAL, int id = 1)
    {
        var inverter = ObjectXMLSerializer<TORLERIOSinus>.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", "Drive.xml"));
        TORLERIOTreeNode node = TreeBuilder.FromSource(new ContextMenuStrip(), inverter);
        inverter.ComPort = DriveFixture.Port;
        inverter.InverterID = id;
        inverter.Protocol = protocol;
        return node;
    }

    static ParameterNode Param(TORLERIOTreeNode node, string name)
    {
        return node.Inverter.GetNodeByName<ParameterNode>(name);
    }

    /// <summary>Runs one of the main form's background-worker bodies, as its worker would.</summary>
    T Work<T>(string handler, T args)
    {
        // The handler runs synchronously on the test thread with an unstarted BackgroundWorker as
        // sender, and the result is whatever it stored in e.Result.
        var e = new DoWorkEventArgs(args);
        typeof(DorriLio.DorriLio).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(drive.Form, new object[] { new BackgroundWorker(), e });
        return (T)e.Result;
    }

    ReadParameterArgs Read(TORLERIOTreeNode node, INode target = null)
    {
        // Without a target, the whole inverter is read.
        return Work("backgroundParameterReader_DoWork", new ReadParameterArgs(node.Inverter, target ?? node.Inverter));
    }

    [Fact]
    public void IdentifyReadsTheFirmwareOverTheDirectedAddressAndMatchesTheTemplate()
    {
        // The identify worker's reads; its template list comes from Application.StartupPath,
        // which under the test host is the host's own folder, so the template is loaded here.
        BasicInverterInfo info = Globals.Default;
        info.ComPort = DriveFixture.Port;
        info.InverterID = 0;
        var cop = new ParameterNode("E0075", "Cop Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWCop.ModbusId };
        var dsp = new ParameterNode("E0076", "DSP Version", "", "", 0, "", true) { ModbusID = ParameterFunction.FWDsp.ModbusId };
        FindPort().ReadParameters(cop, info);
        FindPort().ReadParameters(dsp, info);

        TORLERIOTreeNode node = Inverter();
        Assert.True(node.Inverter.ValidFirmware(cop.Value, dsp.Value));
        Read(node);
        Assert.Equal("Drive 4.0 kW", node.Inverter.GetParameter(ParameterFunction.HWConfig).ToString());
        Assert.Equal(1, node.Inverter.GetParameter(ParameterFunction.InverterId).Value);
    }

    [Fact]
    public void IdentifyOverAnIdRangeWhereNoDriveAnswersFails()
    {
        Globals.IdentifyWithP2P = false;
        Globals.IdentifyStart = Globals.IdentifyStop = 7;
        BasicInverterInfo info = Globals.Default;
        info.ComPort = DriveFixture.Port;
        ReadParameterArgs found = Work("backgroundParameterReader_DoWork", new ReadParameterArgs(info, null));

        Assert.False(found.Success);
        Assert.Equal("No inverter responded to identify!", found.ErrorText);
    }

    [Fact]
    public void GetParametersReadsEveryParameterOfTheDrive()
    {
        TORLERIOTreeNode node = Inverter();
        // Zeroing every value first means the assertions see only values that the read brought in.
        foreach (ParameterNode p in node.Inverter.GetAllParameters<ParameterNode>()) p.Value = 0;
        ReadParameterArgs read = Read(node);

        Assert.True(read.Success, read.ErrorText);
        // Udc is a live reading, so only a range is checked; PosLim checks that a negative value
        // wider than 16 bits arrives with its sign.
        Assert.InRange(Param(node, "Udc").RealValue, 530, 550);
        Assert.Equal(430, Param(node, "FW Cop").Value);
        Assert.Equal(-150000, Param(node, "PosLim").Value);
        // Hidden parameters are not required to read without error.
        Assert.All(node.Inverter.GetAllParameters<ParameterNode>().Where(p => !p.Hidden), p => Assert.False(p.Error, p.Name));
    }

    [Fact]
    public void SendParametersWritesChangedValuesAndSkipsOutOfRangeOnes()
    {
        TORLERIOTreeNode node = Inverter();
        ParameterGroup motor = node.Inverter.GetNodeByName<ParameterGroup>("Motor");
        Param(node, "Mot In").RealValue = 4.5;
        // 900 is out of range for Mot Un, so the writer skips it and still reports success; a
        // fresh read shows that 4.5 took and 900 did not.
        Param(node, "Mot Un").RealValue = 900;
        ReadParameterArgs sent = Work("backgroundParameterWriter_DoWork", new ReadParameterArgs(node.Inverter, motor));

        Assert.True(sent.Success, sent.ErrorText);
        TORLERIOTreeNode back = Inverter();
        Read(back, back.Inverter.GetNodeByName<ParameterGroup>("Motor"));
        Assert.Equal(4.5, Param(back, "Mot In").RealValue);
        Assert.NotEqual(900, Param(back, "Mot Un").RealValue);
    }

    [Fact]
    public void FactoryResetPutsTheDefaultsBack()
    {
        TORLERIOTreeNode node = Inverter();
        Param(node, "Mot nn").RealValue = 2900;
        // A changed value is written first so the reset has something to undo; 1450 is the value
        // the test expects back.
        Work("backgroundParameterWriter_DoWork", new ReadParameterArgs(node.Inverter, Param(node, "Mot nn")));
        ReadParameterArgs reset = Work("backgroundResetInverter_DoWork", new ReadParameterArgs(node.Inverter, node.Inverter.GetParameter(ParameterFunction.Reset)));

        Assert.True(reset.Success, reset.ErrorText);
        Read(node, Param(node, "Mot nn"));
        Assert.Equal(1450, Param(node, "Mot nn").RealValue);
    }

    [Fact]
    public void DriveCommandsStartAndStopTheDrive()
    {
        TORLERIOTreeNode node = Inverter();
        Param(node, "Dig Setp").RealValue = 30;
        // After Dig Setp is set to 30, Commands[0] must leave Status at Acc, and StopCommands[0]
        // must leave it at Ret or Ext Stby.
        SendCommandArgs start = Work("backgroundCommandSender_DoWork", new SendCommandArgs(node.Inverter, node.Inverter.Commands[0], node));
        Assert.True(start.Success, start.ErrorText);
        Assert.Equal("Acc", node.Inverter.GetParameter(ParameterFunction.Status).ToString());

        SendCommandArgs stop = Work("backgroundCommandSender_DoWork", new SendCommandArgs(node.Inverter, node.Inverter.StopCommands[0], node));
        Assert.True(stop.Success, stop.ErrorText);
        Assert.Contains(node.Inverter.GetParameter(ParameterFunction.Status).ToString(), new[] { "Ret", "Ext Stby" });
    }

    [Fact]
    public void AutoRefreshReadsTheStatusAndKeepsTheInverterId()
    {
        TORLERIOTreeNode node = Inverter();
        ParameterNode status = node.GetParameter(ParameterFunction.StatusNoAck);
        // 99 is only a marker value, which the read must overwrite with one of the named states.
        status.Value = 99;
        ReadParameterArgs read = Read(node, status);

        Assert.True(read.Success, read.ErrorText);
        // The read must not change the inverter's own id.
        Assert.Equal(1, node.Inverter.InverterID);
        Assert.Contains(status.ToString(), new[] { "Stop", "Ext Stby", "Acc", "Run", "Ret" });
    }

    [Fact]
    public void TuneCommandTunesTheMotorUntilStopped()
    {
        TORLERIOTreeNode node = Inverter();
        SendCommandArgs tune = Work("backgroundCommandSender_DoWork", new SendCommandArgs(node.Inverter, node.Inverter.TuneCommands[0], node));
        Assert.True(tune.Success, tune.ErrorText);
        // The TUNE flag of CurrentOption is set after the tune command and cleared by the stop
        // command.
        Assert.True(node.Inverter.GetParameter(ParameterFunction.Status).CurrentOption().TUNE);

        Work("backgroundCommandSender_DoWork", new SendCommandArgs(node.Inverter, node.Inverter.StopCommands[0], node));
        Assert.False(node.Inverter.GetParameter(ParameterFunction.Status).CurrentOption().TUNE);
    }

    [Fact]
    public void EraseErrorLogCommandEmptiesTheLog()
    {
        TORLERIOTreeNode node = Inverter();
        // Command 2048 is built here directly rather than taken from the inverter's lists; the
        // first error log entry must read 0 afterwards.
        SendCommandArgs sent = Work("backgroundCommandSender_DoWork", new SendCommandArgs(node.Inverter, new Command(2048), node));

        Assert.True(sent.Success, sent.ErrorText);
        Assert.Equal(0, Param(node, "E-logg-001").Value);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(1)]
    public void ExtAndLocalModeSetTheDrivesMode(int mode)
    {
        TORLERIOTreeNode node = Inverter();
        // The mode number is sent as a command through the ext-mode worker, then read straight
        // from E0029 with the port object to see that the drive took it.
        SendCommandArgs sent = Work("backgroundExtMode_DoWork", new SendCommandArgs(node.Inverter, new Command(mode), node));

        Assert.True(sent.Success, sent.ErrorText);
        var modeNode = new ParameterNode("E0029", "", "", "", 0, "", true);
        FindPort().ReadParameters(new System.Collections.Generic.List<ParameterNode> { modeNode }, node.Inverter);
        Assert.Equal(mode, modeNode.Value);
    }

    [Theory]
    [InlineData(Protocol.MODBUS_RTU)]
    [InlineData(Protocol.MODBUS_ASCII)]
    public void ParametersReadOverModbusMatchTheSerialOnes(Protocol protocol)
    {
        TORLERIOTreeNode modbus = Inverter(protocol);
        ReadParameterArgs read = Read(modbus, modbus.Inverter.GetNodeByName<ParameterGroup>("Motor"));

        Assert.True(read.Success, read.ErrorText);
        TORLERIOTreeNode serial = Inverter();
        Read(serial, serial.Inverter.GetNodeByName<ParameterGroup>("Motor"));
        // The Motor group read over Modbus must give the same real values, one by one, as the
        // group read over the serial protocol.
        Assert.Equal(serial.Inverter.GetNodeByName<ParameterGroup>("Motor").Childs.Select(p => p.RealValue),
            modbus.Inverter.GetNodeByName<ParameterGroup>("Motor").Childs.Select(p => p.RealValue));
    }

    [Fact]
    public void ReadWithAnIdWhereNoDriveAnswersFails()
    {
        // No drive answers at id 9, so the read fails and the parameter is marked with Error.
        TORLERIOTreeNode node = Inverter(Protocol.TORLERIO_SERIAL, 9);
        ReadParameterArgs read = Read(node, Param(node, "Mot Un"));

        Assert.False(read.Success);
        Assert.True(Param(node, "Mot Un").Error);
    }

    /// <summary>Writes raw bytes to the drive and returns what it answers within 300 ms.</summary>
    static byte[] Exchange(IInverterInfo info, byte[] frame)
    {
        IWelreLor port = FindPort();
        // ConnectForReading comes before OpenCOMPort, and the port is closed in finally even when
        // the write throws.
        port.ConnectForReading(info);
        port.OpenCOMPort();
        try
        {
            port.Write(frame, 0, frame.Length);
            // The reply is not awaited by length: whatever has arrived after 300 ms is returned.
            System.Threading.Thread.Sleep(300);
            var reply = new System.Collections.Generic.List<byte>();
            port.ReadBuffer(reply);
            return reply.ToArray();
        }
        finally { port.Close(); }
    }

    [Theory]
    [InlineData(230, false, 0x06)]
    [InlineData(-1, false, 0x06)]
    [InlineData(230, true, 0x15)]
    public void SiWriteFrameCarriesTheBccOfIdToEtx(short value, bool corrupt, byte answer)
    {
        TORLERIOTreeNode node = Inverter();
        // Mode SIO and sub-mode PROG are set first; the replies to these frames are not checked.
        Exchange(node.Inverter, SIProtocol.SetMode(SIProtocol.MODE.SIO, 1).Concat(SIProtocol.SetSMode(SIProtocol.SMODE.PROG, 1)).ToArray());
        byte[] frame = SIProtocol.Select("E0060", value, 1);
        byte bcc = 0;
        for (int i = 3; i < 14; i++) bcc ^= frame[i];
        Assert.Equal(bcc, frame[14]);
        // Flipping the lowest bit spoils the check byte, and the drive then answers 0x15 (ASCII
        // NAK) instead of 0x06 (ACK).
        if (corrupt) frame[14] ^= 0x01;

        Assert.Equal(new byte[] { 0x21, answer }, Exchange(node.Inverter, frame));
    }

    [Fact]
    public void WriteOfAnIdTheDriveDoesNotKnowIsRefusedByItsNak()
    {
        TORLERIOTreeNode node = Inverter();
        ParameterNode unknown = Param(node, "Mot Un");
        // The drive does not know this id, so SetParameter must throw on the drive's refusal.
        unknown.ID = "E0FFF";
        Assert.Throws<UnexpectedResponseException>(() => FindPort().SetParameter(unknown, node.Inverter, false));
    }

    [Fact]
    public void ACommandOnAPortAnotherThreadHoldsTimesOutAndLeavesThePortToIt()
    {
        TORLERIOTreeNode node = Inverter();
        var held = new System.Threading.ManualResetEvent(false);
        var release = new System.Threading.ManualResetEvent(false);
        // The holder thread opens the port and keeps it until released; waiting on held makes sure
        // it has opened before the command is sent.
        var holder = new System.Threading.Thread(() =>
        {
            FindPort().ConnectForReading(node.Inverter);
            FindPort().OpenCOMPort();
            held.Set();
            release.WaitOne();
            FindPort().Close();
        });
        holder.Start();
        held.WaitOne();
        try
        {
            Exception e = Record.Exception(() => FindPort().SendCommand(node.Inverter.StopCommands[0], node.Inverter));
            // The command gives up with this message, and the assertion expects the port to stay
            // open for the holder.
            Assert.Equal("Timeout waiting for " + DriveFixture.Port + " to become ready..", e?.Message);
            Assert.True(FindPort().SerialPort.IsOpen);
        }
        finally
        {
            // The release happens in finally so the holder closes the port and its thread ends
            // even when an assertion fails.
            release.Set();
            holder.Join();
        }
    }

    [Fact]
    public void ThePortsLogReadsWhileAJobWritesIt()
    {
        TORLERIOTreeNode node = Inverter();
        bool done = false;
        Exception error = null;
        var reader = new System.Threading.Thread(() =>
        {
            // The reader reads LogText in a loop until the job ends or a read throws; the first
            // exception is kept and must be null.
            while (!done && error == null)
                error = Record.Exception(() => FindPort().LogText);
        });
        reader.Start();
        Read(node);
        done = true;
        reader.Join();
        Assert.Null(error);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void ReadThatGetsNoReplyTimesOutAfterEveryRetry(int retries)
    {
        // Retries is changed for this test only and put back to the fixture's 1 in finally.
        Globals.Retries = retries;
        TORLERIOTreeNode node = Inverter();
        var unknown = new System.Collections.Generic.List<ParameterNode> { new ParameterNode("E0FFF", "", "", "", 0, "", true) };
        var watch = Stopwatch.StartNew();
        try
        {
            Assert.Throws<TimeoutException>(() => FindPort().ReadParameters(unknown, node.Inverter));
        }
        finally { Globals.Retries = 1; }
        // With the fixture's one-second timeout, each try costs about a second: 0 retries gives 1
        // to 1.9 s, and 1 retry gives 2 to 2.9 s.
        Assert.InRange(watch.Elapsed.TotalSeconds, retries + 1, retries + 1.9);
    }

    [Fact]
    public void ReadWhoseFirstReplyBreaksOffTakesTheRetrysWholeReply()
    {
        // A pty pair of its own: the test answers the first enquiry with the reply's first five
        // bytes only, the retry's with the whole reply.
        string dir = Path.Combine(Path.GetTempPath(), "partial-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // socat links two ptys: master is the test's port, and drive is the side the test answers
        // on.
        Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + dir + "/master pty,raw,echo=0,link=" + dir + "/drive") { UseShellExecute = false });
        try
        {
            // Waits up to 50 × 100 ms for socat to create both links.
            for (int i = 0; i < 50 && !(File.Exists(dir + "/master") && File.Exists(dir + "/drive")); i++) System.Threading.Thread.Sleep(100);
            byte[] reply = SIProtocol.ExpectedReply("E0060", 0x1234, 1);
            using (var port = new System.IO.Ports.SerialPort(dir + "/master") { ReadTimeout = 2000 })
            using (var drivePort = new System.IO.Ports.SerialPort(dir + "/drive") { ReadTimeout = 2000 })
            {
                port.Open();
                drivePort.Open();
                var answer = System.Threading.Tasks.Task.Run(() =>
                {
                    // Each enquiry is read to its full eight bytes, then answered with 5 bytes the
                    // first time and with the whole reply the second time.
                    foreach (int length in new[] { 5, reply.Length })
                    {
                        // Read may return fewer bytes than asked for, so it loops until eight have
                        // come in.
                        for (int got = 0; got < 8; ) got += drivePort.Read(new byte[8], 0, 8 - got);
                        drivePort.Write(reply, 0, length);
                    }
                });
                TORLERIOSerialMaster master = TORLERIOSerialMaster.Create(port);
                // 300 ms lets the first, cut-off reply time out, and one retry gets the whole
                // reply.
                master.ReadTimeout = 300;
                master.Retries = 1;
                var p = new ParameterNode("E0060", "DigIn cfg") { Min = 0, Max = 65535 };
                master.ReadParameter(p, 1);

                // The answer task must have sent both replies, and the value must come from the
                // second.
                Assert.True(answer.Wait(2000));
                Assert.Equal(0x1234, p.Value);
            }
        }
        finally
        {
            // socat is killed and awaited before its folder is deleted.
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    [Theory]
    [InlineData("PosLim", -150000, Protocol.TORLERIO_SERIAL, Protocol.MODBUS_RTU)]
    [InlineData("PosLim", 123456789, Protocol.MODBUS_RTU, Protocol.TORLERIO_SERIAL)]
    [InlineData("Dig Setp", -12.5, Protocol.MODBUS_ASCII, Protocol.TORLERIO_SERIAL)]
    [InlineData("Mot fn", 60, Protocol.MODBUS_RTU, Protocol.MODBUS_ASCII)]
    public void ValueWrittenInOneProtocolReadsBackInAnother(string name, double value, Protocol write, Protocol read)
    {
        TORLERIOTreeNode writer = Inverter(write);
        ParameterNode p = Param(writer, name);
        // The value is scaled by the writing protocol and read back scaled by the reading one;
        // 123456789 on PosLim checks that a large value passes between them unchanged.
        p.SetRealValue(write, value);
        FindPort().SetParameter(p, writer.Inverter, false);

        TORLERIOTreeNode reader = Inverter(read);
        ParameterNode q = Param(reader, name);
        FindPort().ReadParameters(q, reader.Inverter);
        Assert.Equal(value, q.GetRealValue(read), 6);
    }

    [Theory]
    [InlineData(SIProtocol.MODE.SIO, SIProtocol.SMODE.CTRL, null)]
    [InlineData(SIProtocol.MODE.STOP, SIProtocol.SMODE.IDLE, null)]
    [InlineData(SIProtocol.MODE.WAIT, SIProtocol.SMODE.PROG, null)]
    [InlineData(SIProtocol.MODE.INHIBIT, SIProtocol.SMODE.IDLE, "Inverter not available for serial interface control (INHIBIT mode).")]
    public void WriteFirstBringsTheDriveIntoSioAndProgMode(SIProtocol.MODE mode, SIProtocol.SMODE smode, string refused)
    {
        TORLERIOTreeNode node = Inverter();
        ParameterNode p = Param(node, "AccTime");
        FindPort().ReadParameters(p, node.Inverter);
        double before = p.RealValue;
        // The raw frames put the drive into the given mode and sub-mode before the write.
        Exchange(node.Inverter, SIProtocol.SetMode(mode, 1).Concat(SIProtocol.SetSMode(smode, 1)).ToArray());
        // Adding the mode's number to 10 gives each case its own value.
        p.RealValue = 10 + (int)mode;
        Exception e = Record.Exception(() => FindPort().SetParameter(p, node.Inverter, false));

        Assert.Equal(refused, e?.Message);
        FindPort().ReadParameters(p, node.Inverter);
        // A refused write leaves the value read before, and any other mode lets the write through.
        Assert.Equal(refused == null ? 10 + (int)mode : before, p.RealValue);
    }

    void Click(string handler, object sender = null)
    {
        // The signature is given so that the handler taking (object, EventArgs) is the one found.
        typeof(DorriLio.DorriLio).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(object), typeof(EventArgs) }, null)
            .Invoke(drive.Form, new object[] { sender, EventArgs.Empty });
    }

    [Fact]
    public void CopyToAndUpdateFromUseThePickedPortNotTheInvertersOwn()
    {
        // The inverter's own port has no drive; the menu item picked names the stand-in's port.
        TORLERIOTreeNode node = Inverter();
        node.Inverter.ComPort = "/dev/ttyUSB7";
        var picked = new ToolStripMenuItem(DriveFixture.Port);
        TreeView tree = Gui.Field<TreeView>(drive.Form, "treeView");
        tree.Nodes.Add(node);
        tree.SelectedNode = (TreeNode)Param(node, "Mot In").TreeNode;

        Param(node, "Mot In").RealValue = 4.7;
        // The picked menu item is passed as sender; the written value is checked by reading back
        // up to 40 times, 250 ms apart.
        Click("sendParameters", picked);
        TORLERIOTreeNode back = Inverter();
        for (int i = 0; i < 40 && Param(back, "Mot In").RealValue != 4.7; i++)
        {
            System.Threading.Thread.Sleep(250);
            Read(back, Param(back, "Mot In"));
        }
        Assert.Equal(4.7, Param(back, "Mot In").RealValue);

        Param(node, "Mot In").RealValue = 0;
        Click("getParameters", picked);
        for (int i = 0; i < 40 && Param(node, "Mot In").RealValue != 4.7; i++) System.Threading.Thread.Sleep(250);
        Assert.Equal(4.7, Param(node, "Mot In").RealValue);
        // The inverter keeps its own port after both jobs.
        Assert.Equal("/dev/ttyUSB7", node.Inverter.ComPort);
        // The node is taken out of the shared form's tree for later tests.
        tree.Nodes.Remove(node);
    }

    [Fact]
    public void MonitorStartsPausesResumesAndStopsPlottingLiveValues()
    {
        var monitor = new TORLERIOMonitor("Monitor", Inverter().Inverter);
        monitor.monitorSettings.ComPort = DriveFixture.Port;
        int udc = monitor.monitorSettings.Parameters.FindIndex(p => p.Name == "Udc");
        // Udc is enabled both in the monitor settings and on its plot channel.
        monitor.monitorSettings.Parameters[udc].MonitorEnabled = monitor.Plot.Channels[udc].Enabled = true;
        Gui.Field<TreeNode>(drive.Form, "Monitors").Nodes.Add(monitor);
        Gui.Field<TreeView>(drive.Form, "treeView").SelectedNode = monitor;

        Click("toolStripButtonStartStop_Click");
        System.Threading.Thread.Sleep(500);
        monitor.UpdateGraph();
        Assert.InRange(monitor.Plot.Channels[udc].CurrentValue, 530f, 550f);
        // The start/stop button toggles: a running monitor pauses, and a paused one starts again.
        Click("toolStripButtonStartStop_Click");
        Assert.Equal(MonitorStatus.PAUSED, monitor.Status);
        Click("toolStripButtonStartStop_Click");
        Assert.Equal(MonitorStatus.STARTED, monitor.Status);

        Click("toolStripButtonStop_Click");
        // Stopping must free the port; the test waits up to 5 s for that.
        for (int i = 0; i < 50 && FindPort().IsBusy; i++) System.Threading.Thread.Sleep(100);
        Assert.False(FindPort().IsBusy);
        Gui.Field<TreeNode>(drive.Form, "Monitors").Nodes.Remove(monitor);
    }

    [Theory]
    [InlineData("E0075", 1, "E0075=01AE")]
    [InlineData("E0FFF", 1, "Got: 21 15")]
    [InlineData("E0075", 9, "No answer within 1 s")]
    public void CustomSerialCommandLogsTheDrivesAnswer(string command, int id, string logged)
    {
        var log = new System.Text.StringBuilder();
        var worker = new BackgroundWorker { WorkerReportsProgress = true };
        // The handler is invoked directly, and the log collects the text it reports through
        // progress.
        worker.ProgressChanged += (o, e) => log.Append(e.UserState);
        // At id 9 no drive answers, giving the no-answer line; E0FFF is refused, and the answer
        // bytes are logged.
        var args = new CustomCommandArgs { Action = command, InverterInfo = Inverter(Protocol.TORLERIO_SERIAL, id).Inverter };
        using (var form = new CustomCommand())
            form.GetType().GetMethod("backgroundWorker_DoWork", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { worker, new DoWorkEventArgs(args) });

        Assert.Contains(logged, log.ToString());
    }

    [Theory]
    [InlineData("ReadHoldingRegisters", 0x103, 1, null, "got 05AA", true)]
    [InlineData("ReadInputRegisters", 0x103, 1, null, "got 05AA", true)]
    [InlineData("WriteSingleRegister", 0x130, 1, new ushort[] { 0x00F0 }, "writing data: 0x00F0", true)]
    [InlineData("WriteMultipleRegisters", 0x130, 2, new ushort[] { 0x00FF, 0x0005 }, "writing data: 0x 00FF 0005", true)]
    [InlineData("ReadWriteMultipleRegisters", 0x130, 1, new ushort[] { 0x0005 }, "data: 0x 0005  got 0005", true)]
    [InlineData("WriteSingleCoil", 3, 1, null, "writing data: True", true)]
    [InlineData("WriteMultipleCoils", 0, 3, null, "writing BIT data: 1", true)]
    [InlineData("ReadCoils", 3, 2, null, " got ", true)]
    [InlineData("ReadDiscreteInputs", 3, 2, null, " got ", true)]
    [InlineData("ReportSlaveID", 0, 0, null, "01 00 44 72 69 76 65", true)]
    [InlineData("ReadDeviceIdentification", 0, 1, null, "Drive stand-in", true)]
    [InlineData("ReadHoldingRegisters", 0x050, 1, null, "Error!", false)]
    public void CustomModbusCommandRunsEachFunction(string action, int start, int length, ushort[] data, string logged, bool success)
    {
        var args = new CustomCommandArgs
        {
            Action = action, ReadAdress = (ushort)start, WriteAdress = 0x130, Length = (ushort)length,
            Data = data, Bits = new[] { true, false, true }, InverterInfo = Inverter(Protocol.MODBUS_RTU).Inverter
        };
        using (var form = new CustomCommandModbus())
        {
            form.GetType().GetMethod("backgroundWorker_DoWork", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { new BackgroundWorker(), new DoWorkEventArgs(args) });
            string log = Gui.Field<TextBox>(form, "textBoxLog").Text;
            // The log is passed as the message so a failing case shows it.
            Assert.True(log.Contains(logged), log);
        }
        // Success is read from the same args object the handler was given.
        Assert.Equal(success, args.Success);
    }

    [Fact]
    public void CustomModbusCommandSendsTheHighestAddressesItsBoxesAllow()
    {
        using (var form = new CustomCommandModbus())
        {
            form.Show();
            form.Inverter = Inverter(Protocol.MODBUS_RTU).Inverter;
            Gui.Field<ComboBox>(form, "comboBoxType").Text = "ReadWriteMultipleRegisters";
            Gui.Field<HexDataTextBox>(form, "hexDataTextBox").Data = new ushort[] { 0x0005 };
            foreach (string box in new[] { "numericUpDownStartAdr", "numericUpDownWriteAdr" })
                Gui.Field<NumericUpDown>(form, box).Value = Gui.Field<NumericUpDown>(form, box).Maximum;
            var send = Gui.Field<Button>(form, "buttonSend");
            Gui.Hold();
            send.PerformClick();
            Assert.True(Gui.Pump(() => send.Enabled));
            string log = Gui.Field<TextBox>(form, "textBoxLog").Text;
            Assert.Contains("ReadWriteMultipleRegisters adress: 0xFFFF", log);
            Assert.Contains("writing to adress: 0xFFFF", log);
        }
    }

    [Fact]
    public void RunTestProgramSendsTheCommandAndShowsTheStatus()
    {
        TORLERIOTreeNode node = Inverter();
        var e = new DoWorkEventArgs(node.Inverter.Commands[0]);
        using (var dialog = new RunTestProgramDialog(node.Inverter))
            dialog.GetType().GetMethod("backgroundWorker_DoWork", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(dialog, new object[] { null, e });

        Assert.Matches("^Digital setpoint sent. Status: (Acc|Run)$", (string)e.Result);
    }

    [Fact]
    public void VoltageCalibrationShowsTheMeasuredValuesUntilStopped()
    {
        TORLERIOTreeNode node = Inverter();
        using (var dialog = new VoltageCalibration(node.Inverter))
        {
            dialog.Show();
            var run = Gui.Field<Button>(dialog, "btnRun");
            Gui.Hold();
            run.PerformClick();
            // Pumps until the status label reads Calibrating and Vgain has passed 900; the second
            // click stops the job, and the button then reads Run again.
            Assert.True(Gui.Pump(() => Gui.Field<Label>(dialog, "labelStatus").Text == "Calibrating" && Param(node, "Vgain").Value > 900));
            run.PerformClick();
            Assert.True(Gui.Pump(() => run.Text == "Run"));
        }
        ParameterNode status = node.Inverter.GetParameter(ParameterFunction.Status);
        // After the dialog is disposed, a fresh read of the drive's status must no longer give
        // Calibrating.
        Read(node, status);
        Assert.NotEqual("Calibrating", status.ToString().Trim());
    }

    static IWelreLor FindPort()
    {
        return DorriLio.DorriLio.FindPort(DriveFixture.Port);
    }
}
