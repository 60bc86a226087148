/*
 * Starts the main form and checks what it fills in at construction. It must create one port-branch
 * node per system serial port and, when given a parameter file path, an inverter node loaded from
 * that file.
 */
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TaldeLix;
using ZenvoRia;
using Xunit;

public class ProgramTests
{
    [Fact]
    public void MainFormStartsWithEveryPortInItsPortBranch()
    {
        using (var form = new DorriLio.DorriLio())
        {
            string[] ports = SerialPort.GetPortNames();
            Assert.Equal(ports.Length, DorriLio.DorriLio.ComPorts.Nodes.Count);
            foreach (TORLERIOTreeNode node in DorriLio.DorriLio.ComPorts.Nodes)
                Assert.Contains(((WelreLor.TORLERIOComPort)node.Node).Name, ports);
        }
    }

    [Fact]
    public void MainFormStartedWithAParameterFileHoldsThatInverter()
    {
        var inverter = ObjectXMLSerializer<TORLERIOSinus>.Load(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "default", "Drive.xml"));
        // The third group's first parameter gets a value by which the saved file can be
        // recognised.
        ParameterNode first = inverter.Groups[2].Childs[0];
        first.Value = 400;
        string path = Path.Combine(Path.GetTempPath(), "Pump station.inv");
        ObjectXMLSerializer<TORLERIOSinus>.Save(inverter, path);

        using (var form = new DorriLio.DorriLio(path))
        {
            // Inverters is a private field, so it is read by reflection.
            var opened = (TreeNode)typeof(DorriLio.DorriLio).GetField("Inverters", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            TORLERIOTreeNode node = opened.Nodes.Cast<TORLERIOTreeNode>().Single();
            var loaded = (TORLERIOSinus)node.Node;
            // The loaded inverter takes the file name without its extension, and opening it does
            // not count as a change.
            Assert.Equal("Pump station", loaded.Name);
            Assert.Equal(400, loaded.Groups[2].Childs[0].Value);
            Assert.False(loaded.Modified);
        }
    }
}
