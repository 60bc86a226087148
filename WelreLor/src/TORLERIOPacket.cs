/*
 * Turns packet objects into framed byte streams and back again. To send, GetPacketData lays out a
 * header, the addresses, type, id and payload. PreparePacket then writes an additive checksum,
 * scrambles everything from byte 4 on with a keystream seeded by two random header bytes, doubles
 * every DLE byte and wraps the result in DLE STX … DLE ETX. To receive, a caller can test its
 * buffer with PacketReady and then pass it to the List constructor. That constructor cuts one
 * frame off the front of the buffer, undoes the stuffing and scrambling with the same tables, and
 * reads the fields back at fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace WelreLor
{
    public class TORLERIOPacket
    {
        #region const

        /// <summary>
        /// DLE STX opens a frame and DLE ETX closes it; a DLE inside the frame is sent twice, so it
        /// is never read as either marker.
        /// </summary>
        public const byte DLE = 16;
        public const byte STX = 2;
        public const byte ETX = 3;

        #endregion

        #region member

        /// <summary>
        /// Answer flag, carried as the top bit of the first message type byte.
        /// </summary>
        bool anwser;
        /// <summary>
        /// Six bytes, copied from the field constructor or read from offset 6 of a received frame.
        /// </summary>
        byte[] destMAC = new byte[6];
        private int messageid = 0;
        NFOMessageTypes messagetype;
        byte[] payload = new byte[0];
        /// <summary>
        /// Supplies the two clear header bytes that choose the keystream on each GetPacketData
        /// call, so the same packet sent twice is scrambled differently.
        /// </summary>
        System.Random rnd = new Random();
        /// <summary>
        /// Only filled when a frame is parsed; a packet built from fields sends the six zero bytes
        /// this initializer creates.
        /// </summary>
        byte[] sendMAC = new byte[6];

        #endregion

        #region Constructors

        /// <summary>
        /// Opretter et pakke objekt ud af byte array.
        /// </summary>
        /// <param name="data">rå data som pakket skal dannes ud af.</param>
        public TORLERIOPacket(byte[] data) : this(new List<byte>(data))
        {
        }

        /// <summary>
        /// Opretter et Pakke objekt udaf liste af byte.
        /// </summary>
        /// <param name="data">liste af rå data som pakke skal dannes ud af.</param>
        public TORLERIOPacket(List<byte> data)
        {
            #region pakke formatering

            // her bliver listen af byte skåret til hvis der er modtaget en fuld pakke
            // listen data indeholder alle data modtaget. Det kan være at dataen er flere
            // pakker. Derfor skal der ikke bruges alt data  for at danne  en pakke eller
            // det behøver ikke være en hel pakke modtaget til at danne et pakke objekt.

            int i;
            // Stays null when the buffer holds no DLE ETX pair; the first RemoveRange below then
            // throws and the catch fills in defaults.
            List<byte> frame = null;

            for ( i = 0; i < data.Count - 1 && i + 1 < data.Count; i++ )
            {
                // The first DLE ETX pair ends the frame; a doubled DLE is data and is stepped
                // over. Everything up to and including it is
                // taken out of the caller's list, so the rest of a buffer holding several frames
                // is left for the next call. The byte[] constructor passes a new list, so its
                // array is not changed.
                if ( data[i] == DLE && data[i + 1] == DLE )
                    i++;
                else if ( data[i] == DLE && data[i + 1] == ETX )
                {
                    frame = data.GetRange(0, i + 2);
                    data.RemoveRange(0, i + 2);
                    break;
                }
            }

            try
            {
                // der skal skæres i beggen ende for at se hvad den indeholder.
                frame.RemoveRange(0, 2);
                // After dropping DLE STX at the front and DLE ETX at the end, index 0 is the clear
                // STX byte written by GetPacketData, so these offsets match the ones used when
                // building.
                frame.RemoveRange(frame.Count - 2, 2);

                // fjerne dle toget i pakken igen.
                for ( i = 0; i < frame.Count; i++ )
                {
                    // Removing the first byte of a doubled DLE moves the second into position i,
                    // and the loop's i++ then steps past it, so a DLE DLE pair becomes one DLE.
                    if ( frame[i] == DLE )
                    {
                        frame.RemoveAt(i);
                    }
                }
                #endregion

                #region XOR decoding

                // Bytes 2 and 3 were left in clear, so the same keystream can be rebuilt, and
                // XORing with it again restores the bytes. Example: byte 2 = 5 and byte 3 = 0x0B
                // give reg 3, so byte 4 is XORed with 5. The next seed is (5 * 2835 + 7951) &
                // 0xFFFF = 22126 = 0x566E, and its low byte 0x6E goes onto byte 5.
                int seed = frame[2];
                int reg = frame[3] & 7;

                for (i = 4; i < frame.Count; i++)
                {
                    frame[i] = (byte)(frame[i] ^ (seed & 0xFF));
                    seed = (seed * tableA[reg] + tableB[reg]) & 0xFFFF;
                }

                #endregion

                #region unpack payload

                for ( i = 0; i < 6; i++ ) destMAC[i] = frame[6 + i];
                for ( i = 0; i < 6; i++ ) sendMAC[i] = frame[12 + i];

                // The type is 15 bits: the low seven bits of byte 18 give the high part and byte
                // 19 the low part, while bit 7 of byte 18 is the answer flag. Example: 0x81, 0x08
                // give type 0x0108 with anwser true.
                messagetype = (NFOMessageTypes)(((frame[18] & 0x7F) << 8) + frame[19]);
                anwser = (frame[18] & 0x80) == 0x80;
                messageid = (frame[20] << 8) + frame[21];

                // The size is read from the frame itself; if it claims more bytes than the frame
                // holds, the index below runs past the list and the catch takes over.
                int payloadSize = (frame[22] << 8) + frame[23];
                payload = new byte[payloadSize];
                for ( i = 0; i < payloadSize; i++ )
                {
                    payload[i] = frame[24 + i];
                }
                #endregion
            }
            catch
            {
                // Any failure while parsing, including a missing frame, leaves an empty payload,
                // id 0 and the discover type; the addresses and anwser keep whatever was written
                // before the failure.
                payload = new byte[0];
                messageid = 0;
                MessageType = NFOMessageTypes.MSG_NFO_DISCOVER;
            }
        }

        /// <summary>
        /// Danner et pakke objekt i henhold til parametreene.
        /// </summary>
        /// <param name="destMac">modtagerens MAC adresse.</param>
        /// <param name="t">the message type.</param>
        /// <param name="anwser">see notes.</param>
        /// <param name="messageid">message number.</param>
        /// <remarks>see more 'TORLERIOPacket'</remarks>
        public TORLERIOPacket( byte[] destMac, NFOMessageTypes t, bool anwser, int messageid )
        {
            // The payload starts empty and the sender address stays zero until set; destMac needs
            // at least six bytes, and only the first six are copied.
            this.anwser = anwser;
            this.messageid = messageid;
            this.messagetype = t;

            for ( int i = 0; i < 6; i++ ) destMAC[i] = destMac[i];
        }

        #endregion

        #region methods

        /// <summary>
        ///  dannes fuld pakke af data som der kan sendes af en TORLERIO enhed.
        /// </summary>
        /// <returns>data array</returns>
        public byte[] GetPacketData()
        {
            int i;
            List<byte> data = new List<byte>();

            // STX
            data.Add(STX);

            // Format og type
            data.Add(0x01);

            // random tal
            byte[] rndPayload = new byte[2];
            // A new pair is drawn on every call; PreparePacket reads them back as the seed and the
            // table index, and they stay unscrambled.
            rnd.NextBytes(rndPayload);
            data.Add(rndPayload[0]);
            data.Add(rndPayload[1]);


            // CRC gemmes plads til her, CRC beregnes først når pakken er færdig.
            data.Add(0x00);
            data.Add(0x00);


            // DestMAC
            for ( i = 0; i < 6; i++ ) data.Add(destMAC[i]);

            // Sendt of this TORLERIO Device MAC
            for ( i = 0; i < 6; i++ ) data.Add(sendMAC[i]);


            // Represents the message to be sent. Some messages 
            // are replies to previous messages. MSbit indicates 
            // whether the message is an answer (“1”) or not (“0”).
            if ( anwser )
            {
                // Only seven bits of the type's high byte fit beside the answer flag; e.g. type
                // 0x0108 with anwser set gives 0x81, then 0x08.
                data.Add( ( byte) ( (int) messagetype >> 8 | 0x80 ) );
            }
            else
            {
                data.Add( ( byte ) ( ( int ) messagetype >> 8 ) );
            }
            data.Add( ( byte ) ( ( int ) messagetype & 0xFF ) );

            // MessageID er tiltænkt som et id til at svare på andre pakker som 
            // bliver sendt. N - Messagen skal ikke vente på svar, P - Vent på svar.
            data.Add( ( byte ) ( messageid >> 8 ) );
            // Only the low 16 bits of messageid are written, so 70000 goes out as 0x11, 0x70 and
            // reads back as 4464.
            data.Add( ( byte ) ( messageid & 0xFF ) );

            // PayloadSize
            data.Add( ( byte ) ( payload.Length >> 8 ) );
            // Only the low 16 bits of the payload length fit in the size field.
            data.Add( ( byte ) ( payload.Length& 0xFF ) );

            // Payload
            for ( i = 0; i < payload.Length; i++ ) data.Add( payload[i] );

            // PreparePacket changes the list in place, filling the checksum, scrambling, stuffing
            // DLE bytes and adding the markers, so it must come after every field is added.
            PreparePacket(data );

            return data.ToArray();
        }

        /// <summary>
        /// Returnere payload som rå data.
        /// rå data i henold til <see cref="NFOMessageTypes"/>.
        /// </summary>
        /// <returns></returns>
        public byte[] GetPayloadBytes()
        {
            // Returns the internal array itself, so changes made by the caller show up in later
            // GetPacketData and ToString output.
            return payload;
        }

        /// <summary>
        /// Kontrolere om der er nok rå data til at der kan dannes en Pakke.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool PacketReady( List<byte> data )
        {
            bool stx = false;
            bool etx = false;

            // Gives true once a DLE STX pair is followed later by a DLE ETX pair; an empty or
            // one-byte list gives false. Nothing is removed here; the List constructor does the
            // cutting.
            for ( int i = 0; i < data.Count - 1 && i + 1 < data.Count; i++ )
            {
                if ( !stx && data[i] == DLE && data[i + 1] == STX )
                {
                    stx = true;                
                }

                if ( stx && data[i] == DLE && data[i + 1] == DLE )
                    i++;
                else if ( stx && data[i] == DLE && data[i + 1] == ETX )
                {
                    etx = true;
                }
            }

            return stx & etx;
        }

        /// <summary>
        /// Formatere og Encryptere <see cref="TORLERIOPacket"/> i henold til 
        /// <see cref="TORLERIOPacket"/>.
        /// </summary>
        /// <param name="data">payload at encrypt</param>
        /// <seealso cref="TORLERIOPacket.GetPacketData"/>
        private static void PreparePacket( List<byte> data )
        {
            int i;

            // Der beregnes CRC16 af pakken
            ushort crcsum = 0;
            // The checksum is a plain sum of every byte from index 6 to the end, wrapping at
            // 65536; e.g. bytes 0xFF and 0x02 add to 0x0101. It goes big-endian into bytes 4 and 5
            // before scrambling, so it is scrambled too.
            for ( i = 6; i < data.Count; i++ ) crcsum = ( ushort ) ( ( crcsum + data[i] ) & 0xFFFF );
            data[4] = ( byte ) ( crcsum >> 8 );
            data[5] = ( byte ) ( crcsum & 0xFF );


            int seed = data[2];
            // Scrambling starts at index 4, so STX, format and the two random bytes stay readable;
            // reg keeps only the low three bits of byte 3, picking one of the eight table pairs.
            int reg = data[3] & 7;

            for (i = 4; i < data.Count; i++)
            {
                data[i] = (byte)(data[i] ^ (seed & 0xFF));
                seed = (seed * tableA[reg] + tableB[reg]) & 0xFFFF;
            }


            // Stuffing runs after scrambling because scrambled bytes can take the value DLE; a
            // copy is inserted before each DLE, and i skips the pair.
            for ( i = 0; i < data.Count; i++ )
            {
                if ( data[i] == DLE )
                {
                    data.Insert( i, DLE );
                    i++;
                }
            }

            // Inserting STX and then DLE at index 0 puts the opening DLE STX ahead of the clear
            // STX already in the list; the closing DLE ETX is appended after stuffing, so it stays
            // single.
            data.Insert( 0, STX );
            data.Insert( 0, DLE );
            data.Add( DLE );
            data.Add( ETX );
        }

        /// <summary>
        /// Danner payload i henold til <see cref="NFOMessageTypes"/>.
        /// </summary>
        /// <param name="data">rå data som pakke byggers ud af, henold til 
        /// <see cref="NFOMessageTypes"/></param>
        /// <seealso cref="TORLERIOPacket.GetPayloadBytes"/>
        public void SetPayloadBytes( byte[] data )
        {
            // Copies the array, so later changes to data do not reach the packet; a null data
            // throws on data.Length.
            payload = new byte[data.Length];
            Array.Copy( data, payload, data.Length );
        }

        /// <summary>
        /// Returnere den data som udgøre en komplet pakke klar til at bliver sendt.
        /// udgangspunktet er en pakket som kan indeholde flere pakker, bl.a. 
        /// en pakke med data synkronisering skulle gerne indholde 2 pakker, inde i 
        /// denne pakke ligger payload i dens rå form. Payload er det som er interssant
        /// til næste skridt i arbejdet med at prase data
        /// </summary>
        /// <returns>string som indeholde alle data i pakken i HEX</returns>
        public override string ToString()
        {
            string str = "To: ";

            for ( int i = 0; i < 6; i++ )
            {
                // Each byte prints as two uppercase hex digits; e.g. 10 becomes 0A.
                str += destMAC[i].ToString( "X" ).PadLeft( 2, '0' );
                if ( i < 5 )
                {
                    str += ":";
                }
            }

            str += " From: ";
            for ( int i = 0; i < 6; i++ )
            {
                str += sendMAC[i].ToString( "X" ).PadLeft( 2, '0' );
                if ( i < 5 )
                {
                    str += ":";
                }
            }

            // messagetype prints as its enum name, or as a number when the value has no name.
            str += " Messagetype: " + messagetype + " MessageID: " + messageid + 
                " Size: " + payload.Length + " Message: ";

            for ( int i = 0; i < payload.Length; i++ )
            {
                str += payload[i].ToString( "X" ).PadLeft( 2, '0' ) + " ";
            }
            return str;
        }

        #endregion

        #region properties

        public byte[] MAC_Adress_From
        {
            get
            {
                return sendMAC;
            }
        }

        public int MessageID
        {
            get
            {
                return messageid;
            }
        }

        /// <summary>
        /// Gets and sets  the TORLERIOPacket message type.
        /// </summary>
        public NFOMessageTypes MessageType
        {
            get
            {
                return messagetype;
            }
            set
            {
                messagetype = value;
            }
        }

        /// <summary>
        /// Gets or sets the payload as a string.
        /// </summary>
        public string Payload
        {
            get
            {
                // ASCII decoding turns any byte above 0x7F into '?', and the setter replaces
                // non-ASCII characters with '?', so binary payloads round-trip only through
                // SetPayloadBytes and GetPayloadBytes.
                ASCIIEncoding enc = new ASCIIEncoding();
                return enc.GetString(payload);
            }
            set
            {
                payload = Encoding.ASCII.GetBytes(value);
            }
        }

        public int PayloadLength
        {
            get
            {
                return payload.Length;
            }
        }

        #endregion

        /// <summary>
        /// Multiplier and increment pairs for the 16-bit keystream, picked by the low three bits of
        /// header byte 3. Building and parsing here and NFOTCP.PreparePacket all use them.
        /// </summary>
        public static readonly ushort[] tableA = { 1417, 3581, 3847, 2835, 4883, 6931, 1059, 4949 };
        public static readonly ushort[] tableB = { 9267, 7933, 2645, 7951, 1973, 9377, 2099, 5925 };
    }
}
