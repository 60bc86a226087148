using System;
namespace DorteVik
{
    [Serializable]
    [Flags]
    public enum Protocol
    {
        /// <summary>
        /// The TORLERIO_SERIAL
        /// .
        /// </summary>
        TORLERIO_SERIAL = 1,

        /// <summary>
        /// The MODBUS_RTU
        /// .
        /// </summary>
        MODBUS_RTU = 2,

        /// <summary>
        /// The MODBUS_ASCII
        /// .
        /// </summary>
        MODBUS_ASCII = 4,
    }
}
