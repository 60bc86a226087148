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
                string line = "";
                line = r.ReadLine().Trim();
                while (true)
                {
                    line = r.ReadLine().Trim();
                    if (line=="0000")
                        line = r.ReadLine().Trim();
                    if(line == "Download completed")
                    {
                        break;
                    }
                    int zize;
                    zize = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                    size = zize;
                    line = r.ReadLine().Trim();
                    zize = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                    dest = zize;
                    d = new byte[size*2+4];
                    d[0] = (byte)(dest&0xff);
                    d[1] = (byte)(dest >> 8);
                    d[2] = (byte)((((size - 1) & 0xFF)  ) & 0xff);
                    d[3] = (byte)((size - 1) >> 8);
                    line = r.ReadLine();
                    for(int i=0;i<size;i++)
                    {
                        line = r.ReadLine().Trim();
                        zize = Int32.Parse(line, System.Globalization.NumberStyles.HexNumber);
                        d[4 + i * 2] = (byte)(zize&0xff);
                        d[4 + i * 2 + 1] = (byte)(zize >> 8);
                    }
                    ret.Add(new HexData(size, dest, d));
                }
            }

            return ret;
        }
        public static ushort FindValue(List<HexData> data, uint adress)
        {
            foreach(HexData d in data)
            {
                long t = adress - d.Destination;
                if(adress>=d.Destination && t < d.Size)
                {
                    return (ushort)(d.DataBuffer[4 + t * 2] + (d.DataBuffer[4 + t * 2 + 1]<<8));
                }
            }
            return 0;
        }
    }
}
