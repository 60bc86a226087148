/*
 * Builds the broadcast frame that asks units on the network to announce themselves, with the given
 * IP address and port as payload. It fills the same header and field offsets as
 * TORLERIOPacket.GetPacketData, using fixed values. PreparePacket then adds the checksum,
 * scrambling, DLE stuffing and frame markers in the same order.
 */
using System;
using System.Collections.Generic;
using System.Net;


namespace WelreLor
{
    public class NFOTCP
    {
        /// <summary>
        /// Supplies the two clear bytes that seed the keystream; one instance is shared by all
        /// calls.
        /// </summary>
        private static Random rnd = new Random();

        /// <summary>
        /// Danner en TORLERIO opd data pakke i henhold til TORLERIO standard.
        /// </summary>
        /// <param name="ip">Sender IP adresse</param>
        /// <param name="port">Sender port nummer</param>
        /// <returns>opdaget identifcerende pakke som en TORLERIO standard</returns>
        public static byte[] TORLERIO_Discover(IPAddress ip, int port)
        {
            int i;
            List<byte> data = new List<byte>();

            // STX
            data.Add(TORLERIOPacket.STX);

            // Format og type
            data.Add(0x01);

            // random tal
            byte[] rndPayload = new byte[2];
            rnd.NextBytes(rndPayload);
            data.Add(rndPayload[0]);
            data.Add(rndPayload[1]);


            // CRC gemmes plads til her, CRC beregnes først når pakken er færdig.
            data.Add(0x00);
            data.Add(0x00);


            // BroadCast Adress
            for (i = 0; i < 6; i++) data.Add(0xFF);

            // Tom MAC til Discover
            for (i = 0; i < 6; i++) data.Add(0x00);



            // Represents the message to be sent. Some messages 
            // are replies to previous messages. MSbit indicates 
            // whether the message is an answer (“1”) or not (“0”).
            data.Add(0x00);
            // Type bytes with the answer bit clear, followed by message id 1.
            data.Add(0x08);

            // MessageID er ikke vigtig pga. pakken skal ikke indeholde svar
            // bliver sendt. N - Messagen skal ikke vente på svar, P - Vent på svar.
            data.Add(0x00);
            data.Add(0x01);


            // PayloadSize
            data.Add(0x00);
            // The size field is fixed at 6: four IPv4 address bytes plus two port bytes, so ip is
            // expected to be IPv4.
            data.Add(0x06);


            // Payload
            byte[] addr = ip.GetAddressBytes();
            for (i = 0; i < addr.Length; i++)
            {
                data.Add(addr[i]);
            }
            data.Add((byte)(port >> 8));
            // The port goes out big-endian, low 16 bits only; e.g. 5000 gives 0x13, 0x88.
            data.Add((byte)(port & 0xFF));


            PreparePacket(data);

            return data.ToArray();
        }



        /// <summary>
        /// Formatere og Encryptere <see cref="TORLERIOPacket"/> i henold til 
        /// <see cref="TORLERIOPacket"/>.
        /// </summary>
        /// <param name="data">payload at encrypt</param>
        /// <seealso cref="TORLERIOPacket.GetPacketData"/>
        private static void PreparePacket(List<byte> data)
        {
            int i;

            // Der beregnes CRC16 af pakken
            ushort crcsum = 0;
            // The checksum sums the bytes from index 6 on, wrapping at 65536 as TORLERIOPacket
            // does; the result goes big-endian into bytes 4 and 5.
            for (i = 6; i < data.Count; i++) crcsum = (ushort)(crcsum + data[i]);
            data[4] = (byte)(crcsum >> 8);
            data[5] = (byte)(crcsum & 0xFF);


            int seed = data[2];
            int reg = data[3] & 7;

            for (i = 4; i < data.Count; i++)
            {
                data[i] = (byte)(data[i] ^ (seed & 0xFF));
                seed = (seed * TORLERIOPacket.tableA[reg] + TORLERIOPacket.tableB[reg]) & 0xFFFF;
            }


            // Scrambled bytes equal to DLE (0x10) are doubled; then DLE STX (16, 2) is put in
            // front and DLE ETX appended, matching TORLERIOPacket's framing.
            for (i = 0; i < data.Count; i++)
            {
                if (data[i] == TORLERIOPacket.DLE)
                {
                    data.Insert(i, TORLERIOPacket.DLE);
                    i++;
                }
            }

            data.Insert(0, TORLERIOPacket.STX);
            data.Insert(0, TORLERIOPacket.DLE);
            data.Add(TORLERIOPacket.DLE);
            data.Add(TORLERIOPacket.ETX);
        }
    }
}
