// Small stand-in for a Modbus master library, written from its callers (DorteVik's Modbus
// masters and DorriLio's CustomCommandModbus): the error raised when a slave sends an
// exception reply (function code | 0x80).
using System;

namespace Modbus
{
    public class SlaveException : Exception
    {
        private static readonly string[] CodeNames =
        {
            "Unknown", "Illegal function", "Illegal data address", "Illegal data value",
            "Slave device failure", "Acknowledge", "Slave device busy"
        };

        internal SlaveException(byte function, byte exceptionCode)
            : base(string.Format("Slave exception reply to function code {0} (0x{0:X2}): exception code {1} ({2}).",
                function, exceptionCode, CodeNames[exceptionCode < CodeNames.Length ? exceptionCode : 0]))
        {
        }
    }
}
