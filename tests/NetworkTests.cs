using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TaldeLix;
using Xunit;

// The main form keeps its tree branches in static fields: these tests run alone, after the others.
[CollectionDefinition("Network devices", DisableParallelization = true)]
public class NetworkDevicesCollection
{
}

/// <summary>
/// The main form's Autodetect, serverThread and NFOConnection against the network adapter
/// stand-in (stubs/network/adapter.py) on 127.0.0.1.
/// </summary>
[Collection("Network devices")]
public class NetworkTests
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void AutodetectShowsEachAdapterByName()
    {
        using (var adapters = Stub.Adapters(47211, "--adapter \"Pump A\" 02:00:00:00:00:0A --adapter \"Fan B\" 02:00:00:00:00:0B"))
        using (var form = Autodetect(47211, 47311))
        {
            // A node may read Unknown before its name comes in, so the wait also requires that no
            // node still shows it.
            Assert.True(Gui.Pump(() => Names().Count == 2 && !Names().Contains("Unknown")));
            Assert.Equal(new[] { "Fan B", "Pump A" }, Names().OrderBy(n => n));
        }
    }

    [Fact]
    public void AnAdapterThatSendsNoApplValidIsNotAdded()
    {
        using (var adapters = Stub.Adapters(47212, "--adapter \"Pump A\" 02:00:00:00:00:0A --adapter \"Broken C\" 02:00:00:00:00:0C --silent \"Broken C\""))
        using (var form = Autodetect(47212, 47312))
        {
            adapters.WaitFor("Broken C: connected");
            // Broken C connects but must never appear; the 6 s wait gives the tree time to settle
            // with only Pump A.
            Assert.True(Gui.Pump(() => Names().SequenceEqual(new[] { "Pump A" }), 6));
        }
    }

    [Fact]
    public void RenamingANetworkDeviceSendsItsNewName()
    {
        using (var adapters = Stub.Adapters(47213, "--adapter \"Pump A\" 02:00:00:00:00:0A"))
        using (var form = Autodetect(47213, 47313))
        {
            Assert.True(Gui.Pump(() => Names().SequenceEqual(new[] { "Pump A" })));
            TreeNode node = DorriLio.DorriLio.treeNodeNetwork.Nodes[0];
            // The private label-edit handler is invoked directly with a null sender; the child
            // confirms the rename by printing the new alias.
            typeof(DorriLio.DorriLio).GetMethod("treeView_AfterLabelEdit", Private)
                .Invoke(form, new object[] { null, new NodeLabelEditEventArgs(node, "Tank 2") });
            adapters.WaitFor("Tank 2: alias set");
        }
    }

    [Fact]
    public void AStoppedAdapterLeavesAtTheNextRefresh()
    {
        using (var adapters = Stub.Adapters(47214, "--adapter \"Pump A\" 02:00:00:00:00:0A --adapter \"Fan B\" 02:00:00:00:00:0B"))
        using (var form = Autodetect(47214, 47314))
        {
            Assert.True(Gui.Pump(() => Names().Count == 2 && !Names().Contains("Unknown")));
            adapters.Stop("Fan B");
            // The refresh timer runs every 2 s.
            Assert.True(Gui.Pump(() => Names().SequenceEqual(new[] { "Pump A" }), 4));
        }
    }

    [Fact]
    public void AnAdapterIsFoundByNameWithoutSerialPortsAndTakesPartOfABuffer()
    {
        using (var adapters = Stub.Adapters(47216, "--adapter \"Pump A\" 02:00:00:00:00:0A"))
        using (var form = Autodetect(47216, 47316))
        {
            Assert.True(Gui.Pump(() => Names().SequenceEqual(new[] { "Pump A" })));
            // With the serial ports cleared, FindPort can only match the name among the network
            // nodes, and it must return that node's own connection object.
            DorriLio.DorriLio.ComPorts.Nodes.Clear();
            var connection = DorriLio.DorriLio.FindPort("Pump A");
            Assert.Same(DorriLio.DorriLio.treeNodeNetwork.Nodes.Cast<TORLERIOTreeNode>().Single().Node, connection);
            // The DSP flash writes its buffers one byte at a time.
            connection.Write(new byte[] { 0x0D, 0x11, 0x22 }, 1, 2);
            adapters.WaitFor("Pump A: serial out 1122");
        }
    }

    [Fact]
    public void ACustomCommandThroughAnAdapterReachesTheDrive()
    {
        string dir = Path.Combine(Path.GetTempPath(), "network-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // socat joins two pseudo-terminals linked in a fresh temp dir: the drive script opens one
        // end and the adapter opens the other.
        using (var socat = new Stub("socat", "pty,raw,echo=0,link=" + dir + "/adapter pty,raw,echo=0,link=" + dir + "/drive"))
        {
            // The links appear only once socat has made them, so the test waits up to 5 s before
            // starting the processes that open them.
            Assert.True(Gui.Pump(() => File.Exists(dir + "/drive") && File.Exists(dir + "/adapter"), 5));
            using (var drive = new Stub("python3", Stands.Root + "/stubs/drive/drive.py --port " + dir + "/drive --id 3 --template " + Stands.Root + "/DorriLio/default/Drive.xml"))
            using (var adapters = Stub.Adapters(47215, "--adapter \"Pump A\" 02:00:00:00:00:0A " + dir + "/adapter"))
            using (var form = Autodetect(47215, 47315))
            {
                Assert.True(Gui.Pump(() => Names().SequenceEqual(new[] { "Pump A" })));
                var custom = (Form)typeof(DorriLio.DorriLio).GetField("customCommandForm", Private).GetValue(form);
                custom.GetType().GetProperty("ComPort").SetValue(custom, "Pump A");
                Gui.Field<NumericUpDown>(custom, "numericUpDownInverterID").Value = 3;
                Gui.Field<TextBox>(custom, "textBoxCommand").Text = "E0029";
                custom.GetType().GetMethod("buttonSend_Click", Private).Invoke(custom, new object[] { null, EventArgs.Empty });
                TextBox log = Gui.Field<TextBox>(custom, "textBoxLog");
                // Waits for either outcome, so a failure ends the wait early and the Contains
                // below reports it.
                Assert.True(Gui.Pump(() => log.Text.Contains("Got:") || log.Text.Contains("failed")));
                // Drive 3 (address 0x23) answers ADR STX E0029=0001 ETX BCC.
                Assert.Contains("Got: 23 02 45 30 30 32 39 3D 30 30 30 31 03", log.Text);
            }
        }
        // Runs only after the using blocks have killed socat and the other children.
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Points the discover at 127.0.0.1 and clicks Autodetect on a new main form.
    /// </summary>
    static DorriLio.DorriLio Autodetect(int discoverPort, int serverPort)
    {
        // Settings is reached by reflection, and its Default instance is changed before the form
        // is built.
        Type settings = typeof(DorriLio.DorriLio).Assembly.GetType("DorriLio.Properties.Settings");
        object values = settings.GetProperty("Default").GetValue(null);
        settings.GetProperty("NetworkDiscoverAddress").SetValue(values, "127.0.0.1");
        settings.GetProperty("NetworkDiscoverPort").SetValue(values, discoverPort);
        settings.GetProperty("NetworkServerPort").SetValue(values, serverPort);
        var form = new DorriLio.DorriLio();
        // Building the form installs the WinForms synchronization context on this thread, so Hold
        // must come after it to replace that context before the click starts any worker.
        Gui.Hold();
        typeof(DorriLio.DorriLio).GetMethod("autodetectDevicesToolStripMenuItem_Click", Private)
            .Invoke(form, new object[] { null, EventArgs.Empty });
        return form;
    }

    static List<string> Names()
    {
        // Every network node must be a TORLERIOTreeNode, or the cast throws.
        return DorriLio.DorriLio.treeNodeNetwork.Nodes.Cast<TORLERIOTreeNode>().Select(n => n.Text).ToList();
    }

    /// <summary>
    /// A stand-in as a child process, with the lines it prints; killed on Dispose.
    /// </summary>
    class Stub : IDisposable
    {
        readonly Process process;
        readonly List<string> lines = new List<string>();

        public Stub(string program, string arguments)
        {
            process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            // Output arrives on another thread, hence the lock; a null line marks the end of the
            // stream and is skipped.
            process.OutputDataReceived += (s, e) => { lock (lines) if (e.Data != null) lines.Add(e.Data); };
            process.BeginOutputReadLine();
        }

        public static Stub Adapters(int discoverPort, string adapters)
        {
            var stub = new Stub("python3", Stands.Root + "/stubs/network/adapter.py --discover-port " + discoverPort + " " + adapters);
            // Returns only once the child prints that it is waiting, so the form's discover isn't
            // sent before then.
            stub.WaitFor("waiting for discover");
            return stub;
        }

        public void WaitFor(string text)
        {
            // Pumps the GUI while waiting, up to Pump's default of 15 s, then fails naming the
            // missing text.
            Assert.True(Gui.Pump(() => { lock (lines) return lines.Any(l => l.StartsWith(text)); }), "adapter never printed " + text);
        }

        /// <summary>
        /// Stops one adapter by the pid it printed at start.
        /// </summary>
        public void Stop(string name)
        {
            string line;
            lock (lines) line = lines.First(l => l.StartsWith(name + ": pid "));
            // Skips the name and ': pid ' (6 chars): for 'Fan B: pid 1234' that is Substring(11),
            // giving 1234. First throws if no such line was printed.
            Process.GetProcessById(int.Parse(line.Substring(name.Length + 6))).Kill();
        }

        public void Dispose()
        {
            // An adapter ends by itself once the process that started it is gone.
            process.Kill();
            // Waits at most 5 s for the kill to take effect.
            process.WaitForExit(5000);
        }
    }
}
