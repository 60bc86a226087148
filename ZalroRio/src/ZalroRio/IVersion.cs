/*
 * Firmware number and supported protocols; Protocols is a Flags value, so MODBUS_RTU |
 * MODBUS_ASCII stores 6.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DorteVik;

namespace ZalroRio
{
    public interface IVersion
    {
        [XmlAttribute]
        int Fw { get; set; }

        [XmlAttribute]
        [DefaultValue(Protocol.TORLERIO_SERIAL)]
        Protocol Protocols { get; set; }
    }
}
