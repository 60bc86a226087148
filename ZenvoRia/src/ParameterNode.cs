/*
 * Models one inverter parameter as an XML-serialized tree leaf. It stores a raw integer Value and
 * exposes it as a scaled RealValue for each protocol. The serial protocol scales by 10^Digits
 * locally, while other protocols go through TORLERIOModBus helpers that work on ModbusData. Min
 * and Max come from XML text or from protocol-dependent defaults, and ParameterOptions can turn
 * raw values into named choices for stepping and display. The global Inverterinfo.Protocol and
 * Inverterinfo.Fw are read throughout. Error and Modified changes refresh the tree status of this
 * node and of every ParameterRef that shares its Function.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ZalroRio;
using DorteVik;
using System.Linq;

namespace ZenvoRia
{
    [Serializable]
    [XmlInclude(typeof(ParameterRef))]
    public class ParameterNode : BaseNode, IParameterNode, IModbusParameter
    {
        #region New and init
        public ParameterNode(string ID, string Name, string Desc, string Range, int Digits, string Unit, bool ReadOnly)
            : this()
        {
            this.ID = ID;
            this.Name = Name;
            this.Description = Desc;
            this.Range = Range;
            this.Digits = Digits;
            this.Unit = Unit;
            this.ReadOnly = ReadOnly;
        }

        public ParameterNode(string ID, string Name, string Desc, string Range, int Digits, string Unit)
            : this(ID, Name, Desc, Range, Digits, Unit, false)
        {
        }

        public ParameterNode(string ID, string Name)
            : this(ID, Name, "", "", 0, "", false)
        {
        }

        /// <summary>
        /// Sets the same values that the [DefaultValue] attributes declare for Step, StepFast,
        /// PROG, TreeIndex and ModbusType, so attributes left out on XML write read back unchanged.
        /// MinXML and MaxXML stay null, so Min and Max use the protocol defaults.
        /// </summary>
        public ParameterNode()
            : base("")
        {
            TreeIndex = -1;
            Step = 1;
            StepFast = 10;
            PROG = true;
            InverterID = 1;
            ID = "";
            Unit = "";
            Description = "";
            ModbusID = 0;
            ModbusDecimals = 0;
            ModbusType = ModbusType.UINT16;
        }

        /// <summary>
        /// Copies from another ParameterNode, and leaves the defaults in place for null or any
        /// other INode type. When Value is assigned, Min/Max are still defaults and the options
        /// list is still empty, so the range check uses default limits. Error is copied afterwards
        /// and overwrites any flag that check raised. ModbusData is cloned, but the new options
        /// list holds the same ParameterOption objects as the source.
        /// </summary>
        public ParameterNode(INode node)
            : this()
        {
            if (node == null || (node as ParameterNode) == null)
                return;

            ParameterNode source = node as ParameterNode;
            this.ID = source.ID;
            this.Name = source.Name;
            this.Format = source.Format;
            this.nextID = source.nextID;
            this.spec24bit = source.spec24bit;
            this.Digits = source.Digits;
            this.Unit = source.Unit;
            this.Value = source.Value;

            this.MaxXML = source.MaxXML;
            this.MinXML = source.MinXML;
            this.Min = source.Min;
            this.Max = source.Max;
            Step = source.Step;
            StepFast = source.StepFast;
            InverterID = source.InverterID;
            ReadOnly = source.ReadOnly;
            Modified = source.Modified;
            Error = source.Error;
            ModbusDecimals = source.ModbusDecimals;
            ModbusID = source.ModbusID;
            ModbusType = source.ModbusType;
            if (source.ModbusData != null)
                ModbusData = (ushort[])source.ModbusData.Clone();

            if (source.ParameterOptions != null)
            {
                ParameterOptions = new List<ParameterOption>();
                foreach (var option in source.ParameterOptions)
                    ParameterOptions.Add(option);
            }
        }
        #endregion

        private bool modified;
        private bool error;
        private int value = 0;
        private string _unit = string.Empty;

        [XmlIgnore]
        public int InverterID { get; set; }

        #region XML values
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        [DefaultValue(NumberFormat.DECIMAL)]
        public NumberFormat Format { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string FWRange { get; set; }

        [XmlAttribute]
        [DefaultValue("")]
        public string nextID { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool PROG { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool CTRL { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool spec24bit { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool Hidden { get; set; }

        /// Max string in gui
        [XmlAttribute("Max")]
        [DefaultValue("32767")]
        public string MaxXML { get; set; }

        /// Min string in gui
        [XmlAttribute("Min")]
        [DefaultValue("-32768")]
        public string MinXML { get; set; }

        /// <summary>
        /// Without Min text, the serial protocol gives 0 for non-decimal formats, short.MinValue
        /// for one-word decimals and int.MinValue when nextID marks a two-word value. Other
        /// protocols ask TORLERIOModBus, passing true for non-decimal (unsigned) formats.
        /// Int64.Parse throws on text that is not a number.
        /// </summary>
        [XmlIgnore]
        public long Min
        {
            get
            {
                if (string.IsNullOrEmpty(MinXML))
                {
                    if (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL)
                    {
                        if (Format != NumberFormat.DECIMAL)
                            return 0;
                        return string.IsNullOrEmpty(nextID) ? short.MinValue : int.MinValue;
                    }

                    return TORLERIOModBus.Min(this, Format != NumberFormat.DECIMAL);
                }
                else
                    return Int64.Parse(MinXML);
            }
            set { MinXML = value.ToString(); }
        }

        /// <summary>
        /// Example for the serial protocol: a HEX parameter with nextID set gets uint.MaxValue
        /// (4294967295), and a DECIMAL one without nextID gets 32767. The setter stores text, so
        /// the value is carried in the "Max" XML attribute.
        /// </summary>
        [XmlIgnore]
        public long Max
        {
            get
            {
                if (string.IsNullOrEmpty(MaxXML))
                {
                    if (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL)
                    {
                        if (Format == NumberFormat.DECIMAL)
                            return string.IsNullOrEmpty(nextID) ? short.MaxValue : int.MaxValue;
                        else
                            return string.IsNullOrEmpty(nextID) ? ushort.MaxValue : uint.MaxValue;
                    }
                    return TORLERIOModBus.Max(this, Format != NumberFormat.DECIMAL);
                }
                else
                    return Int64.Parse(MaxXML);
            }
            set { MaxXML = value.ToString(); }
        }

        [XmlIgnore]
        public int ModbusID { get; set; }

        /// <summary>
        /// Serialized as hex without a prefix, so ModbusID 4660 is written as "1234". Non-hex text
        /// throws on read, and "0" leaves the parameter unsupported on Modbus protocols.
        /// </summary>
        [XmlAttribute("ModbusID")]
        [DefaultValue("0")]
        public string ModbusIDXML
        {
            get { return ModbusID.ToString("X"); }
            set { ModbusID = Int32.Parse(value, System.Globalization.NumberStyles.HexNumber); }
        }

        [XmlIgnore]
        public bool Ignore { get; set; }
        #endregion XML values

        /// Range string in gui
        [DefaultValue("")]
        public string Range { get; set; }

        /// Digits in gui
        [DefaultValue(0)]
        public int Digits { get; set; }

        /// Unit in gui
        [DefaultValue("")]
        public string Unit
        {
            // A unit starting with "?Unit" is resolved at read time from the display text of the
            // root's ParameterFunction.Unit parameter, which may be an option label. When no such
            // parameter exists, the result is "?".
            get
            {
                if (_unit.StartsWith("?Unit"))
                {
                    var pn = (RootNode as BaseNode).GetParameter(ParameterFunction.Unit);
                    return pn == null ? "?" : pn.ToString();
                }

                return _unit;
            }

            set
            {
                _unit = value;
            }
        }

        #region Not documented but existing flags in nfosauron

        [XmlAttribute]
        [DefaultValue(1)]
        public short Step { get; set; }

        [XmlAttribute]
        [DefaultValue(10)]
        public short StepFast { get; set; }

        [XmlAttribute]
        [DefaultValue(-1)]
        public int TreeIndex { get; set; }

        [XmlAttribute]
        [DefaultValue(false)]
        public bool MonitorEnabled { get; set; }

        [XmlIgnore]
        public ushort HighValue
        {
            // Returns the top byte of a 24-bit-special value. For the serial protocol this is bits
            // 24–31 of Value, so 0x05123456 gives 5. Otherwise it is the high byte of
            // ModbusData[1], and 0 when there is no data.
            get
            {
                if (!spec24bit)
                    return 0;
                else if (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL)
                    return (ushort)((Value & 0xFF000000) >>24);
                else
                    return ModbusData == null ? (ushort)0 : (ushort)(ModbusData[1] >> 8);
            }
        }

        /// <summary>
        /// Read from the XML element "HighValue" and used once by the Value setter, which adds it
        /// shifted left by 16 and then resets it to 0.
        /// </summary>
        [DefaultValue(0)]
        [XmlElement("HighValue")]
        public ushort OldHighValue { get; set; }

        #endregion Not documented but existing flags in nfosauron


        /// Default read value from gui
        [DefaultValue(0)]
        public double DefaultValue { get; set; }

        [DefaultValue(0)]
        public virtual int Value
        {
            get { return value; }
            // Merges any pending OldHighValue, so OldHighValue 3 with an assigned 10 stores 10 +
            // 196608 = 196618. The range and option checks test the assigned argument, not the
            // merged result. This setter only ever raises Error; it is cleared through Error =
            // false or Modified = false.
            set
            {
                this.value = value;

                if (OldHighValue > 0)
                {
                    this.value += (OldHighValue << 16);
                    OldHighValue = 0;
                }

                if (value < Min || value > Max)
                    Error = true;
                if (ParameterOptions.Count > 0 && FindOption(value) == null)
                    Error = true;
            }
        }

        /// <summary>
        /// Reads the backing field directly and bypasses any Value override. On a ParameterRef it
        /// therefore returns the ref's own field, not its source's value.
        /// </summary>
        public int ReadValue
        {
            get { return value; }
        }

        #region modbus props
        [DefaultValue(0)]
        public int ModbusDecimals { get; set; }

        [DefaultValue(ModbusType.UINT16)]
        public ModbusType ModbusType { get; set; }

        [DefaultValue(null)]
        public virtual ushort[] ModbusData { get; set; }
        #endregion modbus props

        #region parameter options

        /// <summary>
        /// Serialized as an &lt;Options&gt; element containing one &lt;Option&gt; per entry. An
        /// empty list means the parameter is numeric rather than a choice list.
        /// </summary>
        [XmlArray("Options")]
        [XmlArrayItem("Option", typeof(ParameterOption))]
        public List<ParameterOption> ParameterOptions = new List<ParameterOption>();

        /// <summary>
        /// Returns 0 both for a match at the first option and for no match, so callers that must
        /// tell these apart check FindOption first.
        /// </summary>
        private int FindOptionIndex()
        {
            for (int i = 0; i < ParameterOptions.Count; i++)
                if (Value == ParameterOptions[i].Value)
                    return i;
            return 0;
        }

        /// <summary>
        /// FWRange is a comma-separated list of single versions or "from-to" spans, where a "to" of
        /// 0 means open-ended. For "100,200-0", firmware 100 and 250 pass and 150 fails. Empty text
        /// accepts every firmware, entries with more than one dash are ignored, and non-numeric
        /// parts throw.
        /// </summary>
        public bool InRange(int fw)
        {
            if (string.IsNullOrEmpty(FWRange)) return true;
            string[] ranges = FWRange.Split(new char[] { ',' } );
            foreach (string item in ranges)
	        {
                if (item.Split(new char[] { '-' }).Length == 1)
                {
                    if (fw == Int32.Parse(item))
                        return true;
                }
                else if (item.Split(new char[] { '-' }).Length == 2)
                {
                    int from = Int32.Parse(item.Split(new char[] { '-' })[0]);
                    int to = Int32.Parse(item.Split(new char[] { '-' })[1]);
                    if (fw >= from && (fw <= to || to == 0))
                        return true;
                }
	        }

            return false;
        }

        /// <summary>
        /// Matches on the exact Info text, takes the first hit and assigns the raw Value directly.
        /// An unknown label leaves the value unchanged.
        /// </summary>
        public void SetOption(string option)
        {
            for (int i = 0; i < ParameterOptions.Count; i++)
            {
                if (ParameterOptions[i].Info == option)
                {
                    Value = ParameterOptions[i].Value;
                    return;
                }
            }
        }

        public ParameterOption FindOption(int value)
        {
            for (int i = 0; i < ParameterOptions.Count; i++)
                if (value == ParameterOptions[i].Value)
                    return ParameterOptions[i];
            return null;
        }

        /// <summary>
        /// Needs a non-empty option list. It wraps from the last option to the first, and a value
        /// matching no option moves to the first option. With options 0,1,2 and value 7 it selects
        /// 0. Both protocol representations are written so Value and ModbusData agree.
        /// </summary>
        public void NextOption()
        {
            int index = FindOption(Value) == null ? 0 : FindOptionIndex() + 1;
            if (!(index < ParameterOptions.Count))
                index = 0;
            SetRealValue(Protocol.TORLERIO_SERIAL, ParameterOptions[index].Value);
            SetRealValue(Protocol.MODBUS_ASCII, ParameterOptions[index].Value);
        }

        /// <summary>
        /// Because FindOptionIndex returns 0 when nothing matches, an unmatched value steps back
        /// from index 0 and wraps to the last option. With options 0,1,2 and value 7 it selects 2.
        /// </summary>
        public void PrevOption()
        {
            int index = FindOptionIndex() - 1;
            if (index < 0)
                index = ParameterOptions.Count - 1;
            SetRealValue(Protocol.TORLERIO_SERIAL, ParameterOptions[index].Value);
            SetRealValue(Protocol.MODBUS_ASCII, ParameterOptions[index].Value);
        }

        /// <summary>
        /// Returns null when there are no options, and the first option when Value matches none of
        /// them.
        /// </summary>
        public ParameterOption CurrentOption()
        {
            if (ParameterOptions == null || ParameterOptions.Count == 0)
                return null;
            return ParameterOptions[FindOptionIndex()];
        }

        /// <summary>
        /// Shows the matching option label, or "Undefined value: n" when options exist but none
        /// matches. Otherwise it shows RealValue scaled for the current protocol.
        /// </summary>
        public override string ToString()
        {
            if (ParameterOptions != null && ParameterOptions.Count > 0)
            {
                for (int i = 0; i < ParameterOptions.Count; i++)
                {
                    if (ParameterOptions[i].Value == Value)
                        return ParameterOptions[i].Info;
                }
                return "Undefined value: " + Value;
            }
            return RealValue.ToString();
        }

        /// <summary>
        /// Step is in raw units, converted by ScaleValue. Example: Digits 1, Step 1 and RealValue
        /// 2.5 give 2.6. A step that would leave RealMin..RealMax is dropped rather than clamped,
        /// and Modified is not set here.
        /// </summary>
        public void Increase()
        {
            if (ParameterOptions != null && ParameterOptions.Count > 0)
                NextOption();
            else
            {
                double newval = RealValue + ScaleValue(Step);
                if (newval <= RealMax && newval >= RealMin)
                {
                    SetRealValue(Protocol.TORLERIO_SERIAL, newval);
                    SetRealValue(Protocol.MODBUS_ASCII, newval);
                }
            }
        }

        /// <summary>
        /// Mirrors Increase downward, with the same bounds rule and PrevOption for choice lists.
        /// </summary>
        public void Decrease()
        {
            if (ParameterOptions != null && ParameterOptions.Count > 0)
                PrevOption();
            else
            {
                double newval = RealValue - ScaleValue(Step);
                if (newval <= RealMax && newval >= RealMin)
                {
                    SetRealValue(Protocol.TORLERIO_SERIAL, newval);
                    SetRealValue(Protocol.MODBUS_ASCII, newval);
                }
            }
        }

        /// <summary>
        /// Same as Increase but moves by StepFast, so with the default 10 and Digits 1 it moves
        /// 1.0.
        /// </summary>
        public void IncreaseFast()
        {
            if (ParameterOptions != null && ParameterOptions.Count > 0)
                NextOption();
            else
            {
                double newval = RealValue + ScaleValue(StepFast);
                if (newval <= RealMax && newval >= RealMin)
                {
                    SetRealValue(Protocol.TORLERIO_SERIAL, newval);
                    SetRealValue(Protocol.MODBUS_ASCII, newval);
                }
            }
        }

        /// <summary>
        /// Same as Decrease but moves by StepFast, with the same rule of dropping out-of-range
        /// results.
        /// </summary>
        public void DecreaseFast()
        {
            if (ParameterOptions != null && ParameterOptions.Count > 0)
                PrevOption();
            else
            {
                double newval = RealValue - ScaleValue(StepFast);
                if (newval <= RealMax && newval >= RealMin)
                {
                    SetRealValue(Protocol.TORLERIO_SERIAL, newval);
                    SetRealValue(Protocol.MODBUS_ASCII, newval);
                }
            }
        }
        #endregion parameter options

        /// <summary>
        /// Value encoded for current protocol.
        /// </summary>
        [XmlIgnore]
        public virtual double RealValue
        {
            get { return GetRealValue(Inverterinfo.Protocol); }
            // Writes both the serial and the Modbus representations so that switching protocols
            // shows the same number, then refreshes the tree status without touching Modified.
            set
            {
                SetRealValue(Protocol.TORLERIO_SERIAL, value);
                SetRealValue(Protocol.MODBUS_ASCII, value);
                UpdateTreeNodeStatus();
            }
        }

        /// <summary>
        /// Digits for the current protocol.
        /// </summary>
        [XmlIgnore]
        public int RealDigits
        {
            get
            {
                return (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL) ? Digits : ModbusDecimals;
            }
        }

        /// <summary>
        /// Scaled by Digits whatever the protocol: Min -32768 with Digits 1 gives -3276.8.
        /// </summary>
        [XmlIgnore]
        public double RealMin
        {
            get { return Min / Math.Pow(10, Digits); }
        }

        [XmlIgnore]
        public double RealMax
        {
            get { return Max / Math.Pow(10, Digits); }
        }

        [XmlIgnore]
        public int Bits
        {
            // Serial width is 16 bits, or 32 when nextID joins two words. Modbus widths follow
            // ModbusType, and any type not listed counts as 32.
            get
            {
                if (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL)
                    return string.IsNullOrEmpty(nextID) ? 16 : 32;

                switch(ModbusType)
                {
                    case ModbusType.UINT16: 
                    case ModbusType.SINT16: return 16;
                    case ModbusType.UINT8: return 8;
                    case ModbusType.UINT24: return 24;
                    default: return 32;
                }
            }
        }

        #region overrides
        /// <summary>
        /// Indicate whether parameter objekt is valid for current protocol / fw version.
        /// All objects should implement this. Should include test for FW and protocol.
        /// </summary>
        [XmlIgnore]
        public override bool Valid
        {
            // Depends on the global firmware and protocol, so the same node can turn valid or
            // invalid without any change to the node itself.
            get { return InRange(Inverterinfo.Fw) && Supported(Inverterinfo.Protocol); }
        }

        [XmlIgnore]
        public override bool Modified
        {
            get
            {
                return modified;
            }
            // Clearing Modified also clears the stored error flag, but Error can still read true
            // while the value is out of range. The node and every ParameterRef with the same
            // Function are then refreshed.
            set
            {
                modified = value;
                if (!modified)
                    error = false;
                UpdateTreeNodeStatus();
                foreach (ParameterRef pr in Siblings)
                    pr.UpdateTreeNodeStatus();
            }
        }

        [XmlIgnore]
        public override bool Error
        {
            // A stored flag or an out-of-range value makes this true, so setting it false cannot
            // hide a bad value.
            get { return error || !IsValueInRange; }
            set
            {
                error = value;
                UpdateTreeNodeStatus();
                foreach (ParameterRef pr in Siblings)
                    pr.UpdateTreeNodeStatus();
            }
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 4; }
        }

        [XmlIgnore]
        public override int SelectedImageIndex
        {
            get { return 4; }
        }

        [XmlIgnore]
        public override INode Parent
        {
            get;
            set;
        }

        [XmlIgnore]
        public override INode RootNode
        {
            // Walks up the Parent chain, so a node without a parent is its own root. The copy
            // constructor's Modified update therefore only searches the new node itself.
            get { return Parent != null ? Parent.RootNode : this; }
        }

        /// <summary>
        /// Returns an empty list when this node is not a T, is invalid, or is hidden while hidden
        /// nodes are excluded. For ASCII format it gathers every parameter in the tree with the
        /// same Function that matches the firmware, including this node if it is in the tree, and
        /// checks firmware only, not protocol. The cast goes through object because T is an
        /// unconstrained generic.
        /// </summary>
        public override List<T> GetParameters<T>(bool excludeHidden)
        {
            List<T> parameters = new List<T>();

            // Handle excluding hidden params
            if (this is T &&
                Valid &&
                (!excludeHidden || !Hidden))
            {
                // Ascii parameters: fetch all parameters with the same Function that are valid for the firmware.
                if (this.Format == NumberFormat.ASCII)
                {
                    var asciiParameters = RootNode.GetAllParameters<ParameterNode>().Where(param => param.Function == this.Function && param.InRange(Inverterinfo.Fw));
                    foreach (ParameterNode node in asciiParameters)
                        parameters.Add((T)(object)node);
                }
                else
                {
                    parameters.Add((T)(object)this);
                }
            }

            return parameters;
        }

        public override List<T> GetAllParameters<T>()
        {
            List<T> list = new List<T>();
            if (this is T)
                list.Add((T)(object)this);
            return list;
        }

        /// <summary>
        /// Modbus protocols need a non-zero ModbusID, the serial protocol needs an ID of exactly 5
        /// characters, and any other protocol is unsupported.
        /// </summary>
        public override bool Supported(Protocol protocol)
        {
            bool result = false;
            switch (protocol)
            {
                case Protocol.MODBUS_ASCII:
                case Protocol.MODBUS_RTU:
                    result = ModbusID > 0;
                    break;

                case Protocol.TORLERIO_SERIAL:
                    result = !string.IsNullOrEmpty(ID) &&
                        ID.Length == 5;
                    break;
            }
            return result;
        }

        /// <summary>
        /// In serial 24-bit mode the top byte is masked off: Value 0x05000123 with Digits 2 gives
        /// 291 / 100 = 2.91. The DefaultValue starting value is replaced in both branches.
        /// </summary>
        public override double GetRealValue(Protocol protocol)
        {
            double value = DefaultValue;
            if (protocol == Protocol.TORLERIO_SERIAL)
            {
                if (spec24bit)
                    value = (Value & 0xFFFFFF) / Math.Pow(10, Digits);
                else
                    value = Value / Math.Pow(10, Digits);
            }
            else
                value = TORLERIOModBus.GetRealValue(this);
            return value;
        }

        /// <summary>
        /// The option check truncates RealValue to int before matching, so it only lines up with
        /// raw option values when Digits is 0. The bounds check compares on the real scale.
        /// </summary>
        public bool IsValueInRange
        {
            get
            {
                if (ParameterOptions.Count > 0 && FindOption((int)RealValue) == null)
                    return false;
                return RealValue >= RealMin && RealValue <= RealMax;
            }
        }

        /// <summary>
        /// Goes through the Value setter, so range checks and OldHighValue merging apply. In serial
        /// 24-bit mode the top byte is kept and only the low 24 bits are replaced: Value 0x05000000
        /// with 2.91 and Digits 2 becomes 0x05000123. Math.Round rounds half to even, so 0.125 with
        /// Digits 2 gives 12.
        /// </summary>
        public override void SetRealValue(Protocol protocol, double value)
        {
            if (protocol == Protocol.TORLERIO_SERIAL)
            {
                if (spec24bit)
                    Value = (int)((Value & 0xFF000000) + (0xFFFFFF & (int)Math.Round(value * Math.Pow(10, Digits))));
                else
                   Value = (int) Math.Round(value * Math.Pow(10, Digits));
            }
            else
            {
                TORLERIOModBus.SetRealValue(this, value);
            }
        }

        /// <summary>
        /// Always scales by Digits, whatever the protocol: 2.5 with Digits 1 gives 25.
        /// </summary>
        public int GetRawValue(double val)
        {
            return (int) Math.Round(val * Math.Pow(10, Digits));
        }

        /// <summary>
        /// Does nothing unless spec24bit is set. For the serial protocol it replaces bits 24–31 of
        /// Value. Otherwise it replaces the high byte of ModbusData[1], keeps the low byte, and
        /// skips when the array has fewer than two entries.
        /// </summary>
        public void SetHighValue(Protocol protocol, ushort val)
        {
            if (!spec24bit) return;
            if (protocol == Protocol.TORLERIO_SERIAL)
                Value = (Value & 0xFFFFFF) + (val << 24);
            else
            {
                if (ModbusData == null || ModbusData.Length < 2)
                    return;
                ModbusData[1] = (ushort)((ModbusData[1] & 0xFF) + (val << 8));
            }
        }

        /// <summary>
        /// Error outranks Modified, which outranks Normal. A modified node also marks the root's
        /// tree node as MODIFIED, but never resets it.
        /// </summary>
        public virtual void UpdateTreeNodeStatus()
        {
            if (TreeNode != null)
            {
                if (Error) TreeNode.SetModifiedStatus(ModifiedStatus.ERROR);
                else if (Modified) TreeNode.SetModifiedStatus(ModifiedStatus.MODIFIED);
                else TreeNode.SetModifiedStatus(ModifiedStatus.NORMAL);
            }
            if (Modified && RootNode != null && RootNode.TreeNode != null)
                RootNode.TreeNode.SetModifiedStatus(ModifiedStatus.MODIFIED);
        }

        /// <summary>
        /// Converts a step in raw units to the real scale of the current protocol: Step 10 with
        /// ModbusDecimals 2 gives 0.1.
        /// </summary>
        private double ScaleValue(double value)
        {
            if (Inverterinfo.Protocol == Protocol.TORLERIO_SERIAL)
                return value / Math.Pow(10, Digits);
            return value / Math.Pow(10, ModbusDecimals);
        }
        #endregion overrides

        #region class internals

        /// <summary>
        /// Rebuilt on every read by scanning the whole tree for ParameterRef nodes with the same
        /// Function. It is empty when Function is empty or there is no root.
        /// </summary>
        private List<ParameterRef> Siblings
        {
            get
            {
                var siblings = new List<ParameterRef>();

                if (RootNode != null && !string.IsNullOrEmpty(Function))
                {
                    foreach (var item in RootNode.GetAllParameters<ParameterRef>())
                    {
                        if (item.Function == this.Function)
                            siblings.Add(item);
                    }
                }
                return siblings;
            }
        }

        #endregion
    }
}
