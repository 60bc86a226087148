/*
 * Catalogue of known inverter parameters, each pairing a function name, a display name, an ID
 * under the TORLERIO serial protocol and a Modbus ID. Each static property builds a fresh instance
 * on every read, so a caller may change the returned object without affecting later reads, but two
 * reads of the same entry are never reference-equal. The class holds no collection of the entries;
 * they are reached only through these properties.
 */
namespace ZalroRio
{
    public class ParameterFunction
    {     
        /// <summary>
        /// The name string that identifies the function; it can differ from the property name, e.g.
        /// InverterId carries "Adress" and Unit carries "RegUnit", so searches by function name
        /// must use these exact strings.
        /// </summary>
        public string FunctionName { get; set; }
        /// <summary>
        /// Short label for display; it may differ from FunctionName, e.g. FirstError shows
        /// "E-logg-001".
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// ID of the parameter under the TORLERIO serial protocol, held as a string rather than a
        /// number.
        /// </summary>
        public string TORLERIOSerialID { get; set; }
        /// <summary>
        /// Modbus ID as an int; the entries below give it in hexadecimal, e.g. 0x2B0 is 688.
        /// </summary>
        public int ModbusId { get; set; }

        /// <summary>
        /// To add an entry, follow this pattern: a get-only static property returning a newly
        /// initialized instance with all four values set; compare entries by FunctionName or
        /// ModbusId, not by reference.
        /// </summary>
        public static ParameterFunction FWCop { get { return new ParameterFunction() { FunctionName = "FW Cop", DisplayName = "FW Cop", TORLERIOSerialID = "E0075", ModbusId = 0x2B0 }; } }
        public static ParameterFunction FWDsp { get { return new ParameterFunction() { FunctionName = "FW Dsp", DisplayName = "FW DSP", TORLERIOSerialID = "E0076", ModbusId = 0x2B4 }; } }
        /// <summary>
        /// Status and SioErr share ModbusId 0x2A4 but have different serial IDs, so a lookup by
        /// ModbusId alone cannot tell them apart.
        /// </summary>
        public static ParameterFunction Status { get { return new ParameterFunction() { FunctionName = "Status", DisplayName = "Inv St", TORLERIOSerialID = "E00E8", ModbusId = 0x2A4 }; } }
        public static ParameterFunction StatusNoAck { get { return new ParameterFunction() { FunctionName = "StatusNoAck", DisplayName = "InvStNoA", TORLERIOSerialID = "E00E9", ModbusId = 0x2A5 }; } }
        public static ParameterFunction Unit { get { return new ParameterFunction() { FunctionName = "RegUnit", DisplayName = "RegUnit", TORLERIOSerialID = "E000A", ModbusId = 0x3AC }; } }
        public static ParameterFunction Mode { get { return new ParameterFunction() { FunctionName = "Mode", DisplayName = "Mode", TORLERIOSerialID = "E0030", ModbusId = 0x29C }; } }
        public static ParameterFunction HWConfig { get { return new ParameterFunction() { FunctionName = "HW Config", DisplayName = "HW Config", TORLERIOSerialID = "E00C7", ModbusId = 0x52C }; } }
        public static ParameterFunction DigitalSetpoint { get { return new ParameterFunction() { FunctionName = "Digital Setpoint", DisplayName = "Dig Setp", TORLERIOSerialID = "E001E", ModbusId = 0x2A0 }; } }
        public static ParameterFunction FrqAct { get { return new ParameterFunction() { FunctionName = "FrqAct", DisplayName = "FrqAct", TORLERIOSerialID = "E00B6", ModbusId = 0x400 }; } }
        public static ParameterFunction SpdAct { get { return new ParameterFunction() { FunctionName = "SpdAct", DisplayName = "SpdAct", TORLERIOSerialID = "E0094", ModbusId = 0x264 }; } }
        public static ParameterFunction TrqAct { get { return new ParameterFunction() { FunctionName = "TrqAct", DisplayName = "TrqAct", TORLERIOSerialID = "E0097", ModbusId = 0x40C }; } }
        public static ParameterFunction SioErr { get { return new ParameterFunction() { FunctionName = "SioErr", DisplayName = "SioErr", TORLERIOSerialID = "E00AC", ModbusId = 0x2A4 }; } }
        /// <summary>
        /// FirstError's ModbusId 0xC000 is 49152, far above the other entries' values apart from
        /// the two progress entries.
        /// </summary>
        public static ParameterFunction FirstError { get { return new ParameterFunction() { FunctionName = "FirstError", DisplayName = "E-logg-001", TORLERIOSerialID = "E0200", ModbusId = 0xC000 }; } }
        public static ParameterFunction Reset { get { return new ParameterFunction() { FunctionName = "Reset", DisplayName = "Reset", TORLERIOSerialID = "E00E5", ModbusId = 0x2B8 }; } }
        public static ParameterFunction InverterId { get { return new ParameterFunction() { FunctionName = "Adress", DisplayName = "SioAdr", TORLERIOSerialID = "E00A9", ModbusId = 0x3D0 }; } }
        /// <summary>
        /// Offset through Wgain take ModbusIds 0x4A4 to 0x4B8 in steps of 4, one entry per step
        /// with no gaps.
        /// </summary>
        public static ParameterFunction Offset { get { return new ParameterFunction() { FunctionName = "Offset", DisplayName = "Offset", TORLERIOSerialID = "E00B0", ModbusId = 0x4A4 }; } }
        public static ParameterFunction Gain { get { return new ParameterFunction() { FunctionName = "Gain", DisplayName = "Gain", TORLERIOSerialID = "E00D3", ModbusId = 0x4A8 }; } }
        public static ParameterFunction Voff { get { return new ParameterFunction() { FunctionName = "Voff", DisplayName = "Voff", TORLERIOSerialID = "E00D4", ModbusId = 0x4AC }; } }
        public static ParameterFunction Woff { get { return new ParameterFunction() { FunctionName = "Woff", DisplayName = "Woff", TORLERIOSerialID = "E00D5", ModbusId = 0x4B0 }; } }
        public static ParameterFunction Vgain { get { return new ParameterFunction() { FunctionName = "Vgain", DisplayName = "Vgain", TORLERIOSerialID = "E00D6", ModbusId = 0x4B4 }; } }
        public static ParameterFunction Wgain { get { return new ParameterFunction() { FunctionName = "Wgain", DisplayName = "Wgain", TORLERIOSerialID = "E00D7", ModbusId = 0x4B8 }; } }
        public static ParameterFunction FrqSet { get { return new ParameterFunction() { FunctionName = "FrqSet", DisplayName = "FrqSet", TORLERIOSerialID = "E0020", ModbusId = 0x3FC }; } }      
        public static ParameterFunction SpdSet { get { return new ParameterFunction() { FunctionName = "SpdSet", DisplayName = "SpdSet", TORLERIOSerialID = "E0096", ModbusId = 0x25C }; } }
        public static ParameterFunction TrqSet { get { return new ParameterFunction() { FunctionName = "TrqSet", DisplayName = "TrqSet", TORLERIOSerialID = "E0021", ModbusId = 0x408 }; } }
        public static ParameterFunction RegSet { get { return new ParameterFunction() { FunctionName = "RegSet", DisplayName = "RegSet", TORLERIOSerialID = "E004E", ModbusId = 0x410 }; } }
        
        /// <summary>
        /// FwDspProgress and FwGuiProgress use ModbusIds 0xFFFE and 0xFFFF, the two highest 16-bit
        /// values, which no other entry here uses.
        /// </summary>
        public static ParameterFunction FwDspProgress { get { return new ParameterFunction() { FunctionName = "FwDspProgress", DisplayName = "FwDspProgress", TORLERIOSerialID = "EFFFE", ModbusId = 0xFFFE }; } }
        public static ParameterFunction FwGuiProgress { get { return new ParameterFunction() { FunctionName = "FwGuiProgress", DisplayName = "FwGuiProgress", TORLERIOSerialID = "EFFFF", ModbusId = 0xFFFF }; } }
        public static ParameterFunction FwUpdStatus { get { return new ParameterFunction() { FunctionName = "FwUpdStatus", DisplayName = "FwUpdStatus", TORLERIOSerialID = "E0122", ModbusId = 0x65C }; } }
        public static ParameterFunction FwUpdData { get { return new ParameterFunction() { FunctionName = "FwUpdData", DisplayName = "FwUpdData", TORLERIOSerialID = "E012A", ModbusId = 0x660 }; } }

        /// <summary>
        /// Uref, Iref and Fref use ModbusIds 0x498, 0x49C and 0x4F4; the first two are 4 apart and
        /// sit just below Offset at 0x4A4.
        /// </summary>
        public static ParameterFunction Fref { get { return new ParameterFunction() { FunctionName = "Fref", DisplayName = "Fref", TORLERIOSerialID = "E00B8", ModbusId = 0x4F4 }; } }
        public static ParameterFunction Iref { get { return new ParameterFunction() { FunctionName = "Iref", DisplayName = "Iref", TORLERIOSerialID = "E0078", ModbusId = 0x49C }; } }
        public static ParameterFunction Uref { get { return new ParameterFunction() { FunctionName = "Uref", DisplayName = "Uref", TORLERIOSerialID = "E0077", ModbusId = 0x498 }; } }
    }
}
