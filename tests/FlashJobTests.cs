/*
 * Tests that run the program's flash jobs over a pseudo terminal on /dev/ttyUSB8 against the drive
 * started by Stands.Drive, and then check the files the drive writes under
 * /tmp/drive-stub/side8-*. StartDrive restarts the drive for each test with environment options
 * that select its boot loaders or mode, and Dispose stops it again after each test, because xUnit
 * makes a new instance per test. The jobs run by calling worker DoWork handlers directly, either
 * the static WorkerThreads ones or private ones on a wizard through RunWorker. A few tests show a
 * wizard and use Gui.Hold and Gui.Pump around its own background worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using DorbeVex;
using IntelHex;
using WelreLor;
using Xunit;

/// <summary>
/// The flash jobs against the drive stand-in's boot loaders (stubs/drive/bootloader.py) on port 8,
/// /dev/ttyUSB8; the test run needs LD_PRELOAD=stubs/drive/build/ptyfix.so (README).
/// </summary>
[Collection("drive 8")]
public class FlashJobTests : IDisposable
{
    /// <summary>
    /// The output folder, which holds hex/ and default/Drive.xml.
    /// </summary>
    static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    const string Port = "/dev/ttyUSB8";
    /// <summary>
    /// Prefix of the files in which the drive leaves what it received: -dsp.txt, -dsp.bin,
    /// -cop.bin, -g3-cop.bin, -g3-gui.bin and the -sd folder.
    /// </summary>
    const string Side = "/tmp/drive-stub/side8";
    /// <summary>
    /// Folder shared through DFU_STUB by the drive and this process.
    /// </summary>
    const string Dfu = "/tmp/drive-stub/dfu8";

    static void StartDrive(params string[] env)
    {
        Stands.Drive("stop 8");
        for (int i = 0; i < 30 && File.Exists(Port); i++)
            System.Threading.Thread.Sleep(100);   // the old pair's socat removes its link when it ends
        // Old side8-* files are deleted so that one test's output cannot satisfy the next.
        // CreateDirectory also returns the folder when it already exists.
        foreach (string f in Directory.GetFiles(Directory.CreateDirectory("/tmp/drive-stub").FullName, "side8-*"))
            File.Delete(f);
        // Every start gets DFU_STUB in addition to the test's own options.
        Stands.Drive("start 8 1", env.Concat(new[] { "DFU_STUB=" + Dfu }).ToArray());
        for (int i = 0; i < 50 && !File.ReadAllText("/tmp/drive-stub/drive8.log").Contains("drive id"); i++)
            System.Threading.Thread.Sleep(100);   // it logs once its side of the pty is set raw
        // Set in this process too, so the program's DFU code looks in the same folder as the
        // drive.
        Environment.SetEnvironmentVariable("DFU_STUB", Dfu);
        // Any DFU folder left from an earlier test is removed; the tests that need one create it
        // again.
        if (Directory.Exists(Dfu))
            Directory.Delete(Dfu, true);
    }

    /// <summary>
    /// Calls the wizard's DoWork handler synchronously on the test thread with a fresh worker and
    /// collects the strings it reports as progress. A progress state that is not a string is logged
    /// as null.
    /// </summary>
    static List<string> RunWorker(object wizard, string method, FirmwareJobDescription job)
    {
        var worker = new BackgroundWorker { WorkerReportsProgress = true };
        var log = new List<string>();
        worker.ProgressChanged += (s, e) => log.Add(e.UserState as string);
        wizard.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, new object[] { worker, new DoWorkEventArgs(job) });
        return log;
    }

    public void Dispose()
    {
        Stands.Drive("stop 8");
    }

    static string Write(string name, IEnumerable<string> lines)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllLines(path, lines);
        return path;
    }

    /// <summary>An Intel HEX file of n bytes from seed.</summary>
    static string CopImage(string name, int n, int seed, params string[] head)
    {
        var r = new Random(seed);
        var lines = new List<string>(head);
        for (int a = 0; a < n; a += 16)
        {
            // Byte count 10 hex (16), a four-digit hex address, record type 00 for data, then 16
            // random bytes.
            string rec = ":10" + a.ToString("X4") + "00" + string.Concat(Enumerable.Range(0, 16).Select(i => r.Next(256).ToString("X2")));
            lines.Add(rec + IntelHEX.CalcCRC(rec + "00"));
        }
        // The Intel HEX end-of-file record.
        lines.Add(":00000001FF");
        return Write(name, lines);
    }

    /// <summary>Drive 1 on Port over Modbus RTU (19200 8E1) or the serial protocol (9600 7E1).</summary>
    static ZenvoRia.BasicInverterInfo Drive(DorteVik.Protocol protocol)
    {
        bool rtu = protocol == DorteVik.Protocol.MODBUS_RTU;
        return new ZenvoRia.BasicInverterInfo { ComPort = Port, Protocol = protocol, InverterID = 1, ComBaudRate = rtu ? 19200 : 9600,
            ComDataBits = rtu ? 8 : 7, ComParity = System.IO.Ports.Parity.Even, ComStopBits = System.IO.Ports.StopBits.One };
    }

    static string Image(string name, params byte[] data)
    {
        string path = Path.Combine(Path.GetTempPath(), name);
        File.WriteAllBytes(path, data);
        return path;
    }

    /// <summary>
    /// Each line of the -dsp.txt file is a hex address and a hex value separated by '='. An address
    /// that appears twice makes ToDictionary throw.
    /// </summary>
    static Dictionary<int, int> DspMemory()
    {
        return File.ReadAllLines(Side + "-dsp.txt").Select(l => l.Split('='))
            .ToDictionary(p => Convert.ToInt32(p[0], 16), p => Convert.ToInt32(p[1], 16));
    }

    [Fact]
    public void DspFlashLeavesTheImageInTheDrive()
    {
        // DRIVE_BOOT=1 makes the drive's DSP boot loader answer; compare
        // DspFlashFailsWhenNoBootLoaderAnswers, which starts without it.
        StartDrive("DRIVE_BOOT=1");
        // HexContainer is initialised from the output folder before any HexData file is read.
        HexContainer.Init(Bin);
        string file = Path.Combine(Bin, "hex", "dsp", "sample.hex");
        var args = new FlashDSPParameterArgs(new TORLERIOComPort(Port), HexData.FromFile(file));

        WorkerThreads.workThreadFlashDSP_DoWork(null, new DoWorkEventArgs(args));

        Assert.True(args.Success, args.COMPort.LogText);
        var expected = new Dictionary<int, int>();
        foreach (HexData block in HexData.FromFile(file))
            for (int i = 0; i < block.Size; i++)
                expected[block.Destination + i] = block.DataBuffer[4 + 2 * i] | block.DataBuffer[5 + 2 * i] << 8;
        // The drive's memory must hold exactly these words at these addresses, no more and no
        // fewer.
        Assert.Equal(expected.OrderBy(p => p.Key), DspMemory().OrderBy(p => p.Key));
    }

    [Fact]
    public void DspFlashFailsWhenNoBootLoaderAnswers()
    {
        StartDrive();
        HexContainer.Init(Bin);
        var args = new FlashDSPParameterArgs(new TORLERIOComPort(Port), HexData.FromFile(Path.Combine(Bin, "hex", "dsp", "sample.hex")));

        WorkerThreads.workThreadFlashDSP_DoWork(null, new DoWorkEventArgs(args));

        Assert.False(args.Success);
        // Started without DRIVE_BOOT, so the job is expected to give up with this error text.
        Assert.Contains("No response from DSP.", args.ErrorText);
    }

    [Theory]
    [InlineData(0, "at89")]
    [InlineData(1, "p89")]
    [InlineData(2, "at89")]
    public void CopFlashVerifiesAndVerifyFailsOnADifferingImage(int copType, string bootLoader)
    {
        StartDrive("DRIVE_BOOT=1", "DRIVE_COP=" + bootLoader);
        // The COP type index is global; each case pairs it with the boot loader the drive plays
        // (at89 or p89).
        Globals.CopTypeIndex = copType;
        // The seed is the COP type, so each case flashes a different image.
        IntelHEX image = IntelHEX.FromFile(CopImage("flash-cop-a.hex", 400, copType));
        var port = new TORLERIOComPort(Port);
        var flash = new FlashCopParameterArgs(port, image, true, true);

        WorkerThreads.workThreadFlashCop_DoWork(null, new DoWorkEventArgs(flash));

        Assert.True(flash.Success, port.LogText);
        // Only the image's length is compared, since the drive's copy may be longer.
        Assert.Equal(image.RawData, File.ReadAllBytes(Side + "-cop.bin").Take(image.RawData.Count));

        // A second image with another seed, run with the third argument false, which this test
        // expects to be a verify-only pass that finds the mismatch.
        var verify = new FlashCopParameterArgs(port, IntelHEX.FromFile(CopImage("flash-cop-b.hex", 400, copType + 10)), false, true);
        WorkerThreads.workThreadFlashCop_DoWork(null, new DoWorkEventArgs(verify));

        Assert.False(verify.Success);
        Assert.Equal("Verify error!", verify.ErrorCaption);
    }

    [Fact]
    public void G3CopMainJobSendsEveryByteWithLengthAndCrc()
    {
        // DRIVE_G3 selects the drive's mode: 5100 here and for the GUI job, 5000 for the Optimal
        // wizard tests.
        StartDrive("DRIVE_G3=5100");
        var info = Drive(DorteVik.Protocol.MODBUS_RTU);
        var job = new FirmwareJobDescription { ComPortName = Port, SourceFile1 = CopImage("flash-g3-cop.hex", 1001, 7), Type = JobType.FlashCopMain };
        List<string> log;

        using (var wizard = new DorriLio.Dialogs.OptimalG3FlashWizard(null, info))
            log = RunWorker(wizard, "BackgroundWorkerCopMain_DoWork", job);

        Assert.Contains("Firmware image recieved OK", log);
        // The job leaves COP_main.dfu in the temp folder; everything past its first 277 bytes must
        // equal what the drive received.
        byte[] sent = File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "COP_main.dfu")).Skip(277).ToArray();
        Assert.Equal(sent, File.ReadAllBytes(Side + "-g3-cop.bin"));
    }

    [Fact]
    public void G3WizardRefusesToCloseWhileItsGuiJobRuns()
    {
        StartDrive("DRIVE_G3=5100");
        var info = Drive(DorteVik.Protocol.MODBUS_RTU);
        string image = Image("flash-g3-gui.bin", 8, 5, 3, 2);

        using (var main = new DorriLio.DorriLio())
        using (var wizard = new DorriLio.Dialogs.OptimalG3FlashWizard(main, info))
        {
            wizard.Show();
            Gui.Hold();
            // The job goes into the wizard's private sorted job list under key 3, then
            // StartNextJob starts it as the wizard would.
            Gui.Field<SortedList<int, FirmwareJobDescription>>(wizard, "_jobList").Add(3, new FirmwareJobDescription { ComPortName = Port, SourceFile1 = image, Type = JobType.FlashCopGui });
            typeof(DorriLio.Dialogs.OptimalG3FlashWizard).GetMethod("StartNextJob", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, null);
            wizard.Close();
            // Close is expected to be refused while the job runs, so the wizard stays visible.
            Assert.True(wizard.Visible);
            // Waits, with 30 as Pump's limit, until the GUI worker is no longer busy; the drive's
            // copy is checked after the wizard is disposed.
            Assert.True(Gui.Pump(() => !Gui.Field<BackgroundWorker>(wizard, "backgroundWorkerCopGui").IsBusy, 30));
        }
        Assert.Equal(new byte[] { 8, 5, 3, 2 }, File.ReadAllBytes(Side + "-g3-gui.bin"));
    }

    [Fact]
    public void OptimalCopMainJobFlashesTheDfuDevice()
    {
        StartDrive("DRIVE_G3=5000");
        // 5000 bytes at 0x08000000, which CopImage rounds up to 5008, the length compared at the
        // end.
        string file = CopImage("flash-dfu.hex", 5000, 3, ":020000040800F2");
        var job = new FirmwareJobDescription { ComPortName = Port, SourceFile1 = file, Type = JobType.FlashCopMain };

        using (var wizard = new DorriLio.Dialogs.OptimalFlashWizard(null, null))
            Assert.Contains("Programming CoProcessor complete", RunWorker(wizard, "BackgroundWorkerCopMain_DoWork", job));

        Assert.Equal(IntelHEX.FromFile(file).RawData, File.ReadAllBytes(Path.Combine(Dfu, "flash.bin")).Take(5008));
        // The present marker in the DFU folder is expected to be gone once the job ends.
        Assert.False(File.Exists(Path.Combine(Dfu, "present")));
    }

    [Fact]
    public void OptimalWizardWithoutAnInverterFlashesADeviceAlreadyInDfuMode()
    {
        // No drive is started: the present marker alone makes a DFU device appear already
        // attached, and the wizard gets no inverter.
        Directory.CreateDirectory(Dfu);
        Environment.SetEnvironmentVariable("DFU_STUB", Dfu);
        File.WriteAllText(Path.Combine(Dfu, "present"), "");
        string file = CopImage("flash-dfu-present.hex", 5000, 4, ":020000040800F2");

        using (var main = new DorriLio.DorriLio())
        using (var wizard = new DorriLio.Dialogs.OptimalFlashWizard(main, null))
        {
            wizard.Show();
            var pages = Gui.Field<TaldeLix.Wizard.Wizard>(wizard, "wizard");
            Gui.Field<TaldeLix.FileSelect>(wizard, "fileSelectCopMain").FileName = file;
            Gui.Hold();
            Gui.Field<System.Windows.Forms.Button>(pages, "buttonNext").PerformClick();
            // The wizard's own worker runs the flash; the Next button becomes enabled again once
            // the job has finished.
            Assert.True(Gui.Pump(() => pages.NextEnabled, 30));
        }

        Assert.Equal(IntelHEX.FromFile(file).RawData, File.ReadAllBytes(Path.Combine(Dfu, "flash.bin")).Take(5008));
    }

    [Fact]
    public void OptimalDspJobFollowsTheDrivesProgressFrames()
    {
        StartDrive("DRIVE_G3=5000");
        Directory.CreateDirectory(Side + "-sd");
        // Five bytes put in the drive's -sd folder are expected to reach the drive's -dsp.bin as
        // they are.
        File.WriteAllBytes(Side + "-sd/dsp.bin", new byte[] { 1, 2, 3, 5, 8 });
        var job = new FirmwareJobDescription { ComPortName = Port, Type = JobType.FlasDsp };

        using (var wizard = new DorriLio.Dialogs.OptimalFlashWizard(null, null))
            Assert.Contains("\r\nProgramming DSP complete", RunWorker(wizard, "BackgroundWorker_DoWork", job));

        Assert.Equal(new byte[] { 1, 2, 3, 5, 8 }, File.ReadAllBytes(Side + "-dsp.bin"));
    }

    [Fact]
    public void SmartFlashWithNoNodeSelectedOpensTheOptimalWizardOnTheDefaultPort()
    {
        StartDrive("DRIVE_G3=5000");
        // The global port is kept and set back after the form, since the main form replaces it
        // with Port.
        string port = Globals.ComPort, opened = null;
        // Closes what the click opens modally, noting the wizard's port or the message box's title.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !(f is DorriLio.DorriLio)).ToList())
            {
                opened = form is DorriLio.Dialogs.OptimalFlashWizard ? Gui.Field<ZalroRio.IInverterInfo>(form, "_inverter").ComPort : form.Text;
                form.Close();
            }
        };

        using (var main = new DorriLio.DorriLio())
        {
            main.Show();
            Globals.ComPort = Port;   // the main form reads the settings into Globals
            timer.Start();
            // The click opens a modal form and blocks until the timer closes it; opened then holds
            // the wizard's port, or the title of a message box if one appeared instead.
            typeof(DorriLio.DorriLio).GetMethod("smartFlashToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, EventArgs.Empty });
            // Disposing the timer also stops it, so it cannot close forms in later tests.
            timer.Dispose();
        }
        Globals.ComPort = port;

        Assert.Equal(Port, opened);
    }

    [Fact]
    public void DfuDeviceMapComesFromItsStringDescriptor()
    {
        Directory.CreateDirectory(Dfu);
        Environment.SetEnvironmentVariable("DFU_STUB", Dfu);
        File.WriteAllText(Path.Combine(Dfu, "present"), "");
        var update = new FirmwareUpdate();
        List<TORLERIODfuse.MappingSector> sectors;
        ushort block;

        // Found through the present marker in the DFU folder, for the vendor and product ids
        // passed here.
        Assert.True(update.FindDevice(0x0483, 0xdf11));
        update.OpenDFU_Device(out sectors, out block);

        Assert.Equal(2048, block);
        Assert.Equal(65, sectors.Count);
        Assert.All(sectors.Take(64), m => Assert.Equal(2048u, m.DwSectorSize));
        // The map is expected to have 64 sectors of 2048 bytes starting at 0x08000000, so sector
        // 63 starts at 0x08000000 + 129024 = 0x0801F800, followed by one option byte sector of 16
        // bytes.
        Assert.Equal(0x08000000u + 63 * 2048, sectors[63].DwStartAddress);
        Assert.Equal(TORLERIODfuse.MappingSector.SectorType.STDFU_SECTOR_OPTION_BYTES, sectors[64].Type);
        Assert.Equal(16u, sectors[64].DwSectorSize);
    }

    [Theory]
    [InlineData(430, "SI write E00E5=FDFE -> ACK")]     // software reset through the Reset register
    [InlineData(427, "hardware reset (RTS/DTR)")]       // below 4.28: the coprocessor's reset lines
    public void SmartDetectionResetsTheDriveIntoTheCoprocessorBootLoader(int copFw, string logged)
    {
        string template = Path.Combine(Path.GetTempPath(), "Drive" + copFw + ".xml");
        // Copies the template with the COP version changed: for 427 the default becomes 4.27 and
        // the value 427. The replacement only matches the exact text, including the newline and
        // the indentation.
        File.WriteAllText(template, File.ReadAllText(Path.Combine(Bin, "default", "Drive.xml"))
            .Replace("<DefaultValue>4.3</DefaultValue>\n          <Value>430</Value>", "<DefaultValue>" + copFw / 100.0 + "</DefaultValue>\n          <Value>" + copFw + "</Value>"));
        // The drive answers from this edited template, so its COP version decides which reset the
        // program uses.
        StartDrive("DRIVE_TEMPLATE=" + template);
        Globals.CopTypeIndex = 2;
        var info = Drive(DorteVik.Protocol.TORLERIO_SERIAL);
        var args = new DorriLio.ReadParameterArgs(info, null);

        using (var wizard = new DorriLio.SmartFlashWizard((System.Windows.Forms.Form)null) { CurrentJob = ZenvoRia.SmartFlashJobs.ONLY_COP })
        {
            // The wizard's private port is set by reflection before the reset handler is called
            // directly.
            typeof(DorriLio.SmartFlashWizard).GetField("port", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wizard, new TORLERIOComPort(Port));
            typeof(DorriLio.SmartFlashWizard).GetMethod("workThreadSoftwareReset_DoWork", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(wizard, new object[] { new BackgroundWorker { WorkerReportsProgress = true }, new DoWorkEventArgs(args) });
        }

        Assert.True(args.Success);
        // The drive's log is expected to show the reset named in the InlineData.
        Assert.Contains(logged, File.ReadAllText("/tmp/drive-stub/drive8.log"));
    }

    [Fact]
    public void SmartDetectionThatFailsOnThePortShowsItsErrorAndLetsTheWizardClose()
    {
        var template = ZenvoRia.ObjectXMLSerializer<ZenvoRia.TORLERIOSinus>.Load(Path.Combine(Bin, "default", "Drive.xml"));
        Globals.CopTypeIndex = 2;

        using (var main = new DorriLio.DorriLio())
        using (var wizard = new DorriLio.SmartFlashWizard(main, null) { Source = TaldeLix.TreeBuilder.FromSource(null, template).Node as ZenvoRia.TORLERIOSinus })
        {
            wizard.Show();
            wizard.CurrentJob = ZenvoRia.SmartFlashJobs.ONLY_COP;
            // A port path that does not exist, so opening it fails with the system's error.
            typeof(DorriLio.SmartFlashWizard).GetField("port", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wizard, new TORLERIOComPort("/dev/ttyNOBODY"));
            var pages = Gui.Field<TaldeLix.Wizard.Wizard>(wizard, "wizard");
            Gui.Hold();
            pages.NextTo(Gui.Field<TaldeLix.Wizard.WizardPage>(wizard, "wizardPageDetectReset"));
            // Waits, with 30 as Pump's limit, until Cancel is enabled again, which lets the wizard
            // close.
            Assert.True(Gui.Pump(() => pages.CancelEnabled, 30));
            // The label is expected to show the system's error text for the missing port.
            Assert.Equal("No such file or directory", Gui.Field<System.Windows.Forms.Label>(wizard, "labelDetecting").Text);
        }
    }

    [Fact]
    public void DriveAnswersAnIdentifyAgainAfterASmartDspFlashBetweenHardwareResets()
    {
        StartDrive();
        HexContainer.Init(Bin);
        var port = new TORLERIOComPort(Port);
        var flash = new FlashDSPParameterArgs(port, HexData.FromFile(Path.Combine(Bin, "hex", "dsp", "sample.hex")));
        var info = new ZenvoRia.BasicInverterInfo { ComPort = Port, Protocol = DorteVik.Protocol.TORLERIO_SERIAL, InverterID = 0,
            ComBaudRate = 9600, ComDataBits = 7, ComParity = System.IO.Ports.Parity.Even, ComStopBits = System.IO.Ports.StopBits.One };
        // A COP version parameter read through the Modbus id of ParameterFunction.FWCop.
        var cop = new ZenvoRia.ParameterNode("E0075", "Cop Version", "", "", 0, "", true) { ModbusID = ZalroRio.ParameterFunction.FWCop.ModbusId };

        port.HardwareReset();                     // the Smart flash wizard's manual DSP reset page,
        WorkerThreads.workThreadFlashDSP_DoWork(null, new DoWorkEventArgs(flash));   // its DSP page
        port.HardwareReset();                     // and its reset after a good DSP flash
        port.ReadParameters(cop, info);           // identify's directed read

        Assert.True(flash.Success, port.LogText);
        // The drive is expected to report 430, the COP version in the shipped template.
        Assert.Equal(430, cop.Value);
    }
}
