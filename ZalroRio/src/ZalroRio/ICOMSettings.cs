/*
 * Serial-port settings built from System.IO.Ports types, together with the Protocol value chosen
 * for that link.
 */
using System.IO.Ports;
using DorteVik;

namespace ZalroRio
{
    public interface ICOMSettings
    {
        string ComPort { get; set; }
        Parity ComParity { get; set; }
        StopBits ComStopBits { get; set; }
        int ComDataBits { get; set; }
        int ComBaudRate { get; set; }
        Protocol Protocol { get; set; }
    }
}
