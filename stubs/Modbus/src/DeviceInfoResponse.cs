// Small stand-in for a Modbus master library, written from its callers (DorriLio's
// CustomCommandModbus): the reply to Read Device Identification (function 0x2B, MEI 0x0E),
// shown to the user through ToString.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Modbus.Data
{
    public class DeviceInfoResponse
    {
        private static readonly string[] ObjectNames =
        {
            "VendorName", "ProductCode", "MajorMinorRevision", "VendorUrl", "ProductName",
            "ModelName", "UserApplicationName"
        };

        private readonly byte _readDeviceIdCode;
        private readonly byte _conformityLevel;
        private readonly bool _moreFollows;
        private readonly byte _nextObjectId;
        private readonly List<KeyValuePair<byte, byte[]>> _objects = new List<KeyValuePair<byte, byte[]>>();

        // reply: 0x2B, 0x0E, code, conformity, more follows, next object ID, count, objects.
        internal DeviceInfoResponse(byte[] reply)
        {
            if (reply.Length < 7 || reply[1] != 0x0E)
                throw new IOException("Malformed Read Device Identification reply.");
            _readDeviceIdCode = reply[2];
            _conformityLevel = reply[3];
            _moreFollows = reply[4] == 0xFF;
            _nextObjectId = reply[5];
            int pos = 7;
            for (int i = 0; i < reply[6]; i++)
            {
                if (pos + 2 > reply.Length || pos + 2 + reply[pos + 1] > reply.Length)
                    throw new IOException("Malformed Read Device Identification reply.");
                byte[] value = new byte[reply[pos + 1]];
                Array.Copy(reply, pos + 2, value, 0, value.Length);
                _objects.Add(new KeyValuePair<byte, byte[]>(reply[pos], value));
                pos += 2 + value.Length;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Read device ID code: {0}, conformity level: 0x{1:X2}, more follows: {2}, next object ID: 0x{3:X2}",
                _readDeviceIdCode, _conformityLevel, _moreFollows ? "yes" : "no", _nextObjectId);
            foreach (KeyValuePair<byte, byte[]> obj in _objects)
            {
                string name = obj.Key < ObjectNames.Length ? ObjectNames[obj.Key] : "Object";
                sb.Append(Environment.NewLine);
                sb.AppendFormat("{0} (0x{1:X2}): {2}", name, obj.Key, Encoding.ASCII.GetString(obj.Value));
            }
            return sb.ToString();
        }
    }
}
