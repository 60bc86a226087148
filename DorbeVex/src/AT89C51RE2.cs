/*
 * Drives an AT89C51RE2-type bootloader over the serial link by sending Intel HEX style text
 * records through the inherited Send helper, which waits for a reply pattern and throws on timeout
 * or mismatch. PreFlash and PreVerify both run Initialize, which syncs, reads identification bytes
 * into the fields and logs them. PreFlash then erases the device and blank-checks two 64 KB
 * ranges. DoFlash writes the image in 128-byte records and DoVerify has the device read back
 * 1024-byte ranges, and both select the high address page each time the offset crosses a 64 KB
 * boundary. PostFlash writes one configuration record after flashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IntelHex;
using WelreLor;

namespace DorbeVex
{
    public class AT89C51RE2 : copFlash 
    {
        /// <summary>
        /// Identification bytes filled by Initialize through the 'oo' positions of reply patterns;
        /// each starts at 0 and is overwritten on every Initialize call. FCB and HSB are read but
        /// not logged here.
        /// </summary>
        byte Boot_id1 = 0;
        byte Boot_id2 = 0;
        byte Boot_rev = 0;
        byte Family_code = 0;
        byte FCB = 0;
        byte HSB = 0;
        byte Manuf_code = 0;
        byte Product_name = 0;
        byte Product_rev = 0;

        public AT89C51RE2()
        {
            Name = "Atmel AT89C51RE2";
        }

        /// <summary>
        /// Reply wait for the short setup records sent before the erase and blank-check commands in
        /// PreFlash; being virtual, a derived type can change it.
        /// </summary>
        protected virtual double EraseCommandTimeout 
        {
            get 
            {
                return 2.0;
            }
        }

        /// <summary>
        /// Wait used for the erase record and both blank-check records in PreFlash; only those
        /// three sends use it.
        /// </summary>
        protected virtual double EraseTimeout
        {
            get
            {
                return 10.0;
            }
        }

        protected override void DoFlash(FlashCopParameterArgs e)
        {
            e.COMPort.Status = WelreLor.ComStatus.FLASHING;

            // Progress counts blocks, not bytes: 300 bytes gives ceil(300/128) - 1 = 2, so the
            // blocks at 0, 128 and 256 report 0, 50 and 100 percent.
            int lastBlock = (int)Math.Ceiling(e.Target.RawData.Count / 128.0) - 1;
            e.COMPort.TotalBytes = lastBlock;

            for (int i = 0; i < e.Target.RawData.Count; i += 128)
            {
                e.COMPort.LogText += "\r\nFlashing block " + i.ToString("X").PadLeft(5, '0');

                // For i = 0 the previous offset is -128, whose shift is -1, so page 0 is always
                // selected before the first block; after that a page record is sent again at each
                // 64 KB boundary, e.g. i = 0x10000.
                if ((i >> 16) != ((i - 128) >> 16))
                {
                    string cmd = SetPageAddrCommand((byte)(i >> 16));
                    Send(cmd, ".xx", 5);
                }
                
                // Each record carries only the low 16 bits of the address, so the page record
                // above must precede any block past 64 KB.
                string code = WriteCommand(e.Target.RawData, i, i + 128);
                Send(code, ".xx", 5);

                e.COMPort.LogText += " ...OK";

                e.COMPort.BytesSent = i / 128;
                ReportProgress((int)((double)(i / 128) / lastBlock * 100), "Flashing");
            }
        }

        protected override void DoVerify(FlashCopParameterArgs e)
        {
            e.COMPort.Status = WelreLor.ComStatus.VERIFYING;

            // Verification works in 1024-byte ranges with the same block-count progress as
            // DoFlash: 2500 bytes gives lastBlock 2.
            int lastBlock = (int)Math.Ceiling(e.Target.RawData.Count / 1024.0) - 1;
            e.COMPort.TotalBytes = lastBlock;

            for (int i = 0; i < e.Target.RawData.Count; i += 1024)
            {
                e.COMPort.LogText += "\r\nVerifying block " + i.ToString("X").PadLeft(5, '0') + " to " + (i + 1023).ToString("X").PadLeft(5, '0');

                if ((i >> 16) != ((i - 1024) >> 16))
                {
                    string cmd = SetPageAddrCommand((byte)(i >> 16));
                    Send(cmd, ".xx", 5);
                }

                // The expected reply is built from the image, so any byte that differs from
                // RawData makes Send throw, and Verify records the failure.
                Send(VerifyCommand(e.Target.RawData, i, i + 1024), VerifyResponse(e.Target.RawData, i, i + 1024), 10.0);

                e.COMPort.LogText += " ...OK";

                e.COMPort.BytesSent = i / 1024;
                ReportProgress((int)((double)(i / 1024) / lastBlock * 100), "Verifying");
            }
        }

        void Initialize(FlashCopParameterArgs e)
        {
            // Set total bytes to a random non-zero value
            e.COMPort.TotalBytes = 1;
            e.COMPort.BytesSent = 0;

            // Sync only sends the baud byte while e.Synced is false, so a second Initialize in the
            // same run skips it.
            Sync(e);

            // Enter flash operating mode
            Send(":020000040600F4", ".xx", 1);
            // Read signature bytes
            Send(":05000004003000300097", "xx0030=ooxx", 1, ref Manuf_code);
            // Each 'oo' pair in a pattern collects two hex characters of the reply into the ref
            // byte; the fixed characters must match exactly or Send throws.
            Send(":05000004003100310095", "xx0031=ooxx", 1, ref Family_code);
            Send(":05000004006000600037", "xx0060=ooxx", 1, ref Product_name);
            Send(":05000004006100610035", "xx0061=ooxx", 1, ref Product_rev);

            // Enter child mode
            Send(":020000040300F7", ".xx", 1);
            // Read child signature bytes
            Send(":050000040001000100F5", "xx0001=ooxx", 1, ref Boot_id1);
            Send(":050000040002000200F3", "xx0002=ooxx", 1, ref Boot_id2);
            Send(":050000040000000000F7", "xx0000=ooxx", 1, ref Boot_rev);

            // The same read record is reused after each mode select, so which byte lands in FCB or
            // HSB depends on the mode record sent just before it.
            Send(":020000040800F2", ".xx", 1);
            Send(":050000040000000000F7", "xx0000=ooxx", 1, ref FCB);
            Send(":020000040700F3", ".xx", 1);
            Send(":050000040000000000F7", "xx0000=ooxx", 1, ref HSB);

            // Back to normal
            Send(":020000040000FA", ".xx", 1);


            // Each byte is shown as two upper-case hex digits, e.g. 0x5 as "05", so the four
            // signature bytes form an eight-digit string.
            e.COMPort.LogText += "\r\nSignature bytes: " + Manuf_code.ToString("X").PadLeft(2, '0') +
                Family_code.ToString("X").PadLeft(2, '0') + Product_name.ToString("X").PadLeft(2, '0') +
                    Product_rev.ToString("X").PadLeft(2, '0');

            e.COMPort.LogText += "\r\nDevice boot ids: " + Boot_id1.ToString("X").PadLeft(2, '0') +
                Boot_id2.ToString("X").PadLeft(2, '0');

            e.COMPort.LogText += "\r\nBootloader ver.: " + Boot_rev.ToString("X").PadLeft(2, '0');
        }

        /// <summary>
        /// Runs after DoFlash and before Flash closes the port; the log line describes the
        /// configuration being written.
        /// </summary>
        protected override void PostFlash(FlashCopParameterArgs e)
        {
            e.COMPort.LogText += "\r\nSetting FCB to 0x87 (X1 mode, 111 boot vector)";
            
            Send(":020000040800F2", ".xx", 1);
            Send(":010000008778", ".xx", 1);
        }

        protected override void PostVerify(FlashCopParameterArgs e)
        {
            // Nothing to do here
        }

        /// <summary>
        /// Erase covers the device before DoFlash; each blank check first selects a 64 KB page with
        /// the same records SetPageAddrCommand returns for pages 0 and 1, then sends the same check
        /// record.
        /// </summary>
        protected override void PreFlash(FlashCopParameterArgs e)
        {
            e.COMPort.Status = WelreLor.ComStatus.COMMUNICATING;
            Initialize(e);
            e.COMPort.LogText += "\r\nErasing memory!";

            // Erase page 0
            Send(":020000040000FA", ".xx", EraseCommandTimeout);
            Send(":0500000400FF000002F6", ".xx", EraseTimeout); // Erase command, timeout will be 10sec
            e.COMPort.LogText += " ...OK";

            // Blank check
            e.COMPort.LogText += "\r\nBlank checking addr 0x00000 to 0x0FFFF";
            Send(":020000020000FC", ".xx", EraseCommandTimeout);
            Send(":050000040000FFFF01F8", ".xx", EraseTimeout);
            e.COMPort.LogText += " ...OK";

            // Blank check
            e.COMPort.LogText += "\r\nBlank checking addr 0x10000 to 0x1FFFF";
            Send(":020000021000EC", ".xx", EraseCommandTimeout);
            Send(":050000040000FFFF01F8", ".xx", EraseTimeout);
            e.COMPort.LogText += " ...OK";
        }

        /// <summary>
        /// Only pages 0 and 1 have a record, which covers addresses up to 0x1FFFF; any other page
        /// gets an empty string.
        /// </summary>
        string SetPageAddrCommand(byte page)
        {
            switch (page)
            {
                case 0:
                    return ":020000020000FC";
                case 1:
                    return ":020000021000EC";
            }

            return "";
        }

        /// <summary>
        /// Builds one data record: colon, byte count, 16-bit offset, record type "00", the data and
        /// the value from CalcCRC. With 300 bytes and start 256 the count is 300 - 256 = 44,
        /// written "2C"; a full block writes "80" (128).
        /// </summary>
        string WriteCommand(List<byte> buffer, int start, int stop)
        {
            string retVal = ":";

            if (stop <= buffer.Count)
                retVal += "80";
            else
            {
                int rem = buffer.Count - start;
                retVal += rem.ToString("X").PadLeft(2, '0');
            }

            // Start 0x10080 becomes offset "0080"; the upper bits are carried by the page record.
            int offs = start & 0xFFFF;
            retVal += offs.ToString("X").PadLeft(4, '0') + "00";

            for(int i = start; i<stop && i<buffer.Count; i++)
            {
                byte b = buffer[i];
                retVal += b.ToString("X").PadLeft(2, '0');
            }

            retVal += IntelHEX.CalcCRC(retVal);

            return retVal;
        }

        /// <summary>
        /// Requests a read-back from start to stop - 1 within the current page, clamping the end to
        /// the last image byte: start 0x10400 with 0x10A00 bytes in the image gives "0400" and
        /// "09FF".
        /// </summary>
        string VerifyCommand(List<byte> buffer, int start, int stop)
        {
            int offs = start & 0xFFFF;
            string retVal = ":05000004" + offs.ToString("X").PadLeft(4, '0');

            if (stop <= buffer.Count)
            {
                offs = (stop - 1) & 0xFFFF;
                retVal += offs.ToString("X").PadLeft(4, '0');
            }
            else
            {
                offs = (buffer.Count - 1) & 0xFFFF;
                retVal += offs.ToString("X").PadLeft(4, '0');
            }

            retVal += "00";
            retVal += IntelHEX.CalcCRC(retVal);

            return retVal;
        }

        /// <summary>
        /// Builds the expected reply: at every 128-byte boundary, and at start because (start - 1)
        /// &gt;&gt; 7 differs, it adds two wildcards, the four-digit offset and "=". Each byte
        /// follows as two hex digits, and two wildcards end the pattern.
        /// </summary>
        string VerifyResponse(List<byte> buffer, int start, int stop)
        {
            string retVal = "";

            for (int i = start; (i < stop) && (i < buffer.Count); i++)
            {
                if ((i >> 7) != ((i - 1) >> 7))
                {
                    int offs = i & 0xFFFF;
                    retVal += "xx" + offs.ToString("X").PadLeft(4, '0') + "=";
                }

                byte b = buffer[i];
                retVal += b.ToString("X").PadLeft(2, '0');
            }

            retVal += "xx";

            return retVal;
        }

        protected override void Sync(FlashCopParameterArgs e)
        {
            if (e.Synced == false)
            {
                e.COMPort.LogText += "\r\nSending baud sync...";
                // The device must echo the sync character; without it Send times out after a delay
                // of 1 and throws, leaving Synced false.
                Send("U", "U", 1);
                e.COMPort.LogText += "\r\nBaud synced OK...";
                e.Synced = true;
            }
        }

        protected override void PreVerify(FlashCopParameterArgs e)
        {
            e.COMPort.Status = WelreLor.ComStatus.COMMUNICATING;
            Initialize(e);
        }

        /// <summary>
        /// Runs after Flash and Verify have closed the port, so it opens its own connection. An
        /// empty reply pattern makes Send return right after writing. Errors are only logged and do
        /// not change e.Success.
        /// </summary>
        protected override void RestartDevice(FlashCopParameterArgs e)
        {
            try
            {
                Connect(e);
                e.COMPort.LogText += "\r\nSending device start command..";

                // Give device some time to get set up.
                System.Threading.Thread.Sleep(500);
                Send(":00000001FF", "", 1);

                e.COMPort.Close();
            }
            catch
            {
                e.COMPort.Close();
                e.COMPort.LogText += "\r\nError sending start device commando.";
            }
        }

    }
}
