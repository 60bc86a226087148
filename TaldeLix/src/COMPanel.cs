/*
 * Edits the serial settings of an inverter, a monitor or the defaults: port, protocol, baud rate,
 * data bits, parity and stop bits. UpdateSettings fills it (the version limits the protocols that
 * are offered, and AllowTORLERIOProtocol can take the serial protocol away), ApplySettings writes
 * it back. SettingsChanged is raised only on the user's edits, with ProtocolChangedEventArgs when
 * the protocol was changed.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using DorteVik;
using ZalroRio;

namespace TaldeLix
{
    /// <summary>
    /// Keeps no copy of the settings: every property reads or writes its combo box directly, so
    /// besides the controls the only state is the two protocol filter fields and the updating flag.
    /// </summary>
    public class COMPanel : GroupBox
    {
        /// <summary>
        /// The baud rates listed from the start; a different rate coming from settings is appended
        /// to the list by Select rather than refused.
        /// </summary>
        private static readonly int[] baudRates = { 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200 };
        private static readonly int[] dataBits = { 7, 8 };
        /// <summary>
        /// Order in which offered protocols appear in the list; each is a flag tested against
        /// offeredProtocols, so a protocol missing here is never listed by FillProtocols even if
        /// the version offers it.
        /// </summary>
        private static readonly Protocol[] protocols = { Protocol.TORLERIO_SERIAL, Protocol.MODBUS_RTU, Protocol.MODBUS_ASCII };

        private ComboBox comboBoxPort;
        private ComboBox comboBoxProtocol;
        private ComboBox comboBoxBaudRate;
        private ComboBox comboBoxDataBits;
        private ComboBox comboBoxParity;
        private ComboBox comboBoxStopBits;

        /// <summary>
        /// When false, FillProtocols leaves TORLERIO_SERIAL out even if the version offers it.
        /// </summary>
        private bool allowTORLERIOProtocol = true;
        /// <summary>
        /// Protocol flags of the current version; starts with all three, the same set
        /// UpdateSettings uses when no version is given.
        /// </summary>
        private Protocol offeredProtocols = Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU | Protocol.MODBUS_ASCII;

        /// <summary>
        /// Set while code fills the controls, so only the user's edits raise SettingsChanged.
        /// </summary>
        private bool updating = false;

        public event EventHandler SettingsChanged;

        public COMPanel()
        {
            // DropDown, unlike the other rows, lets the user type a port that is not in the list;
            // its TextChanged handler covers both typing and picking.
            comboBoxPort = AddRow("Port", 0, ComboBoxStyle.DropDown);
            comboBoxProtocol = AddRow("Protocol", 1, ComboBoxStyle.DropDownList);
            comboBoxBaudRate = AddRow("Baud rate", 2, ComboBoxStyle.DropDownList);
            comboBoxDataBits = AddRow("Data bits", 3, ComboBoxStyle.DropDownList);
            comboBoxParity = AddRow("Parity", 4, ComboBoxStyle.DropDownList);
            comboBoxStopBits = AddRow("Stop bits", 5, ComboBoxStyle.DropDownList);

            // The lists are filled under updating and before any handler is attached below, so
            // building the panel never raises SettingsChanged.
            updating = true;
            foreach (int b in baudRates)
                comboBoxBaudRate.Items.Add(b);
            foreach (int d in dataBits)
                comboBoxDataBits.Items.Add(d);
            foreach (Parity p in new Parity[] { Parity.None, Parity.Odd, Parity.Even, Parity.Mark, Parity.Space })
                comboBoxParity.Items.Add(p);
            foreach (StopBits s in new StopBits[] { StopBits.One, StopBits.OnePointFive, StopBits.Two })
                comboBoxStopBits.Items.Add(s);
            FillProtocols();
            updating = false;

            comboBoxPort.TextChanged += new EventHandler(Settings_Changed);
            // The protocol row has its own handler so that a protocol change reaches listeners as
            // ProtocolChangedEventArgs instead of EventArgs.Empty.
            comboBoxProtocol.SelectedIndexChanged += new EventHandler(Protocol_Changed);
            comboBoxBaudRate.SelectedIndexChanged += new EventHandler(Settings_Changed);
            comboBoxDataBits.SelectedIndexChanged += new EventHandler(Settings_Changed);
            comboBoxParity.SelectedIndexChanged += new EventHandler(Settings_Changed);
            comboBoxStopBits.SelectedIndexChanged += new EventHandler(Settings_Changed);

            // Height 187 leaves room under the last row: row 5's combo box starts at 20 + 5 * 27 =
            // 155 and ends at 176.
            this.Size = new Size(214, 187);
        }

        /// <summary>
        /// Places a caption and a combo box on the given row, rows 27 pixels apart, with the label
        /// 3 pixels lower than its combo box; row 2 puts the combo box at y 74 and the label at y
        /// 77.
        /// </summary>
        private ComboBox AddRow(string caption, int row, ComboBoxStyle style)
        {
            Label label = new Label();
            label.Text = caption;
            label.Location = new Point(8, 23 + row * 27);
            label.Size = new Size(70, 15);
            Controls.Add(label);

            ComboBox combo = new ComboBox();
            combo.DropDownStyle = style;
            combo.Location = new Point(80, 20 + row * 27);
            combo.Size = new Size(120, 21);
            // Anchored right so the combo boxes widen with the group box while the captions keep
            // their size.
            combo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(combo);
            return combo;
        }

        /// <summary>
        /// Offers the protocols of the version that AllowTORLERIOProtocol leaves, keeping the
        /// selected one if it is still offered.
        /// </summary>
        private void FillProtocols()
        {
            // Clearing the items drops the selection, so it is read before and set again after the
            // refill; every caller sets updating around this call so the selection change raises
            // no SettingsChanged.
            object selected = comboBoxProtocol.SelectedItem;
            comboBoxProtocol.Items.Clear();
            foreach (Protocol p in protocols)
            {
                // A protocol is offered when any of its flag bits is set in offeredProtocols.
                if ((offeredProtocols & p) == 0)
                    continue;
                if (p == Protocol.TORLERIO_SERIAL && !allowTORLERIOProtocol)
                    continue;
                comboBoxProtocol.Items.Add(p);
            }
            if (selected != null)
                comboBoxProtocol.SelectedItem = selected;
        }

        /// <summary>
        /// Adds a value missing from the list before selecting it, so a stored setting outside the
        /// fixed lists still shows: a baud rate of 14400 is appended after 115200 and selected.
        /// Boxed values compare with Equals, so a listed int is not added twice.
        /// </summary>
        private static void Select(ComboBox combo, object value)
        {
            if (!combo.Items.Contains(value))
                combo.Items.Add(value);
            combo.SelectedItem = value;
        }

        /// <summary>
        /// Handler of the port, baud rate, data bits, parity and stop bits rows; drops the events
        /// that code causes while updating is set.
        /// </summary>
        private void Settings_Changed(object sender, EventArgs e)
        {
            if (!updating && SettingsChanged != null)
                SettingsChanged(this, EventArgs.Empty);
        }

        private void Protocol_Changed(object sender, EventArgs e)
        {
            if (!updating && SettingsChanged != null)
                SettingsChanged(this, new ProtocolChangedEventArgs());
        }

        /// <summary>
        /// Refilling the protocol list under updating keeps this change from raising
        /// SettingsChanged, even when the shown protocol changes.
        /// </summary>
        public bool AllowTORLERIOProtocol
        {
            get { return allowTORLERIOProtocol; }
            set
            {
                updating = true;
                allowTORLERIOProtocol = value;
                FillProtocols();
                updating = false;
            }
        }

        public string ComPort
        {
            get { return comboBoxPort.Text; }
            set
            {
                updating = true;
                // Setting Text fires TextChanged, which updating keeps from reaching
                // SettingsChanged.
                comboBoxPort.Text = value;
                updating = false;
            }
        }

        public Protocol Protocol
        {
            // With nothing selected this reads as TORLERIO_SERIAL rather than failing the cast.
            get { return comboBoxProtocol.SelectedItem is Protocol ? (Protocol)comboBoxProtocol.SelectedItem : Protocol.TORLERIO_SERIAL; }
            set
            {
                updating = true;
                Select(comboBoxProtocol, value);
                updating = false;
            }
        }

        public int ComBaudRate
        {
            // Reads 0 when nothing is selected, and ApplySettings writes that 0 into the settings;
            // ComDataBits does the same.
            get { return comboBoxBaudRate.SelectedItem is int ? (int)comboBoxBaudRate.SelectedItem : 0; }
            set
            {
                updating = true;
                Select(comboBoxBaudRate, value);
                updating = false;
            }
        }

        public int ComDataBits
        {
            get { return comboBoxDataBits.SelectedItem is int ? (int)comboBoxDataBits.SelectedItem : 0; }
            set
            {
                updating = true;
                Select(comboBoxDataBits, value);
                updating = false;
            }
        }

        public Parity ComParity
        {
            get { return comboBoxParity.SelectedItem is Parity ? (Parity)comboBoxParity.SelectedItem : Parity.None; }
            set
            {
                updating = true;
                Select(comboBoxParity, value);
                updating = false;
            }
        }

        public StopBits ComStopBits
        {
            get { return comboBoxStopBits.SelectedItem is StopBits ? (StopBits)comboBoxStopBits.SelectedItem : StopBits.One; }
            set
            {
                updating = true;
                Select(comboBoxStopBits, value);
                updating = false;
            }
        }

        /// <summary>
        /// Lists the ports and offers the protocols of the version (all of them without one), then
        /// shows the settings; with no settings the shown values stay. Raises no SettingsChanged.
        /// </summary>
        public void UpdateSettings(ICOMSettings settings, string[] ports, IVersion version)
        {
            // Everything here runs under updating, so filling the panel from settings never raises
            // SettingsChanged.
            updating = true;
            // The port text is saved before the list is replaced and restored after, so a typed
            // port survives a refresh when settings is null.
            string port = comboBoxPort.Text;
            comboBoxPort.Items.Clear();
            // A null ports array leaves the list empty; the box still accepts a typed port.
            if (ports != null)
                comboBoxPort.Items.AddRange(ports);
            comboBoxPort.Text = port;

            // A null version offers all three protocols; otherwise the version's Protocols flags
            // decide what FillProtocols lists.
            offeredProtocols = version == null ? Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU | Protocol.MODBUS_ASCII : version.Protocols;
            FillProtocols();

            if (settings != null)
            {
                comboBoxPort.Text = settings.ComPort;
                // Select appends a stored protocol that the offered list lacks, so the saved
                // setting shows even when the version does not offer it.
                Select(comboBoxProtocol, settings.Protocol);
                Select(comboBoxBaudRate, settings.ComBaudRate);
                Select(comboBoxDataBits, settings.ComDataBits);
                Select(comboBoxParity, settings.ComParity);
                Select(comboBoxStopBits, settings.ComStopBits);
            }
            updating = false;
        }

        /// <summary>
        /// Writes what the controls show, including the getters' fallbacks such as baud rate 0 with
        /// nothing selected; settings must not be null.
        /// </summary>
        public void ApplySettings(ICOMSettings settings)
        {
            settings.ComPort = ComPort;
            settings.Protocol = Protocol;
            settings.ComBaudRate = ComBaudRate;
            settings.ComDataBits = ComDataBits;
            settings.ComParity = ComParity;
            settings.ComStopBits = ComStopBits;
        }

        /// <summary>
        /// Compares field by field; port names compare exactly, so COM3 and com3 differ. True means
        /// ApplySettings would change something.
        /// </summary>
        public bool SettingsDiffer(ICOMSettings settings)
        {
            return settings.ComPort != ComPort
                || settings.Protocol != Protocol
                || settings.ComBaudRate != ComBaudRate
                || settings.ComDataBits != ComDataBits
                || settings.ComParity != ComParity
                || settings.ComStopBits != ComStopBits;
        }
    }
}
