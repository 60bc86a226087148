/*
 * Parses a plain-text listing of hex numbers into blocks of 16-bit words, each with a start
 * address, and looks words up by address across those blocks. FromFile gives each block a buffer
 * with a four-byte little-endian header (destination, then size minus one) followed by the words
 * low byte first. FindValue reads words back out of that layout.
 */
using System;
using System.Collections.Generic;

namespace IntelHex
{
    public class HexData
    {
        public readonly byte[] DataBuffer;
        public int Size { get; }
        public int Destination { get; }

        public HexData(int size, int dest, byte[] data)
        {
            DataBuffer = data;
            Size = size;
            Destination = dest;
        }

        public static List<HexData> FromFile(string filename)
        {
            List<HexData> ret = new List<HexData>();
            using (System.IO.StreamReader r = new System.IO.StreamReader(filename))
            {
                int size, dest;
                byte[] d;
                // The first line is read and discarded before any block is parsed.
                string line = r.ReadLine().Trim();
                while (true)
                {
                    // If the input ends before the "Download completed" line, ReadLine returns
                    // null and Trim throws.
                    line = r.ReadLine().Trim();
                    // A lone 0000 line before a block's size is skipped.
                    if (line=="0000")
                        line = r.ReadLine().Trim();
                    if(line == "Download completed")
                    {
                        break;
                    }
                    size = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                    line = r.ReadLine().Trim();
                    dest = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                    // For size 0003 and destination 8000, the buffer is 10 bytes and the header is
                    // 00 80 02 00.
                    d = new byte[size*2+4];
                    d[0] = (byte)(dest&0xff);
                    d[1] = (byte)(dest >> 8);
                    d[2] = (byte)((size - 1) & 0xff);
                    d[3] = (byte)((size - 1) >> 8);
                    // One line between the destination and the first word is read and ignored.
                    line = r.ReadLine();
                    for(int i=0;i<size;i++)
                    {
                        line = r.ReadLine().Trim();
                        int word = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                        d[4 + i * 2] = (byte)(word&0xff);
                        d[4 + i * 2 + 1] = (byte)(word >> 8);
                    }
                    ret.Add(new HexData(size, dest, d));
                }
            }

            return ret;
        }
        public static ushort FindValue(List<HexData> data, uint adress)
        {
            foreach(HexData block in data)
            {
                // Blocks are checked in list order and the first block that covers the address
                // wins. For destination 0x8000 and size 3, address 0x8002 gives offset 2 and reads
                // buffer bytes 8 and 9.
                long offset = adress - block.Destination;
                if(adress>=block.Destination && offset < block.Size)
                {
                    return (ushort)(block.DataBuffer[4 + offset * 2] + (block.DataBuffer[4 + offset * 2 + 1]<<8));
                }
            }
            // An address that no block covers returns 0, which looks the same as a stored zero
            // word.
            return 0;
        }
    }
}
