/*
 * Tests that drive the program's WinForms controls directly: the serial settings panel, the
 * parameter text and numeric boxes, the hex data box, the tree built from a saved and reloaded
 * parameter file, wizard page navigation and the monitor's plot channels. Each test builds a fresh
 * small inverter with Inverter() and changes only its own copy. Private event handlers and methods
 * are reached by reflection, with a null sender and EventArgs.Empty standing in for the click the
 * control would normally receive.
 */
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using DorteVik;
using TaldeLix;
using TaldeLix.Wizard;
using ZalroRio;
using ZenvoRia;
using Xunit;

public class ControlTests
{
    static TORLERIOSinus Inverter()
    {
        // Serial settings of 9600 baud, 7 data bits, even parity, one stop bit; the COM panel test
        // first expects to read these back unchanged.
        var inverter = new TORLERIOSinus { Name = "Drive", Fw = 430, Protocol = Protocol.TORLERIO_SERIAL, ComPort = "/dev/ttyUSB0", ComBaudRate = 9600, ComDataBits = 7, ComParity = Parity.Even, ComStopBits = StopBits.One };
        inverter.SelectableVersion.Add(new Version { Fw = 430, Protocols = Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU });
        var group = new ParameterGroup { Name = "Actual" };
        // Speed and Current take true as the last argument and Ramp takes false; the monitor test
        // expects exactly the two true ones to become plot channels.
        group.Childs.Add(new ParameterNode("E0100", "Speed", "", "", 1, "Hz", true));
        group.Childs.Add(new ParameterNode("E0101", "Current", "", "", 2, "A", true));
        group.Childs.Add(new ParameterNode("E0200", "Ramp", "", "", 1, "s", false) { Min = 0, Max = 1000 });
        inverter.Groups.Add(group);
        return inverter;
    }

    /// <summary>
    /// GetMethod gives null for a missing or renamed handler, so Invoke then fails with a
    /// NullReferenceException rather than an assertion message.
    /// </summary>
    static void Call(object target, string method)
    {
        target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { null, System.EventArgs.Empty });
    }

    [Fact]
    public void ComPanelShowsAppliesAndComparesAnInvertersSettings()
    {
        var inverter = Inverter();
        var panel = new COMPanel();
        panel.UpdateSettings(inverter, new[] { "/dev/ttyUSB0", "/dev/ttyUSB1" }, inverter.SelectableVersion[0]);
        // Right after UpdateSettings the panel has to match the inverter it was filled from; a
        // difference here would mean some field is loaded or compared differently.
        Assert.False(panel.SettingsDiffer(inverter));
        Assert.Equal(Parity.Even, panel.ComParity);

        panel.ComBaudRate = 19200;
        panel.Protocol = Protocol.MODBUS_RTU;
        Assert.True(panel.SettingsDiffer(inverter));
        // ApplySettings copies the panel's values into the inverter, so SettingsDiffer reports
        // false again afterwards.
        panel.ApplySettings(inverter);
        Assert.Equal(19200, inverter.ComBaudRate);
        Assert.Equal(Protocol.MODBUS_RTU, inverter.Protocol);
        Assert.False(panel.SettingsDiffer(inverter));
    }

    [Fact]
    public void ParameterTextBoxCommitsAValueAndRefusesText()
    {
        var inverter = Inverter();
        // The returned tree is discarded; the call is made for what it does to the inverter's
        // parameters, such as the Parent and RootNode links checked in
        // TreeOfAParameterFileHasItsParentLinksSet.
        TreeBuilder.FromSource(new ContextMenuStrip(), inverter);
        ParameterNode ramp = inverter.Groups[0].Childs[2];
        var box = new ParameterTextBox(ramp, new PictureBox());

        box.Text = "12.5";
        box.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, null);
        // The stored value is expected in tenths: the text 12.5 becomes 125.
        Assert.Equal(125, ramp.Value);
        Assert.True(ramp.Modified);

        box.Text = "fast";
        box.GetType().GetMethod("Commit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, null);
        // Text that is not a number leaves the last committed value of 125 in place.
        Assert.Equal(125, ramp.Value);
    }

    [Fact]
    public void ParameterNumericUpDownBindsAParameterAboveItsValueUnmodified()
    {
        var inverter = Inverter();
        TreeBuilder.FromSource(new ContextMenuStrip(), inverter);
        ParameterNode ramp = inverter.Groups[0].Childs[2];
        ramp.Min = 100;
        ramp.Value = 500;

        var box = new ParameterNumericUpDown { Target = ramp };

        // The box is expected to show the value in the same tenths: a stored 500 appears as 50.
        // Binding alone must not mark the parameter as modified.
        Assert.Equal(50m, box.Value);
        Assert.False(ramp.Modified);
    }

    [Fact]
    public void HexDataTextBoxKeepsItsWordsAcrossTheBitView()
    {
        var box = new HexDataTextBox { ShowBits = true };
        box.Data = new ushort[] { 0x1234 };
        // A word written while the bit view is on is expected to read back unchanged.
        Assert.Equal(new ushort[] { 0x1234 }, box.Data);

        box.ShowBits = true;
        box.Text = "";
        box.ShowBits = false;
        // Clearing the text and leaving the bit view must leave no words at all, rather than a
        // zero word.
        Assert.Empty(box.Data);
    }

    [Fact]
    public void TreeOfAParameterFileHasItsParentLinksSet()
    {
        // GetTempFileName creates an empty file, which Save then overwrites.
        string path = Path.GetTempFileName();
        ObjectXMLSerializer<TORLERIOSinus>.Save(Inverter(), path);
        TORLERIOSinus loaded = ObjectXMLSerializer<TORLERIOSinus>.Load(path);

        TORLERIOTreeNode root = TreeBuilder.FromSource(new ContextMenuStrip(), loaded);

        Assert.Same(loaded, root.Node);
        // The group's tree node is expected to hold one child for each of the group's three
        // parameters.
        Assert.Equal(3, root.Nodes[0].Nodes.Count);
        ParameterNode speed = loaded.Groups[0].Childs[0];
        Assert.Same(loaded.Groups[0], speed.Parent);
        Assert.Same(loaded, speed.RootNode);
    }

    [Fact]
    public void WizardGoesNextBackIsRedirectedAndFinishes()
    {
        var form = new Form();
        var wizard = new Wizard();
        var pages = new[] { new WizardPage(), new WizardPage(), new WizardPage { IsFinishPage = true } };
        wizard.Pages.AddRange(pages);
        // The wizard sits inside a form because finishing is checked on the form's DialogResult.
        form.Controls.Add(wizard);
        int shown = 0;
        pages[2].ShowFromNext += (s, e) => shown++;

        Assert.Same(pages[0], wizard.Page);
        Call(wizard, "buttonNext_Click");
        Assert.Same(pages[1], wizard.Page);
        Call(wizard, "buttonBack_Click");
        Assert.Same(pages[0], wizard.Page);

        // Redirects Next on the first page straight to the finish page, skipping the second one.
        pages[0].CloseFromNext += (s, e) => e.Page = pages[2];
        Call(wizard, "buttonNext_Click");
        Assert.Same(pages[2], wizard.Page);
        // ShowFromNext on the finish page has fired once, for the redirected Next, and not for the
        // earlier Next and Back.
        Assert.Equal(1, shown);

        Call(wizard, "buttonNext_Click");
        // Next on a page with IsFinishPage set is expected to close the wizard's form with
        // DialogResult.OK.
        Assert.Equal(DialogResult.OK, form.DialogResult);
    }

    [Fact]
    public void MonitorFeedsItsPlotterChannelsFromTheReadOnlyParameters()
    {
        var inverter = Inverter();
        var monitor = new TORLERIOMonitor("Monitor", inverter);
        monitor.UpdateSettings(inverter);
        // Two channels, one for each read-only parameter in Inverter().
        Assert.Equal(2, monitor.Plot.Channels.Count);

        monitor.Plot.Channels[1].Enabled = true;
        monitor.monitorSettings.Parameters[1].Value = 250;
        monitor.UpdateGraph();

        // Channel 1 follows Current, whose value is expected in hundredths: 250 gives 2.5. Channel
        // 0 is still disabled and reads 0.
        Assert.Equal(2.5f, monitor.Plot.Channels[1].CurrentValue);
        Assert.Equal(0f, monitor.Plot.Channels[0].CurrentValue);
    }
}
