/*
 * Modbus ID, decimal count, value type and raw ushort words for one parameter.
 */
namespace ZalroRio
{
    public interface IModbusParameter
    {
        int ModbusID { get; set; }       
        int ModbusDecimals { get; set; }
        ModbusType ModbusType { get; set; }
        ushort[] ModbusData { get; set; }
    }
}
