/*
 * Lets the user pick one Modbus function, fill in slave ID, addresses, length and hex data, and
 * run it once on a serial port. The combo box selection decides which inputs are enabled. Send
 * copies the current values and a copy of the inverter settings into a CustomCommandArgs and hands
 * it to a BackgroundWorker. The worker finds the port by name, opens it, builds an ASCII or RTU
 * master, runs the single call and appends the request and reply to the log, then clears and
 * closes the port. The completion handler logs any failure and re-enables Send, so each click runs
 * one command until it finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Modbus;
using Modbus.Data;
using Modbus.Device;
using WelreLor;
using ZalroRio;
using DorteVik;

namespace DorriLio
{
    /// <summary>
    /// Closing only hides this form, so its settings and log survive between uses. The owner
    /// supplies port names and the target inverter through the setters below.
    /// </summary>
    public class CustomCommandModbus : Form
    {
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private TextBox textBoxLog;
        private Button buttonSend;
        private Button buttonClose;
        private ComboBox comboBoxType;
        private Label label1;
        private Label label3;
        private NumericUpDown numericUpDownInverterID;
        private Label label5;
        private Button buttonClearLog;
        private Label labelStartAdr;
        private NumericUpDown numericUpDownStartAdr;
        private Label label6;
        private NumericUpDown numericUpDownLength;
        /// <summary>
        /// Supplies both the register words (Data) and the coil bits (Bits) that write commands
        /// send, and its Length also drives the length box.
        /// </summary>
        private TaldeLix.HexDataTextBox hexDataTextBox;
        /// <summary>
        /// Created hidden. It only receives the port list in UpdateComPorts, because the port
        /// actually used comes from _inverterInfo.
        /// </summary>
        private TaldeLix.COMPanel comPanel;
        private NumericUpDown numericUpDownWriteAdr;
        private Label labelWriteAdr;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Write-only. It stores the port name in the current inverter settings, where the worker
        /// later looks it up, and shows the name in the title. Setting Inverter afterwards replaces
        /// _inverterInfo and drops this value.
        /// </summary>
        public string ComPort
        {
            set 
            {
                this._inverterInfo.ComPort = value;
                this.Text = "Custom Command (Modbus) - " + value;
            }
        }

        /// <summary>
        /// Holds the connection settings (port, protocol, inverter ID) that the next command is
        /// built from. It is never passed to the worker itself; GetInverterInfo copies it first.
        /// </summary>
        private IInverterInfo _inverterInfo = new ZenvoRia.BasicInverterInfo();

        /// <summary>
        /// A null value falls back to the shared default settings and keeps the previous title.
        /// Otherwise the given inverter becomes the settings source and names the window. Either
        /// way the ID box is reset to that inverter's ID, which the user may then override.
        /// </summary>
        public ZenvoRia.TORLERIOSinus Inverter
        {

            set 
            {
                if (value == null)
                {
                    this._inverterInfo = WelreLor.Globals.Default;
                    this.numericUpDownInverterID.Value = this._inverterInfo.InverterID;
                }
                else
                {
                    this._inverterInfo = value;
                    this.numericUpDownInverterID.Value = this._inverterInfo.InverterID;
                    this.Text = "Custom Command (Modbus) - " + value.Name;
                }
            }
        }

        public CustomCommandModbus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting the first entry raises SelectedIndexChanged, so the enabled inputs match
        /// ReadCoils from the start.
        /// </summary>
        private void CustomCommand_Load(object sender, EventArgs e)
        {
            this.comboBoxType.SelectedIndex = 0;
        }

        /// <summary>
        /// Disables every input except the start address, then turns on only what the chosen
        /// function uses; a name not listed keeps that reset state. For example, WriteMultipleCoils
        /// enables data entry in bit mode, while ReportSlaveID also disables the start address.
        /// </summary>
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.labelWriteAdr.Enabled = false;
            this.numericUpDownWriteAdr.Enabled = false;
            this.hexDataTextBox.Enabled = false;
            this.numericUpDownLength.Enabled = false;
            this.hexDataTextBox.ShowBits = false;
            this.numericUpDownStartAdr.Enabled = true;
            switch (this.comboBoxType.Text)
            {
                case "ReadCoils":
                case "ReadDeviceIdentification":
                case "ReadDiscreteInputs":
                case "ReadHoldingRegisters":
                case "ReadInputRegisters":
                    {
                        this.numericUpDownLength.Enabled = true;
                        break;
                    }
                case "ReadWriteMultipleRegisters":
                    {
                        this.labelWriteAdr.Enabled = true;
                        this.numericUpDownWriteAdr.Enabled = true;
                        this.numericUpDownLength.Enabled = true;
                        this.hexDataTextBox.Enabled = true;
                        break;
                    }
                case "ReportSlaveID":
                    {
                        this.numericUpDownStartAdr.Enabled = false;
                        break;
                    }
                case "WriteMultipleRegisters":
                case "WriteSingleCoil":
                case "WriteSingleRegister":
                    {
                        this.hexDataTextBox.Enabled = true;
                        break;
                    }
                case "WriteMultipleCoils":
                    {
                        this.hexDataTextBox.Enabled = true;
                        this.hexDataTextBox.ShowBits = true;
                        break;
                    }
            }
            // Non-empty data overrides the length box, so entering three words gives length 3.
            // With empty data the previous length stays.
            if (this.hexDataTextBox.Length > 0)
                this.numericUpDownLength.Value = this.hexDataTextBox.Length;
        }

        /// <summary>
        /// Cancelling the close and hiding instead keeps the form alive so the owner can show it
        /// again. The Close button also ends up here.
        /// </summary>
        private void CustomCommand_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Gives the hidden panel the new port list and selects the first entry when there is one.
        /// An empty array leaves the panel's port unchanged.
        /// </summary>
        public void UpdateComPorts(string[] comports)
        {
            comPanel.UpdateSettings(null, comports, null);
            if (comports.Length > 0)
                comPanel.ComPort = comports[0];
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            // Data is required only when the data box is enabled, so read commands and
            // ReportSlaveID pass with no data.
            if (hexDataTextBox.Data.Length == 0 && hexDataTextBox.Enabled)
            {
                MessageBox.Show(this, "You have not entered sufficient data to send!", "Missing data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // Creates a new worker on each click. Every value is read from the controls here
                // on the UI thread, so the worker gets a snapshot. Send stays disabled until the
                // completion handler runs.
                BackgroundWorker bgw = new BackgroundWorker();
                bgw.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
                bgw.RunWorkerAsync(
                    new CustomCommandArgs 
                    {
                        WriteAdress = (ushort)this.numericUpDownWriteAdr.Value,
                        ReadAdress = (ushort)this.numericUpDownStartAdr.Value,
                        Length = (ushort)this.numericUpDownLength.Value,
                        Action = this.comboBoxType.Text,
                        Data = this.hexDataTextBox.Data,
                        Bits = this.hexDataTextBox.Bits,
                        InverterInfo = GetInverterInfo()
                    }
                );
                this.buttonSend.Enabled = false;
            }
        }

        /// <summary>
        /// Builds a new BasicInverterInfo filled by CopySettings from _inverterInfo and replaces
        /// its ID with the spin-box value. The override therefore never changes _inverterInfo
        /// itself.
        /// </summary>
        private IInverterInfo GetInverterInfo()
        {
            ZenvoRia.BasicInverterInfo info = new ZenvoRia.BasicInverterInfo();
            ZenvoRia.BasicInverterInfo.CopySettings(this._inverterInfo, info);
            info.InverterID = (int)this.numericUpDownInverterID.Value;
            return info;
        }

        /// <summary>
        /// After each append, moves the caret to the end and scrolls there so the newest log line
        /// stays visible.
        /// </summary>
        private void textBoxLog_TextChanged(object sender, EventArgs e)
        {
            this.textBoxLog.SelectionStart = this.textBoxLog.Text.Length;
            this.textBoxLog.ScrollToCaret();
            this.textBoxLog.Refresh();
        }

        /// <summary>
        /// Appends to the log on the UI thread; the worker writes its log lines through it.
        /// </summary>
        private void Log(string text)
        {
            if (this.textBoxLog.InvokeRequired)
                this.textBoxLog.Invoke(new Action<string>(Log), text);
            else
                this.textBoxLog.Text += text;
        }

        /// <summary>
        /// e.Result is set to args first so the completion handler always receives it. Success is
        /// set true only after the command call returns.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            CustomCommandArgs args = (CustomCommandArgs)e.Argument;
            e.Result = args;

            // Looks up the port by name. A null result means no known port and leads to the
            // invalid-port error below.
            IWelreLor com = DorriLio.FindPort(args.InverterInfo.ComPort);
            if (com != null)
            {
                // A busy port is left untouched and only the error text is set, so another
                // operation's traffic is not disturbed.
                if (com.IsBusy)
                {
                    args.ErrorText = "COM Port is busy. " + Environment.NewLine + "Please abort select another COM Port or abort operations.";
                    args.ErrorCaption = "COM Port busy";
                }
                else
                {
                    try
                    {
                        // The port is prepared before the master is created, because the master is
                        // built on com.SerialPort.
                        com.ConnectForReading(args.InverterInfo);
                        com.OpenCOMPort();
                        IModbusSerialMaster master = null;
                        // Protocol picks the framing: ASCII selects the ASCII master and any other
                        // value gets RTU.
                        if (args.InverterInfo.Protocol == Protocol.MODBUS_ASCII)
                            master = ModbusSerialMaster.CreateAscii(com.SerialPort);
                        else
                            master = ModbusSerialMaster.CreateRtu(com.SerialPort);
                        // ReadTimeout takes milliseconds, so a TimeOut of 2 gives 2000. Setting
                        // Retries to 0 makes a single failed reply surface at once.
                        master.Transport.ReadTimeout = WelreLor.Globals.TimeOut * 1000;
                        master.Transport.Retries = 0;
                        // The cast keeps only the low byte; the ID box already caps the value at
                        // 247.
                        byte slaveAdr = (byte)args.InverterInfo.InverterID;  
                        ushort startAdr = args.ReadAdress;
                        ushort writeAdr = args.WriteAdress;
                        ushort length = args.Length;
                        // Addresses and length are logged as four hex digits, so a start of 0x10
                        // and length of 2 print as 0x0010 and 0x0002.
                        Log(Environment.NewLine + "Action " + args.Action + " adress: 0x" + startAdr.ToString("X").PadLeft(4, '0') + " length: 0x" + length.ToString("X").PadLeft(4, '0') + " on SlaveID=" + slaveAdr);
                        switch (args.Action)
                        {
                            case "ReadCoils":
                                {
                                    bool[] funcdata = master.ReadCoils(slaveAdr, startAdr, length);
                                    Log(" got ");
                                    foreach (bool db in funcdata)
                                        Log(db ? "1" : "0");
                                    break;
                                }
                            case "ReadDeviceIdentification":
                                {
                                    // This function reuses the two spin boxes: length is sent as
                                    // the read-device-ID code and the start address as the object
                                    // ID, each cut to a byte.
                                    Log(" using length setting as \"Read Device ID\" and start adress as \"Object ID\" ");
                                    DeviceInfoResponse response = master.ReadDeviceIdentification(slaveAdr, (byte)length, (byte)startAdr);
                                    Log(Environment.NewLine + response);
                                    break;
                                }
                            case "ReadDiscreteInputs":
                                {
                                    bool[] funcdata = master.ReadInputs(slaveAdr, startAdr, length);
                                    Log(" got ");
                                    foreach (bool db in funcdata)
                                        Log(db ? "1" : "0");
                                    break;
                                }
                            case "ReadHoldingRegisters":
                                {
                                    ushort[] funcdata = master.ReadHoldingRegisters(slaveAdr, startAdr, length);
                                    Log(" got " + TORLERIOModBus.DataToString(funcdata, length));
                                    break;
                                }
                            case "ReadInputRegisters":
                                {
                                    ushort[] funcdata = master.ReadInputRegisters(slaveAdr, startAdr, length);
                                    Log(" got " + TORLERIOModBus.DataToString(funcdata, length));
                                    break;
                                }
                            case "ReadWriteMultipleRegisters":
                                {
                                    // Reads length registers from startAdr and writes args.Data at
                                    // writeAdr in a single request.
                                    Log(" writing to adress: 0x" + writeAdr.ToString("X") + " data: 0x " + TORLERIOModBus.DataToString(args.Data, length));
                                    ushort[] funcdata = master.ReadWriteMultipleRegisters(slaveAdr, startAdr, length, writeAdr, args.Data);
                                    Log(" got " + TORLERIOModBus.DataToString(funcdata, length));
                                    break;
                                }
                            case "ReportSlaveID":
                                {
                                    // Uses no address or length. The reply bytes are logged twice,
                                    // as two-digit hex (a byte 0x0A shows as 0A) and as ASCII
                                    // text.
                                    byte[] funcdata = master.ReportSlaveID(slaveAdr);
                                    Log(" got data(hex): ");
                                    foreach (byte b in funcdata)
                                        Log(b.ToString("X").PadLeft(2, '0') + " ");
                                    ASCIIEncoding asen = new ASCIIEncoding();
                                    Log(Environment.NewLine + "Data as string: " + asen.GetString(funcdata));
                                    break;
                                }
                            case "WriteMultipleCoils":
                                {
                                    Log(" writing BIT data: ");
                                    foreach (bool db in args.Bits)
                                        Log(db ? "1" : "0");
                                    // The number of coils written equals the bit count from the
                                    // data box, not the value in the length box.
                                    master.WriteMultipleCoils(slaveAdr, startAdr, args.Bits);
                                    break;
                                }
                            case "WriteMultipleRegisters":
                                {
                                    Log(" writing data: 0x " + TORLERIOModBus.DataToString(args.Data, 0xFF));
                                    // The number of registers written comes from the length of
                                    // args.Data, not from the length box.
                                    master.WriteMultipleRegisters(slaveAdr, startAdr, args.Data);
                                    break;
                                }
                            case "WriteSingleCoil":
                                {
                                    Log(" length is locked to 1 bit ");
                                    Log(" writing data: " + args.Bits[0].ToString());
                                    // Only the first entered bit is sent; any further bits are
                                    // ignored.
                                    master.WriteSingleCoil(slaveAdr, startAdr, args.Bits[0]);
                                    break;
                                }
                            case "WriteSingleRegister":
                                {
                                    Log(" length is locked to 1 ");
                                    Log(" writing data: 0x" + args.Data[0].ToString("X").PadLeft(4, '0'));
                                    // Only the first entered word is written; any further words
                                    // are ignored.
                                    master.WriteSingleRegister(slaveAdr, startAdr, args.Data[0]);
                                    break;
                                }
                        }
                        // Reached only when the call returned without throwing, so the port is
                        // marked OK here.
                        com.Status = ComStatus.DONE;
                        args.Success = true;
                    }
                    catch (Exception ex)
                    {
                        // Any exception, whether from opening the port or from the Modbus call, is
                        // logged with its message and marks the port as in error.
                        Log(Environment.NewLine + "Error! " + Environment.NewLine + ex.Message);
                        args.ErrorText = "Communication failed " + Environment.NewLine + "Check log for more details.";
                        args.ErrorCaption = "Communication failed";
                        com.Status = ComStatus.ERROR;
                    }
                    finally
                    {
                        // Runs on success and failure alike, so the port is cleared and closed
                        // after every attempt that got past the busy check.
                        com.ClearCom();
                        com.Close();
                    }
                }
            }
            else
            {
                args.ErrorCaption = "Invalid COM port";
                args.ErrorText = "Invalid COM port specified" + Environment.NewLine + "Please check connection setting for inverter!";
            }
        }

        /// <summary>
        /// Runs after DoWork finishes, and e.Result holds the args set at the start of DoWork. The
        /// failure line ends with the error caption, which tells a busy port, an invalid port and a
        /// failed call apart.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CustomCommandArgs args = (CustomCommandArgs)e.Result;
            if (!args.Success)
            {
                this.textBoxLog.Text += Environment.NewLine + "Command failed!" + (string.IsNullOrEmpty(args.ErrorText) ? "" : " " + args.ErrorCaption);
            }
            // Send is re-enabled here rather than in DoWork, which keeps one command in flight per
            // form.
            this.buttonSend.Enabled = true;
        }

        private void buttonClearLog_Click(object sender, EventArgs e)
        {
            this.textBoxLog.Clear();
        }

        /// <summary>
        /// Keeps the length box matched to the entered data count while typing, so entering two
        /// words sets length 2.
        /// </summary>
        private void hexDataTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.hexDataTextBox.Length > 0)
                this.numericUpDownLength.Value = this.hexDataTextBox.Length;
        }

        /// <summary>
        /// Designer components are disposed only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the event handlers. The hex spin boxes go up
        /// to 0xFFFF. Length starts at 1 with a minimum of 1, and the ID box starts at 1 with a
        /// maximum of 247. The hidden COM panel defaults to 9600 baud, 8 data bits, even parity, one
        /// stop bit and RTU.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomCommandModbus));
            this.groupBox1 = new GroupBox();
            this.labelWriteAdr = new Label();
            this.numericUpDownWriteAdr = new NumericUpDown();
            this.comPanel = new TaldeLix.COMPanel();
            this.hexDataTextBox = new TaldeLix.HexDataTextBox();
            this.label6 = new Label();
            this.numericUpDownLength = new NumericUpDown();
            this.labelStartAdr = new Label();
            this.numericUpDownStartAdr = new NumericUpDown();
            this.label5 = new Label();
            this.label3 = new Label();
            this.numericUpDownInverterID = new NumericUpDown();
            this.label1 = new Label();
            this.comboBoxType = new ComboBox();
            this.buttonClearLog = new Button();
            this.groupBox2 = new GroupBox();
            this.textBoxLog = new TextBox();
            this.buttonSend = new Button();
            this.buttonClose = new Button();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWriteAdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartAdr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterID)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelWriteAdr);
            this.groupBox1.Controls.Add(this.numericUpDownWriteAdr);
            this.groupBox1.Controls.Add(this.comPanel);
            this.groupBox1.Controls.Add(this.hexDataTextBox);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.numericUpDownLength);
            this.groupBox1.Controls.Add(this.labelStartAdr);
            this.groupBox1.Controls.Add(this.numericUpDownStartAdr);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.numericUpDownInverterID);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.comboBoxType);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(243, 349);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // labelWriteAdr
            // 
            this.labelWriteAdr.AutoSize = true;
            this.labelWriteAdr.Location = new Point(28, 139);
            this.labelWriteAdr.Name = "labelWriteAdr";
            this.labelWriteAdr.Size = new Size(53, 13);
            this.labelWriteAdr.TabIndex = 22;
            this.labelWriteAdr.Text = "Write adr:";
            // 
            // numericUpDownWriteAdr
            // 
            this.numericUpDownWriteAdr.Hexadecimal = true;
            this.numericUpDownWriteAdr.Location = new Point(87, 137);
            this.numericUpDownWriteAdr.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDownWriteAdr.Name = "numericUpDownWriteAdr";
            this.numericUpDownWriteAdr.Size = new Size(52, 20);
            this.numericUpDownWriteAdr.TabIndex = 21;
            // 
            // comPanel
            // 
            this.comPanel.AllowTORLERIOProtocol = false;
            this.comPanel.ComBaudRate = 9600;
            this.comPanel.ComDataBits = 8;
            this.comPanel.ComParity = System.IO.Ports.Parity.Even;
            this.comPanel.ComPort = "";
            this.comPanel.ComStopBits = System.IO.Ports.StopBits.One;
            this.comPanel.Location = new Point(6, 156);
            this.comPanel.Name = "comPanel";
            this.comPanel.Protocol = Protocol.MODBUS_RTU;
            this.comPanel.Size = new Size(214, 187);
            this.comPanel.TabIndex = 20;
            this.comPanel.Text = "COM Settings";
            this.comPanel.Visible = false;
            // 
            // hexDataTextBox
            // 
            this.hexDataTextBox.Data = new ushort[0];
            this.hexDataTextBox.DataMaxLength = 0;
            this.hexDataTextBox.Location = new Point(9, 72);
            this.hexDataTextBox.Name = "hexDataTextBox";
            this.hexDataTextBox.Size = new Size(204, 20);
            this.hexDataTextBox.TabIndex = 19;
            this.hexDataTextBox.TextChanged += new EventHandler(this.hexDataTextBox_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new Point(158, 95);
            this.label6.Name = "label6";
            this.label6.Size = new Size(50, 13);
            this.label6.TabIndex = 18;
            this.label6.Text = "Length:";
            // 
            // numericUpDownLength
            // 
            this.numericUpDownLength.Hexadecimal = true;
            this.numericUpDownLength.Location = new Point(161, 111);
            this.numericUpDownLength.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDownLength.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownLength.Name = "numericUpDownLength";
            this.numericUpDownLength.Size = new Size(52, 20);
            this.numericUpDownLength.TabIndex = 17;
            this.numericUpDownLength.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // labelStartAdr
            // 
            this.labelStartAdr.AutoSize = true;
            this.labelStartAdr.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelStartAdr.Location = new Point(84, 95);
            this.labelStartAdr.Name = "labelStartAdr";
            this.labelStartAdr.Size = new Size(60, 13);
            this.labelStartAdr.TabIndex = 16;
            this.labelStartAdr.Text = "Start adr:";
            // 
            // numericUpDownStartAdr
            // 
            this.numericUpDownStartAdr.Hexadecimal = true;
            this.numericUpDownStartAdr.Location = new Point(87, 111);
            this.numericUpDownStartAdr.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDownStartAdr.Name = "numericUpDownStartAdr";
            this.numericUpDownStartAdr.Size = new Size(52, 20);
            this.numericUpDownStartAdr.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new Point(6, 56);
            this.label5.Name = "label5";
            this.label5.Size = new Size(75, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Data (HEX):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(6, 95);
            this.label3.Name = "label3";
            this.label3.Size = new Size(72, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Inverter ID:";
            // 
            // numericUpDownInverterID
            // 
            this.numericUpDownInverterID.Location = new Point(9, 111);
            this.numericUpDownInverterID.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numericUpDownInverterID.Name = "numericUpDownInverterID";
            this.numericUpDownInverterID.Size = new Size(52, 20);
            this.numericUpDownInverterID.TabIndex = 5;
            this.numericUpDownInverterID.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new Size(39, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Type:";
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] {
                "ReadCoils",
                "ReadDeviceIdentification",
                "ReadDiscreteInputs",
                "ReadHoldingRegisters",
                "ReadInputRegisters",
                "ReadWriteMultipleRegisters",
                "ReportSlaveID",
                "WriteMultipleCoils",
                "WriteMultipleRegisters",
                "WriteSingleCoil",
                "WriteSingleRegister"});
            this.comboBoxType.Location = new Point(9, 32);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new Size(199, 21);
            this.comboBoxType.TabIndex = 0;
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // buttonClearLog
            // 
            this.buttonClearLog.Location = new Point(343, 367);
            this.buttonClearLog.Name = "buttonClearLog";
            this.buttonClearLog.Size = new Size(75, 23);
            this.buttonClearLog.TabIndex = 14;
            this.buttonClearLog.Text = "Clear log";
            this.buttonClearLog.UseVisualStyleBackColor = true;
            this.buttonClearLog.Click += new EventHandler(this.buttonClearLog_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxLog);
            this.groupBox2.Location = new Point(263, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(285, 349);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Result";
            // 
            // textBoxLog
            // 
            this.textBoxLog.Dock = DockStyle.Fill;
            this.textBoxLog.Location = new Point(3, 16);
            this.textBoxLog.Margin = new Padding(6);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = ScrollBars.Vertical;
            this.textBoxLog.Size = new Size(279, 330);
            this.textBoxLog.TabIndex = 0;
            this.textBoxLog.TextChanged += new EventHandler(this.textBoxLog_TextChanged);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new Point(180, 367);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new Size(75, 23);
            this.buttonSend.TabIndex = 2;
            this.buttonSend.Text = "Send";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new Point(263, 367);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(74, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // CustomCommandModbus
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(560, 402);
            this.Controls.Add(this.buttonClearLog);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomCommandModbus";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Custom Command Modbus";
            this.FormClosing += new FormClosingEventHandler(this.CustomCommand_FormClosing);
            this.Load += new EventHandler(this.CustomCommand_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWriteAdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartAdr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInverterID)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
