/*
 * Each test builds a form as the main program does, reaches its private controls through
 * Gui.Field, and drives it by clicking buttons or by invoking private handlers through Call. Jobs
 * that run on a BackgroundWorker are started after Gui.Hold and awaited with PumpUntil, which
 * keeps messages flowing until the form shows the job is done, mostly by a button being enabled
 * again. Ports are given the name NoPort so the serial jobs end in their port error. The flash
 * wizards are fed Intel HEX files that Hex and Record write into the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DorriLio;
using TaldeLix;
using ZenvoRia;
using Xunit;

// The screens opened from the main form: custom commands, keypad simulator, voltage calibration,
// run test program, monitor and the flash wizards, each built and driven as the program does.
public class ScreenTests
{
    /// <summary>
    /// A port name the tests expect not to exist, so jobs end in their port error.
    /// </summary>
    const string NoPort = "/dev/ttyNOBODY";

    static void Call(object o, string name, params object[] args)
    {
        // Walks up the base types because GetMethod on a derived type does not return private
        // methods declared in its base classes; the first match found is invoked.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            if (m != null) { m.Invoke(o, args); return; }
        }
        // Reached only when no type in the chain declares the method.
        throw new MissingMethodException(o.GetType().Name, name);
    }

    // Pumps messages until the condition holds, so BackgroundWorker completions reach the form.
    static void PumpUntil(Func<bool> done)
    {
        Assert.True(Gui.Pump(done, 20));
    }

    static TORLERIOSinus Template()
    {
        // As FindDefaultSettings loads it, from the template shipped beside the program.
        var template = ObjectXMLSerializer<TORLERIOSinus>.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", "Drive.xml"));
        // FromSource wraps the loaded inverter in a tree node with no context menu; the inverter
        // is taken back from that node.
        return TreeBuilder.FromSource(null, template).Node as TORLERIOSinus;
    }

    // An Intel HEX file of count bytes (value = address * 7), with little-endian words put at the
    // given addresses; marker, when given, starts a second part of eight records.
    static string Hex(int count, string marker = null, params int[] addressValue)
    {
        // Byte i holds i * 7 cut to eight bits, so byte 40 holds 280 - 256 = 24.
        byte[] data = Enumerable.Range(0, count).Select(i => (byte)(i * 7)).ToArray();
        // addressValue holds address/value pairs, and each value is split into its low and high
        // byte. For example, 5150 = 0x141E at 0x9A0 puts 0x1E at 0x9A0 and 0x14 at 0x9A1.
        for (int i = 0; i < addressValue.Length; i += 2)
        {
            data[addressValue[i]] = (byte)addressValue[i + 1];
            data[addressValue[i] + 1] = (byte)(addressValue[i + 1] >> 8);
        }
        // One 16-byte record is written per full block; bytes past the last multiple of 16 are
        // left out.
        var lines = Enumerable.Range(0, count / 16).Select(i => Record(i * 16, data.Skip(i * 16).Take(16).ToArray())).ToList();
        if (marker != null)
        {
            lines.Add(marker);
            // The second part repeats the first 16 bytes at addresses 0x00 to 0x70.
            lines.AddRange(Enumerable.Range(0, 8).Select(i => Record(i * 16, data.Take(16).ToArray())));
        }
        // The Intel HEX end-of-file record.
        lines.Add(":00000001FF");
        // A new GUID per file keeps files from separate calls apart.
        string path = Path.Combine(Path.GetTempPath(), "screens-" + Guid.NewGuid().ToString("N") + ".hex");
        File.WriteAllLines(path, lines);
        return path;
    }

    static string Record(int address, byte[] data)
    {
        // Record bytes are the length, the address high and low byte, record type 0 (data), then
        // the data; only the low 16 bits of the address are kept.
        byte[] b = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, 0 }.Concat(data).ToArray();
        // The checksum is the two's complement of the byte sum, so all bytes including it add to 0
        // modulo 256. A record at 0 holding one byte 0x07 sums to 8, giving F8.
        return ":" + string.Concat(b.Select(x => x.ToString("X2"))) + ((byte)-b.Sum(x => x)).ToString("X2");
    }

    [Fact]
    public void CustomSerialCommandReportsAPortThatIsNotThere()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            var form = Gui.Field<CustomCommand>(main, "customCommandForm");
            form.Show();
            form.ComPort = NoPort;
            Gui.Field<TextBox>(form, "textBoxCommand").Text = "E0075";
            var send = Gui.Field<Button>(form, "buttonSend");
            Gui.Hold();
            send.PerformClick();
            // The send button being enabled again is taken as the end of the job.
            PumpUntil(() => send.Enabled);
            Assert.Contains("Command failed! Invalid COM port", Gui.Field<TextBox>(form, "textBoxLog").Text);
        }
    }

    [Fact]
    public void CustomModbusCommandReportsAPortThatIsNotThere()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            var form = Gui.Field<CustomCommandModbus>(main, "customCommandModbusForm");
            form.Show();
            form.ComPort = NoPort;
            // The function is chosen by its name in the combo box's text.
            Gui.Field<ComboBox>(form, "comboBoxType").Text = "ReadHoldingRegisters";
            var send = Gui.Field<Button>(form, "buttonSend");
            Gui.Hold();
            send.PerformClick();
            PumpUntil(() => send.Enabled);
            Assert.Contains("Command failed!", Gui.Field<TextBox>(form, "textBoxLog").Text);
        }
    }

    [Fact]
    public void CustomModbusCommandTakesADefaultInverterIdAbove95()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            int id = WelreLor.Globals.InverterID;
            // The global ID is raised above 95 only while the menu handler runs, and restored in
            // finally so other tests see the old value.
            WelreLor.Globals.InverterID = 100;
            try
            {
                Call(main, "customCommandModbusToolStripMenuItem_Click", null, EventArgs.Empty);
            }
            finally { WelreLor.Globals.InverterID = id; }
            var form = Gui.Field<CustomCommandModbus>(main, "customCommandModbusForm");
            // The form's ID box takes the global value, so its range must reach 100.
            Assert.Equal(100, Gui.Field<NumericUpDown>(form, "numericUpDownInverterID").Value);
        }
    }

    // The keypad form reads its font and tips from Application.StartupPath, which under the test
    // host is the host's own folder; so the simulator gets a form whose constructor has not run,
    // and the font and tips are read from the files the build ships beside the program.
    static KeyboardSimulator Simulator()
    {
        // GetUninitializedObject builds a Keyboardv2 without running any constructor or field
        // initializer; it serves as the simulator's owner, typed as Keyboard.
        var owner = (Keyboard)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(global::DorriLio.Dialogs.Keyboardv2));
        var sim = new KeyboardSimulator(Template(), owner) { Simulation = true };
        sim.Initiate();
        return sim;
    }

    static string Shipped(string name)
    {
        return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", name);
    }

    [Fact]
    public void KeyboardSimulatorStartsOfflineWithTheShippedFontAndTips()
    {
        using (var fonts = new System.Drawing.Text.PrivateFontCollection())
        {
            // The shipped font file must load as exactly one font family.
            fonts.AddFontFile(Shipped("lcd2.TTF"));
            Assert.Single(fonts.Families);
        }
        TipHolder tips = ObjectXMLSerializer<TipHolder>.Load(Shipped("tips.cfg"));
        KeyboardSimulator sim = Simulator();
        // A new simulator shows only the power light, displays Stop and is in local mode.
        Assert.Equal(Lights.POWER, sim.StatusLights);
        Assert.Equal("Stop", sim.GetDisplayText());
        Assert.Equal(Modes.LOCAL_MODE, sim.CurrentMode);
        // For the simulator's pressed keys and mode, the tips file must offer exactly one tip.
        Assert.Equal("Local control", tips.GetCurrentTips(sim.PressedKeys, sim.CurrentMode, "", "").Single().Title);
    }

    // Offline, the key handlers set the status option themselves (Acc on a local start, Run once
    // running, Ext Stby on SHIFT+STOP); the display text and the mode follow it, and so do the tips.
    [Theory]
    [InlineData("Acc", "Acc", Modes.LOCAL_MODE, "Local control")]
    [InlineData("Run", "Final fr", Modes.LOCAL_MODE, "Local control")]
    [InlineData("Ext Stby", "Ext Stby", Modes.EXT_MODE, "External control")]
    public void KeyboardSimulatorOfflineDisplayFollowsTheStatus(string option, string display, Modes mode, string tip)
    {
        KeyboardSimulator sim = Simulator();
        sim.GetDisplayText();
        // The option is set by name on the status; the next display read and CurrentMode follow
        // it, with Run shown as Final fr.
        sim.InverterStatus.SetOption(option);
        Assert.Equal(display, sim.GetDisplayText());
        Assert.Equal(mode, sim.CurrentMode);
        TipHolder tips = ObjectXMLSerializer<TipHolder>.Load(Shipped("tips.cfg"));
        // The tip is looked up with no key pressed, so only the mode chooses it.
        Assert.Equal(tip, tips.GetCurrentTips(TORLERIOKeys.NONE, sim.CurrentMode, "", "").Single().Title);
    }

    [Fact]
    public void KeyboardSimulatorProgKeyOpensTheGroupsAndFwdStepsOn()
    {
        KeyboardSimulator sim = Simulator();
        sim.GetDisplayText();
        sim.PressedKeys = TORLERIOKeys.PROG;
        // Keys act on release. PROG adds PROG_MODE to LOCAL_MODE and selects Motor, and FWD then
        // selects Control.
        sim.ProcessKeysOnUp();
        Assert.Equal(Modes.LOCAL_MODE | Modes.PROG_MODE, sim.CurrentMode);
        Assert.Equal("Motor", sim.SelectedParam.Name);
        sim.PressedKeys = TORLERIOKeys.FWD;
        sim.ProcessKeysOnUp();
        Assert.Equal("Control", sim.SelectedParam.Name);
        TipHolder tips = ObjectXMLSerializer<TipHolder>.Load(Shipped("tips.cfg"));
        Assert.Equal("Programming", tips.GetCurrentTips(TORLERIOKeys.NONE, sim.CurrentMode, "", "").Single().Title);
    }

    [Fact]
    public void VoltageCalibrationFindsEveryParameterItBindsInTheTemplate()
    {
        TORLERIOSinus inverter = Template();
        using (var dialog = new VoltageCalibration(inverter))
        {
            // Each function must resolve in the template; a null from GetParameter fails the test.
            foreach (var f in new[] { ZalroRio.ParameterFunction.Gain, ZalroRio.ParameterFunction.Offset, ZalroRio.ParameterFunction.Voff,
                ZalroRio.ParameterFunction.Woff, ZalroRio.ParameterFunction.Vgain, ZalroRio.ParameterFunction.Wgain, ZalroRio.ParameterFunction.Status })
                Assert.NotNull(inverter.GetParameter(f));
            Assert.StartsWith("Voltage", dialog.Text);
        }
    }

    [Fact]
    public void RunTestProgramListsTheCommandsAndReportsAPortThatIsNotThere()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            TORLERIOSinus inverter = Template();
            // The port is set to NoPort before the dialog is built from the inverter.
            inverter.Inverterinfo.ComPort = NoPort;
            using (var dialog = new RunTestProgramDialog(inverter))
            {
                dialog.Show(main);
                var commands = Gui.Field<ComboBox>(dialog, "comboBoxCommands");
                // The combo box has one entry per inverter command.
                Assert.Equal(inverter.Commands.Count, commands.Items.Count);
                var run = Gui.Field<Button>(dialog, "buttonRun");
                Gui.Hold();
                run.PerformClick();
                PumpUntil(() => run.Enabled);
                // The worker's port error must reach the status label.
                Assert.Equal("COM port not found! Please check inverter settings.", Gui.Field<Label>(dialog, "labelStatus").Text);
            }
        }
    }

    [Fact]
    public void NewMonitorOffersTheReadOnlyParametersZoomsAndFits()
    {
        string path = Path.Combine(Path.GetTempPath(), "Monitor station.inv");
        // The template is copied to an .inv file so the main form opens it as an inverter named
        // Monitor station.
        ObjectXMLSerializer<TORLERIOSinus>.Save(ObjectXMLSerializer<TORLERIOSinus>.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", "Drive.xml")), path);
        using (var main = new global::DorriLio.DorriLio(path))
        {
            // The opened inverter is selected in the tree before the new-monitor handler runs.
            Gui.Field<TreeView>(main, "treeView").SelectedNode = Gui.Field<TreeNode>(main, "Inverters").Nodes[0];
            Call(main, "toolStripButtonNewMonitor_Click", null, EventArgs.Empty);
            var monitor = Gui.Field<TreeNode>(main, "Monitors").Nodes.Cast<TORLERIOMonitor>().Single();
            Assert.Contains("Udc", monitor.monitorSettings.Parameters.Select(p => p.Name));
            // Each monitored parameter has one plot channel.
            Assert.Equal(monitor.monitorSettings.Parameters.Count, monitor.Plot.Channels.Count);
            var box = new GroupBox();
            monitor.BuildGUIChannels(box);
            // BuildGUIChannels adds check boxes labelled with parameter names; checking Udc
            // enables one channel.
            box.Controls.OfType<CheckBox>().Single(c => c.Text == "Udc").Checked = true;
            Assert.Equal(1, monitor.EnabledChannels);
            monitor.ZoomIn();
            // After one ZoomIn the plot spans 30 seconds.
            Assert.Equal(TimeSpan.FromSeconds(30), monitor.Plot.XRange);
            monitor.ToggleCompress();
            Assert.True(monitor.Plot.CompressedMode);
        }
    }

    [Fact]
    public void SmartFlashWizardNeedsAFileForEachChosenProcessorAndCancels()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            var wizard = new SmartFlashWizard(main, null);
            wizard.Show();
            var pages = Gui.Field<TaldeLix.Wizard.Wizard>(wizard, "wizard");
            Gui.Field<RadioButton>(wizard, "radioButtonCoProcessor").Checked = true;
            // With the coprocessor alone chosen, its file is enough and the DSP file may be empty;
            // choosing both then also needs a DSP file.
            Gui.Field<FileSelect>(wizard, "fileSelectCoProcessor").FileName = Hex(128);
            Gui.Field<FileSelect>(wizard, "fileSelectDSP").FileName = "";
            Assert.True(pages.NextEnabled);
            Gui.Field<RadioButton>(wizard, "radioButtonBoth").Checked = true;
            Assert.False(pages.NextEnabled);
            Gui.Field<Button>(pages, "buttonCancel").PerformClick();
            // Cancel hides the wizard.
            Assert.False(wizard.Visible);
        }
    }

    [Fact]
    public void OptimalFlashWizardShowsTheFileVersionAndNeedsAFileForTheCoprocessor()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            var wizard = new global::DorriLio.Dialogs.OptimalFlashWizard(main, WelreLor.Globals.Default);
            wizard.Show();
            var pages = Gui.Field<TaldeLix.Wizard.Wizard>(wizard, "wizard");
            var file = Gui.Field<FileSelect>(wizard, "fileSelectCopMain");
            // A 0xA00-byte file with 5150 in the word at 0x9A0 and 3 at 0x9A4; the wizard shows
            // these as the main and minor firmware versions.
            file.FileName = Hex(0xA00, null, 0x9A0, 5150, 0x9A4, 3);
            Assert.Equal("5150", Gui.Field<TextBox>(wizard, "textBoxCopMainFwVersion").Text);
            Assert.Equal("3", Gui.Field<TextBox>(wizard, "textBoxCopMainFwMinorVersion").Text);
            Assert.True(pages.NextEnabled);
            // A path with no file behind it disables Next, and choosing the DSP alone enables it
            // again.
            file.FileName = file.FileName + ".missing";
            Assert.False(pages.NextEnabled);
            Gui.Field<RadioButton>(wizard, "radioButtonDSP").Checked = true;
            Assert.True(pages.NextEnabled);
            Gui.Field<Button>(pages, "buttonCancel").PerformClick();
            Assert.False(wizard.Visible);
        }
    }

    [Fact]
    public void OptimalG3FlashWizardSplitsTheFileAndShowsItsVersions()
    {
        using (var main = new global::DorriLio.DorriLio())
        {
            var wizard = new global::DorriLio.Dialogs.OptimalG3FlashWizard(main, WelreLor.Globals.Default);
            wizard.Show();
            var pages = Gui.Field<TaldeLix.Wizard.Wizard>(wizard, "wizard");
            // With the marker line, the coprocessor part gives 5150 and the DSP field reads 65535
            // for this file.
            Gui.Field<FileSelect>(wizard, "fileSelectCopMain").FileName = Hex(0xA00, ":020000040804EE", 0x9A0, 5150, 0x9A4, 3);
            Assert.Equal("5150", Gui.Field<TextBox>(wizard, "textBoxCopMainFwVersion").Text);
            Assert.Equal("65535", Gui.Field<TextBox>(wizard, "textBoxDspFwVersion").Text);
            Assert.True(pages.NextEnabled);
            // A file without the marker line has no parts to split and leaves nothing to flash.
            Gui.Field<FileSelect>(wizard, "fileSelectCopMain").FileName = Hex(0xA00, null, 0x9A0, 5150, 0x9A4, 3);
            Assert.Equal("", Gui.Field<TextBox>(wizard, "textBoxCopMainFwVersion").Text);
            Assert.False(pages.NextEnabled);
            Gui.Field<Button>(pages, "buttonCancel").PerformClick();
            Assert.False(wizard.Visible);
        }
    }
}
