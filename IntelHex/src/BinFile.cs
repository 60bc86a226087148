/*
 * Reads a binary image and returns two 16-bit values, major and minor, each stored at a fixed word
 * address as a big-endian pair of bytes.
 */
using System;
using System.IO;


namespace IntelHex
{
    public class BinFile {
        private const int DspFwMajorVersionAdress = 0x3F7F7E;
        private const int DspFwMinorVersionAdress = 0x3F7F7F;
        private const int DspBaseAdress = 0x3E8000;
        private const int DspMajorVersionFileAdress = 0xFF7E;
        private const int DspMinorVersionFileAdress = 0xFF7F;
        public static Tuple<int, int> GetVersions(String filePath) {
            Byte[] data = System.IO.File.ReadAllBytes(filePath);
            // A word address is doubled to give a byte offset, so 0xFF7E reads the high byte at
            // 0x1FEFC and the low byte at 0x1FEFD; a shorter file throws IndexOutOfRangeException.
            int major = data[DspMajorVersionFileAdress * 2 + 1] + (data[DspMajorVersionFileAdress * 2] << 8);
            int minor = data[DspMinorVersionFileAdress * 2 + 1] + (data[DspMinorVersionFileAdress * 2] << 8);
            return Tuple.Create(major,minor);
        }
    }
}
