using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TORLERIODfuse
{
    /// <summary>
    /// One image element of a DfuSe file: a start address and the bytes written from there.
    /// </summary>
    public class DfuDataChunk
    {
        public uint ElementAddress;
        public uint ElementSize;
        public byte[] ElementData;

        public DfuDataChunk(uint address, byte[] data)
        {
            ElementAddress = address;
            ElementSize = (uint)data.Length;
            ElementData = data;
        }
    }

    /// <summary>
    /// A DfuSe file: an 11-byte prefix ("DfuSe", version 1, image size, target count), per target
    /// a 274-byte prefix ("Target", alternate setting, named flag, 255-byte name, target size,
    /// element count) followed by its elements (address, size, data), then a 16-byte DFU suffix
    /// ending in a CRC32 over everything before it.
    /// </summary>
    public class DfuFile
    {
        public const int PrefixSize = 11;
        public const int TargetPrefixSize = 274;
        public const int TargetNameSize = 255;
        public const int SuffixSize = 16;

        public List<DfuDataChunk> Data = new List<DfuDataChunk>();

        public uint BootStartAdress;

        public uint TotalElementSize
        {
            get
            {
                uint total = 0;
                foreach (DfuDataChunk chunk in Data)
                {
                    total += chunk.ElementSize;
                }
                return total;
            }
        }

        public static DfuFile FromFile(string filename)
        {
            byte[] file = File.ReadAllBytes(filename);
            if (file.Length < PrefixSize + SuffixSize || Encoding.ASCII.GetString(file, 0, 5) != "DfuSe" || file[5] != 0x01)
            {
                throw new Exception("Not a DfuSe file: " + filename);
            }

            uint crc = BitConverter.ToUInt32(file, file.Length - 4);
            byte[] crcData = new byte[file.Length - 4];
            Array.Copy(file, crcData, crcData.Length);
            if (crc != Crc(crcData))
            {
                throw new Exception("DfuSe file CRC error: " + filename);
            }

            DfuFile ret = new DfuFile();
            BinaryReader r = new BinaryReader(new MemoryStream(file, 0, file.Length - SuffixSize));
            r.ReadBytes(6);
            r.ReadUInt32();                                             // DFU image size
            int targets = r.ReadByte();
            for (int t = 0; t < targets; t++)
            {
                if (Encoding.ASCII.GetString(r.ReadBytes(6)) != "Target")
                {
                    throw new Exception("DfuSe file target " + t + " has no 'Target' signature");
                }
                r.ReadByte();                                           // alternate setting
                r.ReadUInt32();                                         // target named
                r.ReadBytes(TargetNameSize);                            // target name
                r.ReadUInt32();                                         // target size
                uint elements = r.ReadUInt32();
                for (uint i = 0; i < elements; i++)
                {
                    uint address = r.ReadUInt32();
                    uint size = r.ReadUInt32();
                    ret.Data.Add(new DfuDataChunk(address, r.ReadBytes((int)size)));
                }
            }
            r.Close();

            if (ret.Data.Count > 0)
            {
                ret.BootStartAdress = ret.Data[0].ElementAddress;
            }
            return ret;
        }

        /// <summary>
        /// The DFU suffix CRC: CRC-32 without the final inversion.
        /// </summary>
        public static uint Crc(byte[] data)
        {
            return ~IntelHex.Crc32.Compute(data);
        }
    }
}
