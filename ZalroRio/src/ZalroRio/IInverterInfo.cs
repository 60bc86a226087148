/*
 * Describes one inverter: its ID and firmware plus its serial and protocol settings; the
 * redeclared members hide the inherited ones, and one public property per name satisfies both
 * declarations.
 */
using System.IO.Ports;
using DorteVik;

namespace ZalroRio
{
	public interface IInverterInfo : ICOMSettings, IVersion
    {
	    int InverterID { get; set; }
	    int Fw { get; set; }
        Protocol Protocols { get; set; }
        Protocol Protocol { get; set; }
        string ComPort { get; set; }
        Parity ComParity { get; set; }
        StopBits ComStopBits { get; set; }
        int ComDataBits { get; set; }
        int ComBaudRate { get; set; }
    }
}
