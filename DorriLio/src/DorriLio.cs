/*
 * Builds and loads the main window of the drive tool. The constructor shows a splash popup,
 * creates the designer and custom controls, fills the static serial-port tree branch with one node
 * per port found, and then starts the two COM timers. Form1_Load copies persisted settings into
 * the static Globals class, removes or hides tool strips and factory-only items according to those
 * settings, and applies the refresh rate to existing monitor nodes. It closes the splash only
 * after a short message-pumping wait. The port and monitor branches are the shared state that the
 * helpers read for the status bar, the busy count and the monitor button states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Threading;

using ZenvoRia;
using TaldeLix;
using DorteVik;
using WelreLor;
using ZalroRio;
using DorbeVex;
using IntelHex;

namespace DorriLio
{
    public partial class DorriLio : Form, IUpdate
    {
        #region members

        #region form members
        /// <summary>
        /// Splash popup that is opened first in the constructor and closed as the last step of
        /// Form1_Load. It stays on screen through control creation, the port scan and the restoring
        /// of settings.
        /// </summary>
        private PopUp Welcome;
        /// <summary>
        /// Started only at the end of the constructor, after the port branch has been filled.
        /// </summary>
        private System.Windows.Forms.Timer timerCOMText;
        private System.Windows.Forms.Timer timerCOM;
        private ContextMenuStrip COMcontextMenuStrip;
        private ToolStripMenuItem flashToolStripMenuItem;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem quitToolStripMenuItem;
        private ImageList imageList;
        /// <summary>
        /// Static root of the serial-port branch, shared by every instance of this form. Each child
        /// must be a tree node whose Node is a port object, because IsInList reads Node.Name and
        /// ThreadsRunning casts Node and then uses the result.
        /// </summary>
        public static TreeNode ComPorts;
        public static TreeNode treeNodeNetwork;
        private CustomCommand customCommandForm;
        private CustomCommandModbus customCommandModbusForm;
        private TreeNode Inverters;
        /// <summary>
        /// Branch that holds monitor nodes. ThreadsRunning and Form1_Load enumerate its children as
        /// monitor objects, so any other node type added here makes those loops throw
        /// InvalidCastException.
        /// </summary>
        private TreeNode Monitors;
        private ParameterTextBox textBoxParameterValue;
        private ParameterAsciiBox textBoxParameterAscii;
        private ParameterCombo comboBoxParameterValue;
        private Options OptionForm;
        private AboutBox1 AboutBox;
        private ToolStripMenuItem getParametersToolStripMenuItem;
        private ContextMenuStrip NFOcontextMenuStrip;
        private ToolStripMenuItem sendParametersToToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripMenuItem getParameterssFromToolStripMenuItem;
        private ToolStripContainer toolStripContainer1;
        private SplitContainer splitContainer1;
        private TabControl tabControl;
        private TabPage tabPageCOMStatus;
        private TextBox textBoxLog;
        private TabPage tabPageParameter;
        private GroupBox grpBoxEditParameterValue;
        private Label labelParameterRange;
        private Label labelPArameterUnit;
        private Label label2;
        private GroupBox groupBox1;
        private TextBox textBoxParameterDescription;
        private Label labelParameterName;
        private TabPage tabPageParameterGroup;
        private Label labelParameterGroupName;
        private TabPage tabPageInverterInfo;
        private Label labelInverterName;
        private ToolStrip toolStripParameters;
        private ToolStripMenuItem fromFileToolStripMenuItem;
        private OpenFileDialog openFileDialogHex;
        private ContextMenuStrip contextMenuStripFolder;
        private ToolStripMenuItem addGroupToolStripMenuItem;
        private ContextMenuStrip contextMenuStripGroup;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem renameToolStripMenuItem1;
        private ToolStripButton toolStripRenameButton;
        private ToolStripDropDownButton toolStripDropDownUpload;
        private ToolStripMenuItem flashCoProcessorToolStripMenuItem;
        private ToolStripMenuItem fromFileToolStripMenuItem1;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpTopisToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem aboutDorriLioToolStripMenuItem;
        private ToolStripMenuItem torleRioSinusHomepageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStrip toolStripCOM;
        private ToolStripButton toolStripFlashCop;
        private ToolStripButton toolStripFlashDSP;
        private ToolStripDropDownButton toolStripDropDownDownload;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripButton toolStripButtonDelete;
        private Label labelFilename;
        private TabPage tabPageMonitor;
        private ToolStrip toolStripGraph;
        private ToolStripButton toolStripButtonStartStop;
        private System.Windows.Forms.Timer timerPlot;
        private ToolStripButton toolStripButtonStop;
        public Label labelXY;
        private TabPage tabPageMonitorSettings;
        private GroupBox groupBox3;
        private ToolStripButton toolStripButtonZoomIn;
        private ToolStripButton toolStripButtonZoomOut;
        private ToolStripButton toolStripButtonFitToScreen;
        private ToolStripButton toolStripButtonSaveGraph;
        private SaveFileDialog saveFileDialogImage;
        private ToolStripButton toolStripButtonNewMonitor;
        private ContextMenuStrip contextMenuStripMonitor;
        private ToolStripMenuItem toolStripMenuItemMonitorFw;
        private ToolStripMenuItem toolStripMenuItemMonitorDelete;
        private Label label5;
        private NumericUpDown numericUpDownInverterId;
        private TORLERIOTreeView treeView;
        private GroupBox groupBox5;
        private GroupBox groupBoxSendCommands;
        private Button buttonSendCommand;
        private ComboBox comboBoxCommands;
        private Label label6;
        private ContextMenuStrip contextMenuStripPanels;
        private ToolStripMenuItem parametersToolStripMenuItem;
        private ToolStripMenuItem monitorOptionsToolStripMenuItem;
        private ToolStripMenuItem flashOptionsToolStripMenuItem;
        private ToolStripDropDownButton toolStripDDButtonIdInverter;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem closeAllToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem getToolStripMenuItem;
        private ToolStripMenuItem sendToolStripMenuItem;
        private OpenFileDialog openFileDialogInv;
        private ToolStripMenuItem identifyToolStripMenuItem;
        private SaveFileDialog saveFileDialogInv;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem clearLogToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem verifyCoProcessorToolStripMenuItem;
        private ToolStripMenuItem fromFileToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripButton toolStripVerifyCop;
        private ToolStripMenuItem advancedToolStripMenuItem;
        private ToolStripMenuItem customCommandToolStripMenuItem;
        private GroupBox groupBox7;
        private Label labelFWCop;
        private Label labelType;
        private Label labelFWDSP;
        private Label label11;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label labelStatus;
        private Label label1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private PictureBox pictureBox1;
        private CheckBox checkBoxAutorefreshStatus;
        private System.Windows.Forms.Timer timerAutorefresh;
        private Button buttonSend;
        private Button buttonGet;
        private Button buttonSendGroup;
        private Button buttonGetGroup;
        private Button buttonSendInverter;
        private Button buttonGetInverter;
        private PrintDialog printDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        private PrintPreviewDialog printPreviewDialog;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem pageSetupToolStripMenuItem;
        private ToolStripMenuItem pagePreviewToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private PageSetupDialog pageSetupDialog;
        private Button buttonTune;
        private Button buttonStop;
        private ToolTip toolTip1;
        private ComboBox comboBoxTuneCommands;
        private ComboBox comboBoxStopCommands;
        private ParameterTextBox parameterTextBoxDigSetp;
        private Label labelDigSetp;
        private ToolStripMenuItem simulateKeyboardToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator14;
        private Button buttonExtMode;
        private ToolStripButton toolStripButtonSimulate;
        private Button buttonLocMode;
        private OpenFileDialog openFileDialogDSPHex;
        private ToolStripMenuItem networkToolStripMenuItem;
        private ToolStripMenuItem autodetectDevicesToolStripMenuItem;
        private COMPanel comPanelInverter;
        private ToolStripMenuItem customCommandModbusToolStripMenuItem;
        private ToolStripMenuItem smartFlashToolStripMenuItem;
        private ToolStripMenuItem smartFlashToolStripMenuItem1;
        private ToolStripButton toolStripSmartFlash;
        private ToolStripMenuItem voltageCalibrationToolStripMenuItem;
        private Button buttonEraseErrorLog;
        private ToolStripMenuItem changeFileFWToToolStripMenuItem;
        private ToolStripMenuItem factoryResetParametersToolStripMenuItem;
        private ToolStripButton toolStripButtonCalibrate;
        private ToolStripButton toolStripButtonReset;
        private BackgroundWorker backgroundWorkerAutoRefreshStatus;
        private BackgroundWorker serverThread;
        private Button buttonRefreshStatus;
        private ToolStripMenuItem toolStripCustomCommandTorlerio;
        private ToolStripMenuItem toolStripCustomCommandModbus;
        private ToolStripMenuItem toolStripComCustomCommandTorlerio;
        private ToolStripMenuItem toolStripComCustomCommandModbus;
        private COMPanel comPanelMonitor;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem runTestProgramToolStripMenuItem;
        private Button btnSetCurrentDateTime;
        #endregion

        #region private members
        /// <summary>
        /// One font instance is assigned to every port node created in the constructor, so all port
        /// entries render the same regardless of the tree's own font.
        /// </summary>
        private Font NodeFont = new Font("Microsoft Sans Serif", 8.25f);
        private int untitledCount = 1;
        private TORLERIOTreeNode lastSelectedInverter = null;
        private TORLERIOTreeNode lastSelectedParameter = null;
        private TORLERIOTreeNode lastSelectedParameterGroup = null;
        private int printParameters = 0;
        private int printGroups = 0;
        private int printLastGroup = -1;
        private IContainer components = null;
        #endregion

        #endregion

        #region constructor

        public DorriLio()
        {
            // Create the "welcome" panel "TORLERIO Sinus Manager"
            Welcome = new PopUp();
            // Shown before InitializeComponent, so it is already visible while the controls and
            // the port list are being built.
            Welcome.Show();

            // This is required to be able to update progress bar from serial port events
            CheckForIllegalCrossThreadCalls = false;

            // Make the application look better
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            // Applies the double-buffer style set just above, so it affects painting from now on
            // instead of waiting for the next style refresh.
            this.UpdateStyles();

            // Both initialization calls must run before the port loop, which needs ComPorts to be
            // non-null and uses COMcontextMenuStrip for every node.
            InitializeComponent();
            UserInitializeComponent(); // initialization of user controls

            // Scan all COM ports, and add avaiable ports to the tree view.
            string[] ports = GetSerialPortNames();
            // When no ports are returned the branch simply stays empty, and the timers below are
            // still started.
            for (int i = 0; i < ports.Length; i++)
            {
                // The port object wraps the name. ThreadsRunning later reads its IsBusy and
                // IsLocked flags to count activity.
                TORLERIOTreeNode node = new TORLERIOTreeNode(new TORLERIOComPort(ports[i]));
                // Gives each port node its right-click menu. Nodes created elsewhere get this menu
                // only if they assign it themselves.
                node.ContextMenuStrip = COMcontextMenuStrip;
                node.NodeFont = NodeFont;
                ComPorts.Nodes.Add(node);
            }
            // Expanded once here so the ports that were found are visible at startup.
            ComPorts.Expand();

            // starts with these timers after X miliseconds.
            timerCOMText.Start();
            timerCOM.Start();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the splash, the controls and the port
        /// nodes exist before the file is opened. Any exception from OpenInverterFile is reported
        /// in a message box owned by this form, and the window still opens without the file.
        /// </summary>
        public DorriLio(string filename)
            : this()
        {
            try
            { OpenInverterFile(filename); }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, "File open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Shows the inverter's name, port and inverter id in the status bar, for example "X on
        /// COM3 [invID=1]". A null node, or a node without an inverter, leaves the current status
        /// text unchanged.
        /// </summary>
        private void UpdateStatusLabel(TORLERIOTreeNode n)
        {
            if (n == null) return;

            if (n.Inverter != null)
                toolStripStatusLabel1.Text = n.Inverter.Name + " on " + n.Inverter.ComPort + " [invID=" + n.Inverter.InverterID + "]";
        }

        /// <summary>
        /// Linear search of the port nodes by exact, case-sensitive ordinal comparison with each
        /// node's Node.Name. It returns true at the first match, and false when the branch is empty
        /// or nothing matches.
        /// </summary>
        private bool IsInList(string name)
        {
            foreach (TORLERIOTreeNode n in ComPorts.Nodes)
            {
                if (name == n.Node.Name)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Counts background activity. Each port that is busy or locked adds one, and a port that
        /// is both still counts once. Each monitor whose background worker is running also adds
        /// one. Example: three ports, one busy and locked, one idle, one locked, plus one running
        /// monitor gives 3. Zero means nothing is in progress.
        /// </summary>
        private int ThreadsRunning()
        {
            int threads = 0;
            foreach (TORLERIOTreeNode n in ComPorts.Nodes)
            {
                // The as cast gives null for a node that is not a port, and the next line
                // dereferences it. Every child of ComPorts must therefore hold a port object.
                TORLERIOComPort com = n.Node as TORLERIOComPort;
                if (com.IsBusy || com.IsLocked)
                    threads++;
            }
            // The foreach casts every child to a monitor, so the branch must contain monitors
            // only.
            foreach (TORLERIOMonitor n in Monitors.Nodes)
            {
                if (n.backgroundWorker.IsBusy)
                    threads++;
            }
            return threads;
        }

        // this function enables or disables monitor options and buttons based on its status
        private void SetMonitorButtons(TORLERIOMonitor m)
        {
            // STARTED swaps the button to the pause image, so the same button pauses the run,
            // while PAUSED and STOPPED show the start image. STARTED and PAUSED enable the stop
            // button and STOPPED disables it.
            switch (m.Status)
            {
                case MonitorStatus.STARTED:
                    toolStripButtonStop.Enabled = true;
                    toolStripButtonStartStop.Image = global::DorriLio.Properties.Resources.pause;
                    toolStripButtonStartStop.ToolTipText = "Pause Monitoring";
                    break;
                case MonitorStatus.PAUSED:
                    toolStripButtonStop.Enabled = true;
                    toolStripButtonStartStop.Image = global::DorriLio.Properties.Resources.start;
                    toolStripButtonStartStop.ToolTipText = "Start Monitoring";
                    break;
                case MonitorStatus.STOPPED:
                    toolStripButtonStop.Enabled = false;
                    toolStripButtonStartStop.Image = global::DorriLio.Properties.Resources.start;
                    toolStripButtonStartStop.ToolTipText = "Start Monitoring";
                    break;
            }

            // The fit-to-screen icon is refreshed on every call to match the plot's compressed
            // mode, whatever the monitor status is.
            if (m.Plot.CompressedMode)
                toolStripButtonFitToScreen.Image = global::DorriLio.Properties.Resources.fittoscreen_on;
            else
                toolStripButtonFitToScreen.Image = global::DorriLio.Properties.Resources.fittoscreen_off;

            // The settings group and the monitor's COM panel can be edited only while the monitor
            // is stopped. This keeps its port and settings fixed during a running or paused
            // session.
            groupBox3.Enabled = (m.Status == MonitorStatus.STOPPED);
            comPanelMonitor.Enabled = (m.Status == MonitorStatus.STOPPED);
        }
        #endregion

        #region Window Events

        private void Form1_Load(object sender, EventArgs e)
        {
            // Running total of the values returned by timeKeeper, used by the splash wait at the
            // end of Load.
            double elapsedSeconds = 0;
            WelreLor.PerformanceCounter timeKeeper = new WelreLor.PerformanceCounter();

            #region Load IntelHex dll
            try
            {
                // Loads hex support from the application's startup folder. Any exception is caught
                // and dropped, so Load still goes on to restore the settings below.
                HexContainer.Init(Application.StartupPath);
            }
            catch
            {
            }
            #endregion

            #region Restore window position, size, etc.
            { 
                // Saved geometry is applied only when it differs from the exact combination of
                // location (0,0) with size 300x300. For that combination the form keeps the
                // location and size the designer gave it.
                Point location = global::DorriLio.Properties.Settings.Default.WindowLocation;
                Size size = global::DorriLio.Properties.Settings.Default.WindowSize;
                if (!(location.X == 0 && location.Y == 0 && size.Width == 300 && size.Height == 300))
                {
                    this.Location = global::DorriLio.Properties.Settings.Default.WindowLocation;
                    this.Size = global::DorriLio.Properties.Settings.Default.WindowSize;
                }
            }

            // Each persisted setting is copied into its own static Globals field. A new setting
            // reaches Globals only if it gets its own line in this block.
            Globals.ShowHiddenParameters = global::DorriLio.Properties.Settings.Default.ShowHiddenParameters;
            Globals.ShowExtraErrorInfo = global::DorriLio.Properties.Settings.Default.ShowExtraErrorInfo;
            Globals.ContinueOnError = global::DorriLio.Properties.Settings.Default.ContunueOnError;
            Globals.TimeOut = global::DorriLio.Properties.Settings.Default.TimeOut;
            Globals.Retries = global::DorriLio.Properties.Settings.Default.Retries;

            Globals.ShowKeyboardTips = global::DorriLio.Properties.Settings.Default.ShowKeyboardTips;

            Globals.OldGui = global::DorriLio.Properties.Settings.Default.OldGUI;

            // The Identify* settings are stored in the Com* globals, so the serial parameters used
            // for identification come from these four values.
            Globals.ComBaudRate = global::DorriLio.Properties.Settings.Default.IdentifyBaudRate;
            Globals.ComDataBits = global::DorriLio.Properties.Settings.Default.IdentifyDataBits;
            Globals.ComParity = global::DorriLio.Properties.Settings.Default.IdentifyParity;
            Globals.ComStopBits = global::DorriLio.Properties.Settings.Default.IdentifyStopBits;
            
            
            Globals.Protocol = global::DorriLio.Properties.Settings.Default.Protocol;
            Globals.ComPort = global::DorriLio.Properties.Settings.Default.ComPort;
            Globals.InverterID = global::DorriLio.Properties.Settings.Default.InverterID;


            // Maximize is applied after location and size have been restored, so the restored
            // values become the window's normal bounds when it is un-maximized.
            if (global::DorriLio.Properties.Settings.Default.WindowMaximized)
                this.WindowState = FormWindowState.Maximized;

            Globals.CopSendExtra = global::DorriLio.Properties.Settings.Default.CopSendExtra;
            Globals.CopVerifyData = global::DorriLio.Properties.Settings.Default.CopVerifyData;
            Globals.CopTypeIndex = global::DorriLio.Properties.Settings.Default.CopTypeIndex;

            Globals.MonitorRefreshRate = global::DorriLio.Properties.Settings.Default.MonitorRefreshRate;

            Globals.ToolStripParameterOptions = global::DorriLio.Properties.Settings.Default.ToolStripParameterOptions;
            Globals.ToolStripMonitorOptions = global::DorriLio.Properties.Settings.Default.ToolStripMonitorOptions;
            Globals.ToolStripFlashOptions = global::DorriLio.Properties.Settings.Default.ToolStripFlashOptions;

            Globals.IdentifyWithP2P = global::DorriLio.Properties.Settings.Default.IdentifyWithP2P;
            Globals.IdentifyStart = global::DorriLio.Properties.Settings.Default.IdentifyStart;
            Globals.IdentifyStop = global::DorriLio.Properties.Settings.Default.IdentifyStop;

            Globals.CopFile = global::DorriLio.Properties.Settings.Default.CopFile;
            Globals.DSPFile = global::DorriLio.Properties.Settings.Default.DSPFile;
            
            Globals.OptimalCopFile = global::DorriLio.Properties.Settings.Default.OptimalCopFile;
            Globals.OptimalGuiFile = global::DorriLio.Properties.Settings.Default.OptimalGuiFile;
            Globals.OptimalDspFile = global::DorriLio.Properties.Settings.Default.OptimalDspFile;
            
            Globals.FwUpdateOverAdi = global::DorriLio.Properties.Settings.Default.FwUpdateOverAdi;

            Globals.SmartJob = global::DorriLio.Properties.Settings.Default.SmartJob;
            Globals.SmartUseDefault = global::DorriLio.Properties.Settings.Default.SmartUseDefault;
            Globals.SmartRepeat = global::DorriLio.Properties.Settings.Default.SmartRepeat;

            Globals.LogClearBeforeStart = global::DorriLio.Properties.Settings.Default.LogClearBeforeStart;

            Globals.Protocol = global::DorriLio.Properties.Settings.Default.Protocol;


            // The menu check marks are taken from the same three flags that decide below which
            // tool strips stay in the top panel.
            parametersToolStripMenuItem.Checked = Globals.ToolStripParameterOptions;
            monitorOptionsToolStripMenuItem.Checked = Globals.ToolStripMonitorOptions;
            flashOptionsToolStripMenuItem.Checked = Globals.ToolStripFlashOptions;

            // A strip that is switched off is removed from the top panel, not just hidden. Showing
            // it again during this session needs it to be added back to the panel. A strip that its
            // functions setting hides is removed too, as Mono's panel keeps a hidden strip's room.
            if (!Globals.ToolStripParameterOptions)
                this.toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripParameters);
            if (!Globals.ToolStripMonitorOptions || !global::DorriLio.Properties.Settings.Default.EnableMonitor)
                this.toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripGraph);
            if (!Globals.ToolStripFlashOptions || !global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions)
                this.toolStripContainer1.TopToolStripPanel.Controls.Remove(toolStripCOM);
            #endregion

            #region Set controls visible/invisible
            // The factory-functions setting controls the calibration item, the test program, both
            // smart flash items, the calibrate button and the whole COM flash tool strip together.
            voltageCalibrationToolStripMenuItem.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;
            runTestProgramToolStripMenuItem.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;

            // Hidden unconditionally, whatever the settings say.
            flashToolStripMenuItem.Visible = false;
            smartFlashToolStripMenuItem.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;
            smartFlashToolStripMenuItem1.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;

            toolStripButtonCalibrate.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;

            // These strips may already have been removed from the panel above. A strip shows only
            // when both its tool-strip option and this visibility setting are on.
            toolStripCOM.Visible = global::DorriLio.Properties.Settings.Default.EnableFactoryFunctions;
            toolStripGraph.Visible = global::DorriLio.Properties.Settings.Default.EnableMonitor;

            // One setting controls both the keyboard simulator menu item and its toolbar button,
            // so the two always appear or disappear together.
            simulateKeyboardToolStripMenuItem.Visible = global::DorriLio.Properties.Settings.Default.EnableKeyboardSimulator;
            toolStripButtonSimulate.Visible = global::DorriLio.Properties.Settings.Default.EnableKeyboardSimulator;
            #endregion

            #region Set the monitor refresh rate
            // Only monitors that exist at this point receive the saved refresh rate as their plot
            // rate.
            foreach (TORLERIOMonitor m in Monitors.Nodes)
            {
                m.Plot.PlotRate = Globals.MonitorRefreshRate;
            }
            #endregion

            #region Close windows

            // Pumps the message queue so the splash and the form keep repainting, and adds each
            // UpdateDeltaTime result to elapsedSeconds. The loop ends once the accumulated total
            // reaches 2.
            while (elapsedSeconds < 2)
            {
                Application.DoEvents();
                elapsedSeconds += timeKeeper.UpdateDeltaTime();
            }

            // Closed only after the wait finishes, as the final step of Load.
            Welcome.Close();
            #endregion
        }
        #endregion
    }
}
