using ZalroRio;
using DorteVik;
using System.IO.Ports;
namespace ZenvoRia
{
    /// <summary>
    /// Changes the defaults to Modbus RTU at 19200 baud, 8 data bits, even parity and one stop bit,
    /// with ModbusCapable, which the base class always reports as false.
    /// </summary>
    public class G3InverterInfo : BasicInverterInfo
    {
        public G3InverterInfo()
        {
            ComBaudRate = 19200;
            ComDataBits = 8;
            ComStopBits = StopBits.One;
            ComParity = Parity.Even;
            Protocol = Protocol.MODBUS_RTU;
            ModbusCapable = true;
        }
    }
}
