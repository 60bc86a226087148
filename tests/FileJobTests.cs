/*
 * Tests that run the main DorriLio form's own private handlers by reflection, in the way its
 * menus, drag and drop and tree selection call them. Each test saves parameter files into a new
 * temporary folder from default/Drive.xml in the output folder, opens them in a form and checks
 * the resulting tree nodes, parameter values, saved files, print output, stored settings, About
 * dialog or opened links. The tests share the static Globals and the application settings, so the
 * collection definition keeps them from running in parallel, and tests that change these values
 * put them back afterwards.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TaldeLix;
using WelreLor;
using ZenvoRia;
using Xunit;

/// <summary>
/// The jobs on parameter files, print, options, about and help, run through the main form's own
/// handlers as its menus call them.
/// </summary>
[CollectionDefinition("File jobs", DisableParallelization = true)]
public class FileJobsCollection
{
}

/// <summary>
/// Alone, as they change the settings and Globals that every main form reads at its start.
/// </summary>
[Collection("File jobs")]
public class FileJobTests
{
    /// <summary>
    /// Covers public and private, instance and static members, so a handler is found whichever of
    /// these it is declared as.
    /// </summary>
    const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;


    /// <summary>
    /// The lookup is by name only; a method with several overloads would make GetMethod throw
    /// AmbiguousMatchException.
    /// </summary>
    static void Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Any).Invoke(o, args);

    /// <summary>
    /// Menu handlers are called with a null sender and EventArgs.Empty.
    /// </summary>
    static void Click(object o, string handler) => Call(o, handler, null, EventArgs.Empty);

    /// <summary>
    /// The form's Inverters node holds one child node for each open parameter file, which the tests
    /// index as Files(form).Nodes[0] and so on.
    /// </summary>
    static TreeNode Files(DorriLio.DorriLio form) => Gui.Field<TreeNode>(form, "Inverters");

    /// <summary>A copy of the shipped template saved as a parameter file.</summary>
    static string SaveTemplate(string path)
    {
        // The folder from TempDir does not exist yet, so it is created before Save. The path is
        // returned so it can go straight into the form's constructor.
        var inverter = ObjectXMLSerializer<TORLERIOSinus>.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", "Drive.xml"));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        ObjectXMLSerializer<TORLERIOSinus>.Save(inverter, path);
        return path;
    }

    /// <summary>
    /// A new unique folder name on each call; it is not created here.
    /// </summary>
    static string TempDir() => Path.Combine(Path.GetTempPath(), "filejobs-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Depth-first search in tree order that stops at the first node with this text. A matching
    /// node that is not a TORLERIOTreeNode yields null, and then its children are not searched.
    /// Null when nothing matches.
    /// </summary>
    static TORLERIOTreeNode Find(TreeNodeCollection nodes, string text) =>
        nodes.Cast<TreeNode>().Select(n => n.Text == text ? n as TORLERIOTreeNode : Find(n.Nodes, text)).FirstOrDefault(n => n != null);

    /// <summary>
    /// The AfterSelect handler is also called directly, with null sender and arguments, so the
    /// form's selection logic runs after the selected node has been set.
    /// </summary>
    static void Select(DorriLio.DorriLio form, TreeNode node)
    {
        Gui.Field<TreeView>(form, "treeView").SelectedNode = node;
        Call(form, "treeView_AfterSelect", null, null);
    }

    [Fact]
    public void DroppedFilesAndFoldersOpenTheirParameterFilesOnly()
    {
        string dir = TempDir();
        string first = SaveTemplate(Path.Combine(dir, "Line 1.inv"));
        SaveTemplate(Path.Combine(dir, "more", "Line 2.inv"));
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "not a parameter file");
        // One parameter file, one folder holding another parameter file, and one text file that is
        // expected to be ignored.
        var drop = new DataObject(DataFormats.FileDrop, new[] { first, Path.Combine(dir, "more"), Path.Combine(dir, "notes.txt") });

        using (var form = new DorriLio.DorriLio())
        {
            var enter = new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            Call(form, "Form1_DragEnter", form, enter);
            // Entering with a file list is expected to offer Copy.
            Assert.Equal(DragDropEffects.Copy, enter.Effect);

            Call(form, "Form1_DragDrop", form, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy));
            // Files are expected to be named without folder or extension. The names are sorted
            // because the order of the folder walk is not fixed.
            Assert.Equal(new[] { "Line 1", "Line 2" }, Files(form).Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t));
        }
    }

    [Fact]
    public void EditorsWriteTextListAndClockIntoTheSelectedParameter()
    {
        // The flag is global, so its value is kept here and restored in finally, whatever the test
        // does.
        bool hidden = Globals.ShowHiddenParameters;
        Globals.ShowHiddenParameters = true;
        try
        {
            using (var form = new DorriLio.DorriLio(SaveTemplate(Path.Combine(TempDir(), "Edit.inv"))))
            {
                form.Show();
                // Set again after Show, because every main form reads its settings into Globals
                // when it starts, which can overwrite the value set above.
                Globals.ShowHiddenParameters = true;
                var file = (TORLERIOTreeNode)Files(form).Nodes[0];
                Select(form, Find(file.Nodes, "Drive name"));
                var ascii = Gui.Field<ParameterAsciiBox>(form, "textBoxParameterAscii");
                ascii.Text = "PUMP-B1";
                // Looked up on ParameterTextBox because GetMethod on a derived type does not
                // return a private method declared in its base class.
                typeof(ParameterTextBox).GetMethod("Commit", Any).Invoke(ascii, null);
                // The first two characters are expected packed high byte first: 'P' is 80 and 'U'
                // is 85, so 80 * 256 + 85 = 20565.
                Assert.Equal('P' * 256 + 'U', ((ParameterNode)Find(file.Nodes, "Drive name").Node).Value);

                Select(form, Find(file.Nodes, "Mode"));
                // Choosing a combo entry is expected to write the index into the parameter at
                // once, with no commit step.
                Gui.Field<ParameterCombo>(form, "comboBoxParameterValue").SelectedIndex = 2;
                Assert.Equal(2, ((ParameterNode)Find(file.Nodes, "Mode").Node).Value);

                // The button keeps the focus while the page it sits on is rebuilt.
                TORLERIOTreeNode clock = Find(file.Nodes, "ProdDate");
                Select(form, clock);
                var button = Gui.Field<Button>(form, "btnSetCurrentDateTime");
                button.Focus();
                // Unix seconds taken before the click; together with the time after it they bound
                // the clock value the button writes.
                long before = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                Click(form, "btnSetCurrentDateTime_Click");
                Assert.InRange(((ParameterNode)clock.Node).RealValue, before, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                // After the page is rebuilt, only the Parameter tab is expected to remain.
                Assert.Equal("Parameter", Gui.Field<TabControl>(form, "tabControl").TabPages.Cast<TabPage>().Single().Text);
                Assert.True(file.Inverter.Modified);
            }
        }
        finally
        {
            Globals.ShowHiddenParameters = hidden;
        }
    }

    [Fact]
    public void FirmwareVersionChangeRebuildsTheFileForThatVersion()
    {
        using (var form = new DorriLio.DorriLio(SaveTemplate(Path.Combine(TempDir(), "Version.inv"))))
        {
            Select(form, Files(form).Nodes[0]);
            Assert.NotNull(Find(Files(form).Nodes, "PosLim"));

            // The sender's Name carries the firmware number, 427, which the handler is expected to
            // apply to the selected file.
            Call(form, "SelectNewFileVersion_Click", new ToolStripMenuItem("4.27") { Name = "427" }, EventArgs.Empty);
            var file = (TORLERIOTreeNode)Files(form).Nodes[0];
            Assert.Equal(427, file.Inverter.SelectedVersion.Fw);
            // PosLim is present under the template's version and expected to be gone once the file
            // is rebuilt for 4.27.
            Assert.Null(Find(file.Nodes, "PosLim"));
            Assert.True(file.Inverter.Modified);
        }
    }

    [Fact]
    public void FirmwareVersionChangeOnAGroupGoesToThatGroupsFile()
    {
        string dir = TempDir();
        using (var form = new DorriLio.DorriLio(SaveTemplate(Path.Combine(dir, "Line 1.inv"))))
        {
            Call(form, "OpenInverterFile", SaveTemplate(Path.Combine(dir, "Line 2.inv")));
            // A group node inside the first file is selected, not the file node, to check that the
            // handler climbs up to the file.
            Select(form, Find(Files(form).Nodes[0].Nodes, "Motor"));

            Call(form, "SelectNewFileVersion_Click", new ToolStripMenuItem("4.27") { Name = "427" }, EventArgs.Empty);
            // Only the first file changes to 427; the second keeps the template's 430.
            Assert.Equal(new[] { 427, 430 }, Files(form).Nodes.Cast<TORLERIOTreeNode>().Select(n => n.Inverter.SelectedVersion.Fw));
        }
    }

    [Fact]
    public void SaveWritesTheFileAndCloseAllThenClosesWithoutAsking()
    {
        string path = SaveTemplate(Path.Combine(TempDir(), "Saved.inv"));
        using (var form = new DorriLio.DorriLio(path))
        {
            var file = (TORLERIOTreeNode)Files(form).Nodes[0];
            ((ParameterNode)Find(file.Nodes, "Mot Un").Node).RealValue = 230;
            Select(form, Find(file.Nodes, "Mot Un"));
            Click(form, "saveToolStripMenuItem_Click");

            Assert.False(file.Inverter.Modified);
            // Read back from disk; Groups[2].Childs[0] is where the template keeps Mot Un.
            Assert.Equal(230, ObjectXMLSerializer<TORLERIOSinus>.Load(path).Groups[2].Childs[0].Value);
            Click(form, "closeAllToolStripMenuItem_Click");
            // With nothing modified after the save, Close all is expected to close every file
            // without a prompt that would block the test.
            Assert.Empty(Files(form).Nodes);
        }
    }

    [Fact]
    public void UnsavedChangesAreFoundInAnyParameterAndClearedBySaving()
    {
        using (var form = new DorriLio.DorriLio(SaveTemplate(Path.Combine(TempDir(), "Check.inv"))))
        {
            var file = (TORLERIOTreeNode)Files(form).Nodes[0];
            Assert.False(file.Inverter.Modified);
            // CloseFiles is expected to give true without asking when no file is modified.
            Assert.True((bool)form.GetType().GetMethod("CloseFiles", Any).Invoke(form, null));

            ((ParameterNode)Find(file.Nodes, "AccTime").Node).Modified = true;
            Assert.True(file.Inverter.Modified);

            file.Inverter.Saved();
            Assert.False(file.Inverter.Modified);
        }
    }

    [Fact]
    public void PrintingAParameterFileDrawsItsReportOverSeveralPages()
    {
        // An 850 by 1100 page with a margin box from (100, 100) to (750, 1000). Every page is
        // drawn onto the same bitmap.
        using (var form = new DorriLio.DorriLio(SaveTemplate(Path.Combine(TempDir(), "Print.inv"))))
        using (var page = new Bitmap(850, 1100))
        using (var graphics = Graphics.FromImage(page))
        {
            Select(form, Files(form).Nodes[0]);
            graphics.Clear(Color.White);
            // OnBeginPrint runs first, as it would before a real print job.
            Call(form, "OnBeginPrint", null, new PrintEventArgs());
            int pages = 0;
            PrintPageEventArgs e;
            do
            {
                e = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
                Call(form, "OnPrintPage", null, e);
                pages++;
            } while (e.HasMorePages && pages < 20);

            // Reaching the cap of 20 fails the test, so the report must end within 19 pages and
            // take at least 2.
            Assert.InRange(pages, 2, 19);
            // Range(100, 900) covers y from 100 to 999 in the column x = 570 inside the margins,
            // where at least one black pixel is expected.
            Assert.Contains(Enumerable.Range(100, 900), y => page.GetPixel(100 + 470, y).ToArgb() == Color.Black.ToArgb());
        }
    }

    [Fact]
    public void AFileWithoutStatusTypeAndFirmwareParametersIsShownAndPrinted()
    {
        string path = SaveTemplate(Path.Combine(TempDir(), "No status.inv"));
        var inverter = ObjectXMLSerializer<TORLERIOSinus>.Load(path);
        // Removes the HW Config, FW and Inv St parameters, which the form and the report must then
        // manage without.
        inverter.Groups[0].Childs.RemoveAll(p => p.Name == "HW Config" || p.Name.StartsWith("FW "));
        inverter.Groups[1].Childs.RemoveAll(p => p.Name == "Inv St");
        ObjectXMLSerializer<TORLERIOSinus>.Save(inverter, path);
        using (var form = new DorriLio.DorriLio(path))
        using (var page = new Bitmap(850, 1100))
        using (var graphics = Graphics.FromImage(page))
        {
            var file = (TORLERIOTreeNode)Files(form).Nodes[0];
            Select(form, Find(file.Nodes, "E-logg-001"));
            Assert.Equal("Parameter", Gui.Field<TabControl>(form, "tabControl").TabPages.Cast<TabPage>().Single().Text);

            Call(form, "OnBeginPrint", null, new PrintEventArgs());
            var e = new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
            // Runs at least once and reuses the same e, so each check sees the HasMorePages left
            // by the previous page.
            for (int pages = 0; pages == 0 || e.HasMorePages && pages < 20; pages++)
                Call(form, "OnPrintPage", null, e);
            Assert.False(e.HasMorePages);
        }
    }

    [Fact]
    public void OptionsAndToolbarsAreSavedAndReadBackAtTheNextStart()
    {
        // The program's Properties.Settings.Default, reached by reflection; it is reset in
        // finally.
        var settings = (ApplicationSettingsBase)typeof(DorriLio.DorriLio).Assembly.GetType("DorriLio.Properties.Settings").GetProperty("Default", Any).GetValue(null);
        try
        {
            using (var form = new DorriLio.DorriLio())
            using (var options = new DorriLio.Options())
            {
                form.Show();
                options.Show();
                Gui.Field<NumericUpDown>(options, "numericUpDownTimeOut").Value = 7;
                Gui.Field<NumericUpDown>(options, "numericUpDownRetries").Value = 4;
                Gui.Field<CheckBox>(options, "checkBoxClearLog").Checked = false;
                Gui.Field<NumericUpDown>(options, "numericUpDownMonitorRefreshRate").Value = 250;
                Gui.Field<CheckBox>(options, "checkBoxAdvancedMonitor").Checked = true;
                // The option values are entered on the controls, then the dialog is closed.
                options.Close();
                Click(form, "flashOptionsToolStripMenuItem_Click");
                // Calls the closing handler directly, as closing the form would, so the settings
                // get written.
                Call(form, "Form1_FormClosing", form, new FormClosingEventArgs(CloseReason.UserClosing, false));
            }
            // These Globals are overwritten with other values so that the next form can only get
            // 7, 4, false and 250 from the stored settings.
            Globals.TimeOut = Globals.Retries = 1;
            Globals.LogClearBeforeStart = Globals.ToolStripFlashOptions = true;
            Globals.MonitorRefreshRate = 100;
            // Reload drops the settings held in memory and reads the stored ones again.
            settings.Reload();

            using (var form = new DorriLio.DorriLio())
            {
                form.Show();
                Assert.Equal(new object[] { 7, 4, false, 250 }, new object[] { Globals.TimeOut, Globals.Retries, Globals.LogClearBeforeStart, Globals.MonitorRefreshRate });
                Assert.True((bool)settings["EnableMonitor"]);
                Assert.False(Gui.Field<ToolStripMenuItem>(form, "flashOptionsToolStripMenuItem").Checked);
                Assert.DoesNotContain(Gui.Field<ToolStrip>(form, "toolStripCOM"), Gui.Field<ToolStripContainer>(form, "toolStripContainer1").TopToolStripPanel.Controls.Cast<Control>());
            }
        }
        finally
        {
            // Reset puts the stored settings back to their defaults, and the Globals are set back
            // to 3, 1, true, true and 100 for the tests that follow.
            settings.Reset();
            Globals.TimeOut = 3;
            Globals.Retries = 1;
            Globals.LogClearBeforeStart = Globals.ToolStripFlashOptions = true;
            Globals.MonitorRefreshRate = 100;
        }
    }

    [Fact]
    public void AboutShowsTheProgramNameAndVersion()
    {
        using (var form = new DorriLio.DorriLio())
        using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
        {
            // The click opens this form as a modal dialog that blocks the call, so the timer,
            // which ticks inside the dialog's message loop after 300 ms, records the title and
            // version label and then closes the dialog.
            var about = Gui.Field<Form>(form, "AboutBox");
            string shown = null;
            timer.Tick += (s, e) => { timer.Stop(); shown = about.Text + "|" + Gui.Field<Label>(about, "labelVersion").Text; about.Close(); };
            timer.Start();
            Click(form, "aboutDorriLioToolStripMenuItem_Click");
            Assert.Equal("About DorriLio|Version " + typeof(DorriLio.DorriLio).Assembly.GetName().Version, shown);
        }
    }

    [Fact]
    public void HelpAndLinksAreHandedToTheSystemsOpener()
    {
        string log = TempDir() + ".log";
        // A folder named stubs/xdg-open, four levels above the output folder, is put first on PATH
        // so that its xdg-open is found before the system's one. XDG_OPEN_LOG names the file in
        // which that command records what it was asked to open.
        string stub = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "xdg-open"));
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", stub + ":" + path);
        Environment.SetEnvironmentVariable("XDG_OPEN_LOG", log);
        try
        {
            using (var form = new DorriLio.DorriLio())
            {
                Click(form, "helpTopisToolStripMenuItem_Click");
                Click(form, "torleRioSinusHomepageToolStripMenuItem_Click");
                Click(form, "torleRioSinusInverterManualsToolStripMenuItem_Click");
            }
            // The opener runs as a separate process, so the log is polled up to 50 times 100 ms,
            // about 5 s, for its three lines.
            for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 3); i++)
                Thread.Sleep(100);

            string help = Application.StartupPath + "/DorriLio.chm";
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorriLio.chm")));
            // The three links may arrive in any order, so both sides are sorted before comparing.
            Assert.Equal(new[] { help, "https://www.drivevendor.example/home", "https://www.drivevendor.example/products" }.OrderBy(l => l), File.ReadAllLines(log).OrderBy(l => l));
        }
        finally
        {
            // PATH is restored; XDG_OPEN_LOG stays set.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}
