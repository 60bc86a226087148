/*
 * Converts an Intel HEX file into a DfuSe image file in one pass. It reads the hex records line by
 * line and gathers consecutive data bytes into address runs. It then writes the DfuSe prefix, a
 * single target prefix, one element per run and the DFU suffix into a memory stream. The CRC32 is
 * computed last, over every byte already written, and then appended, so nothing may be written
 * between the suffix fields and the CRC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace TORLERIODfuse
{
    public class STDFUFilesWrapper
    {
        /// <summary>
        /// Written into the DFU suffix as vendor and product IDs; DfuFile.FromFile reads nothing
        /// from the suffix except the CRC.
        /// </summary>
        private const ushort DfuVid = 0x0483;
        private const ushort DfuPid = 0xDF11;
        /// <summary>
        /// Stored zero-padded in the 255-byte target name field, with the named flag written as 1.
        /// </summary>
        private const string TargetName = "Internal Flash";

        /// <summary>
        /// Writes a DfuSe file with one target (alternate setting 0) holding one element per
        /// contiguous run of data in the Intel HEX file.
        /// </summary>
        public static void ConvertHexToDfu(string hexPath, string dfuPath)
        {
            // IntelHex.IntelHEX flattens the file from address 0 (and knows only type 04 records),
            // so the records are read here to keep each segment at its own address.
            List<DfuDataChunk> elements = new List<DfuDataChunk>();
            // Bytes of the run being collected; null until the first data record, with
            // segmentAddress holding the run's start address.
            List<byte> segment = null;
            uint segmentAddress = 0;
            // Upper address bits from the last type 02 or 04 record, added to every data record
            // offset.
            uint baseAddress = 0;

            foreach (string rawLine in File.ReadAllLines(hexPath))
            {
                string line = rawLine.Trim();
                // Skips blank lines, lines not starting with ':' and anything shorter than the 11
                // characters of a record with no data (colon, count, offset, type, checksum).
                if (line.Length < 11 || line[0] != ':')
                    continue;

                // Fixed hex fields: count at chars 1-2, 16-bit offset at chars 3-6, record type at
                // chars 7-8, data from char 9.
                int count = int.Parse(line.Substring(1, 2), NumberStyles.HexNumber);
                uint offset = uint.Parse(line.Substring(3, 4), NumberStyles.HexNumber);
                int type = int.Parse(line.Substring(7, 2), NumberStyles.HexNumber);

                if (type == 0x00)
                {
                    uint address = baseAddress + offset;
                    // A record continues the run only if it starts right after the run's last
                    // byte; e.g. a run at 0x08000000 holding 16 bytes takes a record at
                    // 0x08000010, but a record at 0x08000100 closes the run and starts a new
                    // element.
                    if (segment == null || address != segmentAddress + (uint)segment.Count)
                    {
                        if (segment != null)
                            elements.Add(new DfuDataChunk(segmentAddress, segment.ToArray()));
                        segment = new List<byte>();
                        segmentAddress = address;
                    }
                    for (int i = 0; i < count; i++)
                    {
                        // Data byte i sits at chars 9+2i and 10+2i.
                        segment.Add(byte.Parse(line.Substring(9 + i * 2, 2), NumberStyles.HexNumber));
                    }
                }
                else if (type == 0x01)
                {
                    // End-of-file record: any lines after it are ignored, and the open run is
                    // still saved below.
                    break;
                }
                else if (type == 0x02)
                {
                    // Extended segment address: the 16-bit value times 16, e.g. 1000 gives base
                    // 0x10000.
                    baseAddress = uint.Parse(line.Substring(9, 4), NumberStyles.HexNumber) << 4;
                }
                else if (type == 0x04)
                {
                    // Extended linear address: the value becomes the upper 16 bits, e.g. 0800
                    // gives base 0x08000000; any other record type leaves the base unchanged.
                    baseAddress = uint.Parse(line.Substring(9, 4), NumberStyles.HexNumber) << 16;
                }
            }
            // Saves the last run, since no later gap closed it.
            if (segment != null)
                elements.Add(new DfuDataChunk(segmentAddress, segment.ToArray()));

            uint targetSize = 0;
            foreach (DfuDataChunk element in elements)
            {
                // Each element costs 8 header bytes (address and size) plus its data; e.g. one
                // 1024-byte element gives 1032.
                targetSize += 8 + element.ElementSize;
            }

            MemoryStream stream = new MemoryStream();
            BinaryWriter w = new BinaryWriter(stream);

            // Prefix (11 bytes)
            w.Write(Encoding.ASCII.GetBytes("DfuSe"));
            w.Write((byte)0x01);
            // Image size excludes the suffix: 11 + 274 + 1032 = 1317 for the example above.
            w.Write((uint)(DfuFile.PrefixSize + DfuFile.TargetPrefixSize + targetSize));
            w.Write((byte)1);

            // Target prefix (274 bytes)
            w.Write(Encoding.ASCII.GetBytes("Target"));
            // Alternate setting 0, then the named flag 1.
            w.Write((byte)0);
            w.Write((uint)1);
            byte[] name = new byte[DfuFile.TargetNameSize];
            // Copies the name into a zero-filled buffer so the field is always exactly 255 bytes.
            Encoding.ASCII.GetBytes(TargetName, 0, TargetName.Length, name, 0);
            w.Write(name);
            w.Write(targetSize);
            w.Write((uint)elements.Count);

            // Image elements
            foreach (DfuDataChunk element in elements)
            {
                w.Write(element.ElementAddress);
                w.Write(element.ElementSize);
                w.Write(element.ElementData);
            }

            // Suffix (16 bytes, the CRC last)
            w.Write((ushort)0xFFFF);
            // Suffix field order: device version 0xFFFF, product ID, vendor ID, DFU version, the
            // 'UFD' signature and the suffix length 16.
            w.Write(DfuPid);
            w.Write(DfuVid);
            w.Write((ushort)0x011A);
            w.Write(Encoding.ASCII.GetBytes("UFD"));
            w.Write((byte)DfuFile.SuffixSize);
            // Flushes so ToArray sees every byte written so far; the CRC covers the whole file
            // except its own 4 bytes, which is exactly what DfuFile.FromFile checks.
            w.Flush();
            w.Write(DfuFile.Crc(stream.ToArray()));
            w.Flush();

            // Written before w.Close, because closing the writer also closes the memory stream.
            File.WriteAllBytes(dfuPath, stream.ToArray());
            w.Close();
        }
    }
}
