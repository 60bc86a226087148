using System;
using System.Text;

namespace DorteVik
{
    public class SIProtocol
    {
        public enum MODE { INHIBIT = 0, STOP, WAIT, SIO, TUNING };
        public enum SMODE { IDLE = 0, PROG, CTRL, DISABLE };

        private static void CheckSum(ref byte[] data, int start)
        {
            byte crc = 0;
            for (int i = 0; i < 11; i++)
            {
                crc = (byte)(crc ^ data[start + i]);
            }
            data[data.Length - 1] = crc;
        }


        public static byte[] SetMode(MODE m, byte adr)
        {
            /*
             * EOT   ADDR STX E    0   0   2   9   =   0   0   0   0   ETX C
             * 0x04  0x21 0x02 0x45 0x30 0x30 0x32 0x39 0x3D 0x30 0x30 0x30 0x30 0x03 0x70 
            */
            byte[] msg = new byte[] { 0x04, 0x21, 0x02, 0x45, 0x30, 0x30, 0x32, 0x39, 0x3d, 0x30, 0x30, 0x30, 0x30, 0x03, 0x00 };
            msg[1] = (byte)(adr + 0x20);
            msg[12] = (byte)((int)m + 0x30);
            CheckSum(ref msg, 3);
            return msg;
        }

        public static byte[] SetSMode(SMODE m, byte adr)
        {
            /*
             * EOT   ADDR STX E    0   0   A   E   =   0   0   0   0   ETX C
             * 0x04  0x21 0x02 0x45 0x30 0x30 0x41 0x45 0x3D 0x30 0x30 0x30 0x30 0x03 0x7F 
            */
            byte[] msg = new byte[] { 0x04, 0x21, 0x02, 0x45, 0x30, 0x30, 0x41, 0x45, 0x3d, 0x30, 0x30, 0x30, 0x30, 0x03, 0x00 };
            msg[1] = (byte)(adr + 0x20);
            msg[12] = (byte)((int)m + 0x30);
            CheckSum(ref msg, 3);
            return msg;
        }

        public static byte[] Enquiry(string id, byte adr)
        {
            byte[] msg = new byte[8];

            msg[0] = 0x04;
            msg[1] = (byte)(adr + 0x20);
            for (int i = 0; i < 5; i++)
                msg[2 + i] = (byte)id[i];
            msg[7] = 0x05;

            return msg;
        }

        public static byte[] Select(string id, short value, byte adr)
        {
            byte[] msg = new byte[15];

            msg[0] = 0x04;
            msg[1] = (byte)(adr + 0x20);
            msg[2] = 0x02;
            for (int i = 0; i < 5; i++)
                msg[3 + i] = (byte)id[i];

            msg[8] = (byte)'=';

            string valAsStr = System.BitConverter.ToString(System.BitConverter.GetBytes(value)).Replace("-", "").ToUpper();
            for (int i = 0; (i < 4) && (i < valAsStr.Length); i++)
                msg[12 - i] = (byte)valAsStr[i];
            byte temp = msg[9];
            msg[9] = msg[10];
            msg[10] = temp;
            temp = msg[11];
            msg[11] = msg[12];
            msg[12] = temp;

            msg[13] = 0x03;

            CheckSum(ref msg, 3);

            return msg;
        }

        public static byte[] ExpectedReply(string id, short value, byte adr)
        {
            byte[] msg = new byte[14];

            msg[0] = (byte)(adr + 0x20);
            msg[1] = 0x02;
            for (int i = 0; i < 5; i++)
                msg[2 + i] = (byte)id[i];

            msg[7] = (byte)'=';

            string valAsStr = System.BitConverter.ToString(System.BitConverter.GetBytes(value)).Replace("-", "").ToUpper();
            for (int i = 0; (i < 4) && (i < valAsStr.Length); i++)
                msg[11 - i] = (byte)valAsStr[i];
            byte temp = msg[8];
            msg[8] = msg[9];
            msg[9] = temp;
            temp = msg[10];
            msg[10] = msg[11];
            msg[11] = temp;

            msg[12] = 0x03;

            CheckSum(ref msg, 2);

            return msg;
        }

        public static byte[] Ack(byte adr)
        {
            byte[] ack = new byte[2];
            ack[0] = (byte)(adr + 0x20);
            ack[1] = 0x06;
            return ack;
        }

        public static byte[] Nak(byte adr)
        {
            byte[] nak = new byte[2];
            nak[0] = (byte)(adr + 0x20);
            nak[1] = 0x15;
            return nak;
        }
    }
}
