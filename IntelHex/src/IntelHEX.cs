/*
 * Reads an Intel HEX file into a flat byte image and writes that image back out as 16-byte type-00
 * records addressed from zero, both as strings and as ASCII byte arrays. Gaps between records are
 * filled with 0xFF, and the image is padded with 0xFF to a multiple of 16 bytes. The StringToBytes
 * overload that takes a byte replaces a record's last data byte and recomputes its checksum with
 * CalcCRC.
 */
using System;
using System.Collections.Generic;

namespace IntelHex
{
    public class IntelHEX
    {
        public List<byte[]> DataCommands = new List<byte[]>();
        public List<string> sDataCommands = new List<string>();
        public List<byte> RawData = new List<byte>();
        public static IntelHEX FromFile(string filename)
        {
            IntelHEX ret = new IntelHEX();
            int addr = 0;
            int lineStartAddress = 0;
            int hiAddress = 0;
            using (System.IO.StreamReader r = new System.IO.StreamReader(filename))
            {
                string Line=r.ReadLine();
                while(Line != null)
                {
                    // Lines of nine characters or fewer are ignored, and so are all record types
                    // other than 00 and 04.
                    if(Line.Length>9)
                    {
                        if(Line[0]==':' && Line.Substring(7, 2) == "00")
                        {
                            int size = Int32.Parse(Line.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
                            lineStartAddress = Int32.Parse(Line.Substring(3, 4), System.Globalization.NumberStyles.HexNumber);

                            // Bytes are only appended. A record whose address lies below the bytes
                            // already written is placed at the current end, not at its own
                            // address.
                            while (addr < lineStartAddress + hiAddress)
                            {
                                ret.RawData.Add(0xff);
                                addr++;
                            }

                            for (int q = 0; q < size; q++)
                            {
                                ret.RawData.Add(byte.Parse(Line.Substring(9 + q * 2, 2), System.Globalization.NumberStyles.HexNumber));
                                addr++;
                            }
                        }
                        if(Line[0] == ':' && Line.Substring(7, 2)=="04")
                        {
                            // Only characters 11 to 12 of the data field are used, shifted left by
                            // 16 bits, so a data field of 0001 gives hiAddress 0x10000.
                            hiAddress = Int32.Parse(Line.Substring(11, 2), System.Globalization.NumberStyles.HexNumber) << (4 * 4);
                        }
                    }
                    Line = r.ReadLine();
                }
            }

            while (addr % 16 != 0)
            {
                ret.RawData.Add(0xff);
                addr++;
            }
            string record = "";
            int CRC = 0;
            for (int i = 0; i < ret.RawData.Count; i++)
            {
                if (i % 16 == 0)
                {
                    // The address field is i & 0xFFFF, so it restarts at 0000 after 64 KiB. For i
                    // = 0x20, the record starts ":10002000" and the sum starts at 0x10 + 0x00 +
                    // 0x20 = 0x30.
                    record = ":10" + ((i & 0xffff).ToString("X")).PadLeft(4, '0') + "00";
                    CRC = 0x10 + (i >> 8) + (i & 0xff);
                }
                record += (ret.RawData[i]).ToString("X").PadLeft(2, '0');
                CRC += ret.RawData[i];
                if (i % 16 == 15)
                {
                    // The checksum is the two's complement of the low byte of the sum, so a sum of
                    // 0x130 gives D0. Record type 00 adds nothing to the sum.
                    record += ((0x100 - (CRC & 0xff))&0xff).ToString("X").PadLeft(2,'0');
                    byte[] recordBytes = new byte[record.Length];
                    for (int z = 0; z < record.Length; z++)
                        recordBytes[z] = (byte)record[z];
                    ret.DataCommands.Add(recordBytes);
                    ret.sDataCommands.Add(record);
                }
            }
            // An image of fewer than 80 bytes, which is fewer than five records, is rejected.
            if (ret.DataCommands.Count < 5)
                throw new Exception("Invalid HEX file. No data loaded");
            return ret;
        }

        public static byte[] StringToBytes(string s)
        {
            byte[] ret = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
                ret[i] = (byte)s[i];
            return ret;
        }
        /// <summary>
        /// Sums the hex pairs that follow the leading colon, so the input must not already end in a
        /// checksum. For example, ":0100000012" sums to 0x13 and returns ED.
        /// </summary>
        public static string CalcCRC(string command)
        {
            int crcSum = 0;

            for (int cnt = 1; cnt <= command.Length - 2; cnt += 2)
            {
                crcSum += int.Parse(command.Substring(cnt, 2), System.Globalization.NumberStyles.HexNumber);
            }
            return ((0x100 - (crcSum & 0xff)) & 0xff).ToString("X").PadLeft(2, '0');
        }
        public static byte[] StringToBytes(string s, byte b)
        {
            // This expects a complete record with its checksum. Dropping four characters removes
            // the last data byte and the old checksum.
            s = s.Substring(0, s.Length - 4);
            s += b.ToString("X").PadLeft(2, '0');
            s += CalcCRC(s);
            return StringToBytes(s);
        }
    }
}
