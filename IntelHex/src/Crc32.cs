/*
 * Computes a reflected 32-bit CRC bit by bit, without a lookup table: the register starts as all
 * ones and the result is inverted.
 */
namespace IntelHex
{
    public static class Crc32
    {
        public static uint Compute(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
