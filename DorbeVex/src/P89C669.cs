/*
 * Flashes and verifies a P89C669-type part over the serial link with the inherited Send helper,
 * and every reply pattern begins with the echoed command. PreFlash syncs, reads several bytes and
 * erases the chip. DoFlash replays the image's prebuilt data records and inserts a high-address
 * record at every 4096th record. DoVerify requests 256-byte read-backs and checks them against
 * RawData, and PostFlash reads two bytes and writes them back in new records.
 */
using System;
using System.Linq;
using IntelHex;
using WelreLor;

namespace DorbeVex
{
    public class P89C669 : copFlash 
    {
        /// <summary>
        /// Every identification read in PreFlash writes here, and Send clears the target first, so
        /// only the last value read remains.
        /// </summary>
        byte manID = 0;

        public P89C669()
        {
            Name = "NXP P89C669";
        }

        protected override void DoFlash(FlashCopParameterArgs e)
        {
            // Selects high address 0 before the loop; the loop sends it again for i = 0 because (0
            // - 1) >> 12 is -1.
            Send(SetHighAddrCommand(0), SetHighAddrCommand(0) + "xxx", 2);
            int lastPage = -1;
            int maxCommand = e.Target.DataCommands.Count - 1;
            e.COMPort.TotalBytes = maxCommand;

            for (int i = 0; i < e.Target.DataCommands.Count; i++)
            {
                // Writes a log line every 16 records: record 0x35 falls in block 3 and logs
                // "0300".
                if ((i >> 4) != lastPage)
                {
                    lastPage = i >> 4;
                    e.COMPort.LogText += "\r\nFlashing block " + lastPage.ToString("X").PadLeft(2, '0') + "00";
                }

                // The switch follows the record index, not the address, so it fires at each
                // multiple of 4096 records; Globals.CopSendExtra forces the record before every
                // data record.
                if (((i >> 12) != ((i - 1) >> 12)) || Globals.CopSendExtra)
                {
                    string cmd = SetHighAddrCommand((byte)(i >> 12));
                    Send(cmd, cmd + "xxx", 2);
                }

                e.COMPort.BytesSent = i;
                // The expected reply is the echoed record followed by three wildcard bytes.
                Send(e.Target.sDataCommands[i], e.Target.sDataCommands[i] + "xxx", 2);
                ReportProgress(i * 100 / maxCommand, "Flashing");
            }
        }

        protected override void DoVerify(FlashCopParameterArgs e)
        {
            e.COMPort.LogText += "\r\n\r\nVerifying CoProsessor...\r\n";
            int totalBytes = e.Target.RawData.Count;
            e.COMPort.TotalBytes = totalBytes;

            for (int i = 0; i < e.Target.RawData.Count; i += 256)
            {
                e.COMPort.BytesSent = i;
                e.COMPort.LogText += "\r\nVerifying address " + i.ToString("X").PadLeft(6, '0') + " to " + (i + 255).ToString("X").PadLeft(6, '0');
                // The pattern expects the command echo, one wildcard byte, then the formatted
                // data; any mismatching byte makes Send throw.
                Send(VerifyCommand(i, i + 255), VerifyCommand(i, i + 255) + "x" + VerifyResponse(i, i + 255, e.Target), 10);
                e.COMPort.LogText += " OK";
                ReportProgress((i*100)/totalBytes, "Verifying");
            }
        }

        protected override void PostFlash(FlashCopParameterArgs e)
        {
            byte lock0 = 0;
            byte lock1 = 0;

            Send(":00000001FF", ":00000001FFxxx", 2);

            // Send throws on a failed read before anything is written back, so the writes below
            // only run with values just read.
            Send(":020000050702F0", ":020000050702F0ooxxx", 2, ref lock0);
            Send(":020000050703EF", ":020000050703EFooxxx", 2, ref lock1);
            Send(":020000050701F1", ":020000050701F1xxxxx", 2);
            Send(":020000030400F7", ":020000030400F7xxx", 2);

            // The read byte becomes two hex digits before the checksum is appended, e.g. 0x3 gives
            // "03".
            string cmd = (":030000030601");
            cmd += lock0.ToString("X").PadLeft(2, '0');
            cmd += IntelHEX.CalcCRC(cmd);
            Send(cmd, cmd + "xxx", 2);

            cmd = (":030000030602");
            cmd += lock1.ToString("X").PadLeft(2, '0');
            cmd += IntelHEX.CalcCRC(cmd);
            Send(cmd, cmd + "xxx", 2);
        }

        protected override void PostVerify(FlashCopParameterArgs e)
        {
            // Nothing to do here
        }

        protected override void PreFlash(FlashCopParameterArgs e)
        {
            // Set total bytes to a random non-zero value
            e.COMPort.TotalBytes = 1;
            e.COMPort.BytesSent = 0;

            Sync(e);

            Send(":020000050000F9", ":020000050000F9ooxxx", 2, ref manID);
            Send(":020000050001F8", ":020000050001F8ooxxx", 2, ref manID);
            Send(":020000050002F7", ":020000050002F7ooxxx", 2, ref manID);
            Send(":020000050700F2", ":020000050700F2ooxxx", 2, ref manID);
            Send(":020000050701F1", ":020000050701F1ooxxx", 2, ref manID);
            Send(":030000030600FFF5", ":030000030600FFF5xxx", 2);
            e.COMPort.LogText += "\r\nErasing chip!";

            // The erase gets the longest wait in this class, 20.
            Send(":0100000307F5", ":0100000307F5xxx", 20); // Erase command, timeout will be 20sec

        }

        protected override void PreVerify(FlashCopParameterArgs e)
        {
            // Clearing the flag forces both sync bytes to be sent again, even if PreFlash already
            // synced with this e.
            e.Synced = false;
            Sync(e);
        }

        protected override void RestartDevice(FlashCopParameterArgs e)
        {
            e.COMPort.LogText += "\r\nRestartDevice not implemented for this device!";
        }

        /// <summary>
        /// Only 0 and 1 have records; any other value yields an empty string.
        /// </summary>
        string SetHighAddrCommand(byte adr)
        {
            switch (adr)
            {
                case 0:
                    return ":020000040000FA";
                case 1:
                    return ":020000040001F9";
            }

            return "";
        }

        protected override void Sync(FlashCopParameterArgs e)
        {
            if (e.Synced == false)
            {
                e.COMPort.LogText += "\r\nSending baud sync...";
                Send("U", "U", 2);
                Send("U", "U", 2);
                e.COMPort.LogText += "\r\nBaud synced OK...";
                e.Synced = true;
            }
        }



        /// <summary>
        /// Start and inclusive end are written as six hex digits each, so DoVerify's 0x100 to 0x1FF
        /// gives "000100" and "0001FF". The trailing carriage return is part of the echo DoVerify
        /// expects.
        /// </summary>
        string VerifyCommand(int start, int stop)
        {
            string retVal;
            retVal = ":07000007";
            retVal += start.ToString("X").PadLeft(6, '0');
            retVal += stop.ToString("X").PadLeft(6, '0');
            retVal += "00";
            retVal += IntelHEX.CalcCRC(retVal);
            retVal += "\r";
            return retVal;
        }

        /// <summary>
        /// Each 16-byte line is expected as "8", a five-digit address and "=" (0x110 gives
        /// "800110="), then its bytes and two wildcards. Bytes past the image end become wildcards,
        /// so they go unchecked in the last window.
        /// </summary>
        string VerifyResponse(int start, int stop, IntelHEX target)
        {
            string retVal = "";

            for (int i = start; i <= stop; i++)
            {
                if ((i % 16) == 0)
                {
                    retVal += "8" + i.ToString("X").PadLeft(5, '0') + "=";
                }

                if (i < target.RawData.Count)
                {
                    byte b = target.RawData[i];
                    retVal += b.ToString("X").PadLeft(2, '0');
                }
                else
                {
                    retVal += "xx";
                }

                if ((i % 16) == 15)
                {
                    retVal += "xx";
                }
            }
            return retVal;
        }
    }
}
