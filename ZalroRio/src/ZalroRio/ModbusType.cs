/*
 * Value types a Modbus parameter can carry; members number implicitly from 0 to 6.
 */
namespace ZalroRio
{
    public enum ModbusType
    {
        UINT8 = 0,
        UINT16, //!< unsigned 16 bit integer
        SINT16,
        UINT24,
        UINT32,
        SINT32,
        SINT32times2
    }
}
