/*
 * Holds plain connection and version settings behind the IInverterInfo, ICOMSettings and IVersion
 * interfaces, with TORLERIO_SERIAL at 9600 baud, 7 data bits, even parity and one stop bit as defaults.
 * CopySettings transfers settings between any two IInverterInfo implementations by reflection.
 */
using ZalroRio;
using DorteVik;
using System.IO.Ports;
namespace ZenvoRia
{
    public class BasicInverterInfo : IInverterInfo, ICOMSettings, IVersion
    {
        public int InverterID { get; set; }
        public int Fw { get; set; }
        public Protocol Protocols { get; set; }
        public Protocol Protocol { get; set; }
        /// <summary>
        /// Always reports false, and the setter discards its value, so the assignment in the
        /// constructor has no effect.
        /// </summary>
        public bool ModbusCapable { get { return false; } set { } }

        public string ComPort { get; set; }
        public Parity ComParity { get; set; }
        public StopBits ComStopBits { get; set; }
        public int ComDataBits { get; set; }
        public int ComBaudRate { get; set; }

        public BasicInverterInfo()
        {
            ComBaudRate = 9600;
            ComDataBits = 7;
            ComStopBits = StopBits.One;
            ComParity = Parity.Even;
            Protocol = Protocol.TORLERIO_SERIAL;
            ModbusCapable = true;
        }

        public override string ToString()
        {
            return string.Format("COM: {0} Parity: {1} Stopbits: {2} Databits: {3} Baud: {4}"
                , ComPort, ComParity, ComStopBits, ComDataBits, ComBaudRate);
        }

        public static void CopySettings(IInverterInfo source, IInverterInfo target)
        {
            // Only properties declared on IInverterInfo are copied. Each one is looked up by name
            // on the target's runtime type, so that type must expose a public settable property of
            // the same name.
            foreach (var property in typeof(IInverterInfo).GetProperties())
            {
                target.GetType().GetProperty(property.Name).SetValue(target, property.GetValue(source, null), null);
            }
        }
    }
}
