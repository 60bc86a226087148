// Small stand-in for a Modbus master library, written from its callers (DorteVik's Modbus
// masters and DorriLio's CustomCommandModbus): sends a request over a SerialPort in RTU or
// ASCII framing and reads the reply, with timeouts and retries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;

namespace Modbus.Device
{
    public class ModbusSerialTransport
    {
        private readonly SerialPort _port;
        private readonly bool _ascii;

        internal ModbusSerialTransport(SerialPort port, bool ascii)
        {
            _port = port;
            _ascii = ascii;
            // Both timeouts start at 1000 ms here. In NModbus the serial transport's ReadTimeout
            // and WriteTimeout are the SerialPort's own, which default to infinite.
            ReadTimeout = 1000;
            WriteTimeout = 1000;
        }

        // Milliseconds to wait for a whole reply; writers set none, so it starts finite.
        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        // Extra tries after a failed one (timeout or garbled reply).
        public int Retries { get; set; }

        // Sends the request PDU (function code and data) and returns the reply PDU.
        internal byte[] Exchange(byte slave, byte[] pdu)
        {
            // Retries starts at 0 in this stub, so one failure ends the exchange unless a caller
            // raises it. NModbus's transport defaults to 3 retries.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    _port.DiscardInBuffer();
                    _port.WriteTimeout = WriteTimeout;
                    byte[] frame = _ascii ? AsciiFrame(slave, pdu) : RtuFrame(slave, pdu);
                    _port.Write(frame, 0, frame.Length);
                    DateTime deadline = DateTime.UtcNow.AddMilliseconds(ReadTimeout);
                    byte[] reply = _ascii ? ReadAscii(deadline) : ReadRtu(deadline);
                    if (reply[0] != slave)
                        throw new IOException(string.Format("Modbus reply from slave {0}, expected {1}.", reply[0], slave));
                    if (reply[1] == (pdu[0] | 0x80))
                        throw new SlaveException(pdu[0], reply[2]);
                    if (reply[1] != pdu[0])
                        throw new IOException(string.Format("Modbus reply has function code 0x{0:X2}, expected 0x{1:X2}.", reply[1], pdu[0]));
                    byte[] result = new byte[reply.Length - 1];
                    Array.Copy(reply, 1, result, 0, result.Length);
                    return result;
                }
                catch (Exception e) when (e is IOException || e is TimeoutException)
                {
                    if (attempt >= Retries)
                        throw;
                }
            }
        }

        // Reads as many bytes as the function code says the reply holds; returns it without CRC.
        private byte[] ReadRtu(DateTime deadline)
        {
            List<byte> f = new List<byte>();
            Read(f, 2, deadline);
            if ((f[1] & 0x80) != 0)
                Read(f, 1, deadline);
            else if (f[1] == 0x05 || f[1] == 0x06 || f[1] == 0x0F || f[1] == 0x10)
                Read(f, 4, deadline);
            else if (f[1] == 0x2B)
            {
                Read(f, 6, deadline);
                int objects = f[7];
                for (int i = 0; i < objects; i++)
                {
                    Read(f, 2, deadline);
                    Read(f, f[f.Count - 1], deadline);
                }
            }
            else
            {
                Read(f, 1, deadline);
                Read(f, f[2], deadline);
            }
            Read(f, 2, deadline);
            ushort crc = Crc(f, f.Count - 2);
            if (f[f.Count - 2] != (byte)crc || f[f.Count - 1] != (byte)(crc >> 8))
                throw new IOException("Modbus RTU reply has a bad CRC.");
            f.RemoveRange(f.Count - 2, 2);
            return f.ToArray();
        }

        // Skips up to ':', reads to LF, decodes the hex; returns the frame without LRC.
        private byte[] ReadAscii(DateTime deadline)
        {
            List<byte> text = new List<byte>();
            do
            {
                text.Clear();
                Read(text, 1, deadline);
            } while (text[0] != ':');
            text.Clear();
            while (text.Count == 0 || text[text.Count - 1] != '\n')
                Read(text, 1, deadline);
            string hex = Encoding.ASCII.GetString(text.ToArray()).TrimEnd('\r', '\n');
            if (hex.Length < 8 || hex.Length % 2 != 0)
                throw new IOException("Garbled Modbus ASCII reply.");
            byte[] f = new byte[hex.Length / 2];
            for (int i = 0; i < f.Length; i++)
            {
                if (!byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out f[i]))
                    throw new IOException("Garbled Modbus ASCII reply.");
            }
            if (Lrc(f, f.Length - 1) != f[f.Length - 1])
                throw new IOException("Modbus ASCII reply has a bad LRC.");
            Array.Resize(ref f, f.Length - 1);
            return f;
        }

        private void Read(List<byte> frame, int count, DateTime deadline)
        {
            byte[] buffer = new byte[count];
            int got = 0;
            while (got < count)
            {
                int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0)
                    throw new TimeoutException("No complete Modbus reply within " + ReadTimeout + " ms.");
                _port.ReadTimeout = left;
                got += _port.Read(buffer, got, count - got);
            }
            frame.AddRange(buffer);
        }

        private static byte[] RtuFrame(byte slave, byte[] pdu)
        {
            List<byte> f = new List<byte>();
            f.Add(slave);
            f.AddRange(pdu);
            ushort crc = Crc(f, f.Count);
            f.Add((byte)crc);
            f.Add((byte)(crc >> 8));
            return f.ToArray();
        }

        private static byte[] AsciiFrame(byte slave, byte[] pdu)
        {
            List<byte> f = new List<byte>();
            f.Add(slave);
            f.AddRange(pdu);
            f.Add(Lrc(f, f.Count));
            StringBuilder sb = new StringBuilder(":");
            foreach (byte b in f)
                sb.Append(b.ToString("X2"));
            sb.Append("\r\n");
            return Encoding.ASCII.GetBytes(sb.ToString());
        }

        // CRC-16/Modbus: init 0xFFFF, reflected polynomial 0xA001; sent low byte first.
        private static ushort Crc(IList<byte> data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
            }
            return crc;
        }

        // Two's complement of the byte sum.
        private static byte Lrc(IList<byte> data, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += data[i];
            return (byte)(-sum);
        }
    }
}
