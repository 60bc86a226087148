/*
 * Flashes a DSP through a serial port using a byte-by-byte echo protocol. Connect checks and opens
 * the port and stores it for the helpers, and Sync sends a byte until the DSP answers.
 * ProgramDSPProcessor then sends four helper programs from HexContainer (kernel, clear, erase,
 * program), each followed by a start byte that must be answered with 0, and finally every target
 * block. Every byte written must come back unchanged before the next one goes out; received bytes
 * collect in inBuffer, which CheckForData refills and the wait methods consume from the front.
 * DoWork and DoSync report failure through the argument object instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using IntelHex;
using WelreLor;

namespace DorbeVex
{
    public class TexasDSP
    {
        /// <summary>
        /// Port stored by Connect; GetByte, WaitForByte, SendProgram and the other helpers write
        /// and read through it, so Connect has to run first.
        /// </summary>
        private IWelreLor torlerioCom;

        /// <summary>
        /// Block number shown in the log; reset at the start of ProgramDSPProcessor and raised once
        /// per target block and once per extra frame inside SendProgram.
        /// </summary>
        protected int blockCnt = 0;

        /// <summary>
        /// Received bytes, oldest first; cleared on connect and after sync so that a stale byte is
        /// not taken as an echo.
        /// </summary>
        protected List<byte> inBuffer = new List<byte>();

        /// <summary>
        /// Worker captured by DoWork; while it is null, ReportProgress does nothing, as is the case
        /// in DoSync.
        /// </summary>
        protected System.ComponentModel.BackgroundWorker thread = null;

        private void CheckForData(IWelreLor ComPort)
        {
            // Every wait loop polls the port here and then looks at inBuffer.
            ComPort.ReadBuffer(inBuffer);
        }

        protected virtual void Connect(FlashDSPParameterArgs e)
        {
            // A null port, or one that is busy or locked, fails before anything is opened; the
            // message reaches ErrorText through the callers' catch blocks.
            if (e.COMPort == null)
            {
                throw new Exception("Invalid COM port specified" + "\r\n" + "Please check connection setting for inverter!");
            }
            else if ((e.COMPort.IsBusy || e.COMPort.IsLocked))
            {
                throw new Exception("COM Port is busy. " + "\r\n" + "Please abort select another COM Port or abort operations.");
            }
            else
            {
                e.COMPort.ConnectForDspFlash();
                // Bytes left from an earlier session are dropped before the port is stored.
                this.inBuffer.Clear();
                this.torlerioCom = e.COMPort;
            }
        }

        public void DoSync(FlashDSPParameterArgs e)
        {
            try
            {
                // Success starts true and only the catch block sets it false, so it stays true
                // exactly when Connect and Sync both returned.
                e.Success = true;
                this.Connect(e);
                this.Sync(e);
                e.COMPort.Close();
            }
            catch (Exception ex)
            {
                // Closes the port only if some Connect call has stored one.
                if (this.torlerioCom != null) e.COMPort.Close();
                e.Success = false;
                e.ErrorText = (ex.Message + "\r\n" + "Check log for more details.");
                e.ErrorCaption = "Flash error!";
                // The port may be the null that made Connect throw, hence the check.
                if (e.COMPort != null) e.COMPort.LogText += "\r\n\r\nFailed to detect DSP sync!";
            }
        }


        public void DoWork(object sender, FlashDSPParameterArgs e)
        {
            if ((sender is System.ComponentModel.BackgroundWorker))
            {
                // Kept so that ReportProgress can reach the worker's progress event.
                thread = sender as System.ComponentModel.BackgroundWorker;
            }
            DateTime starttime = DateTime.Now;
            // Without the helper programs loaded, flashing is refused and the port is never
            // opened.
            if (!HexContainer.Loaded)
            {
                e.Success = false;
                e.COMPort.LogText += "\r\nOne or more files needed for flashing the DSP is missing from the hex\\required folder. Please correct and restart program.";

            }
            else
            {
                try
                {
                    e.Success = true;
                    Connect(e);
                    Sync(e);
                    ProgramDSPProcessor(e);
                    TimeSpan elapsedTime = DateTime.Now - starttime;
                    // Elapsed time is shown as m:ss:fff, e.g. 2 minutes 5.042 seconds gives
                    // 2:05:042.
                    e.COMPort.LogText = (e.COMPort.LogText + ("\r\n\r\nDSP flashed OK!, time spent: " + (elapsedTime.Minutes + (":" + (elapsedTime.Seconds.ToString("00") + (":" + elapsedTime.Milliseconds.ToString("000")))))));
                    e.COMPort.Status = ComStatus.DONE;
                    e.COMPort.Close();
                }
                catch (Exception ex)
                {
                    if (this.torlerioCom != null) e.COMPort.Close();
                    e.Success = false;
                    e.ErrorText = (ex.Message + "\r\n" + "Check log for more details.");
                    e.ErrorCaption = "Flash error!";
                    e.COMPort.LogText += "\r\n\r\nDSP Processor flash FAIL!";
                    e.COMPort.Status = ComStatus.ERROR;
                }

            }
        }

        /// <summary>
        /// Waits until inBuffer holds a byte or the elapsed time reaches delay, in the units
        /// PerformanceCounter.UpdateDeltaTime returns, and then takes the oldest byte. Unlike
        /// WaitForByte, it throws on timeout and accepts any value.
        /// </summary>
        private void GetByte(ref byte b, double delay)
        {
            PerformanceCounter Stopper = new PerformanceCounter();
            double elapsedTime = 0;
            while ((elapsedTime < delay) && (this.inBuffer.Count == 0))
            {
                // Yields the time slice between polls.
                Thread.Sleep(0);
                elapsedTime = elapsedTime + Stopper.UpdateDeltaTime();
                CheckForData(torlerioCom);
            }
            if ((elapsedTime >= delay) && (this.inBuffer.Count == 0))
            {
                torlerioCom.LogText += "\r\nTime out sending.. aborting";
                throw new Exception("Time out sending.. aborting");
            }
            else
            {
                b = this.inBuffer[0];
                this.inBuffer.RemoveAt(0);
            }
        }

        protected void ProgramDSPProcessor(FlashDSPParameterArgs e)
        {
            List<HexData> intelHexTarget = e.Target;
            e.COMPort.LogText += "Start flashing DSP on " + e.COMPort.Name + "...";
            e.COMPort.BytesSent = 0;
            blockCnt = 0;
            // The total covers the four helper programs as well as the target blocks, because
            // SendProgram counts every byte it sends in BytesSent; e.g. 4,000 helper bytes and
            // 16,000 target bytes put progress at 20% when the first block starts.
            int totalBytes = (HexContainer.TIClear[0].DataBuffer.Length + HexContainer.TIErase[0].DataBuffer.Length + HexContainer.TIKernel[0].DataBuffer.Length + HexContainer.TIProgram[0].DataBuffer.Length);
            for (int i = 0; i < intelHexTarget.Count; i++)
            {
                totalBytes += intelHexTarget[i].DataBuffer.Length;
            }
            e.COMPort.TotalBytes = totalBytes;
            // One-byte commands written after programs and frames; the answer expected for each is
            // checked where it is sent.
            byte[] GoKernel = { 238 };
            byte[] TestByteMax = { 13 };
            byte[] StopStartByte = {0};

            e.COMPort.LogText = e.COMPort.LogText + "\r\nLoading Kernel Program.\r\n";
            e.COMPort.Status = ComStatus.LOADING_KERNEL;
            this.ReportProgress(0, "Loading kernel program");
            // Each helper stage works the same way: send the program unsplit with every byte
            // echoed, write GoKernel, and require a single 0 reply within 3000. Anything else
            // throws and stops the sequence, so the stages run in this fixed order or not at all.
            if (SendProgram(HexContainer.TIKernel[0], false))
            {
                e.COMPort.Write(GoKernel, 0, 1);
                byte b = 0;
                GetByte(ref b, 3000);
                if ((b != 0))
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nError waiting for Kernel Program.");
                    throw new Exception("Error waiting for Kernel Program.");
                }
                else
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nProgram OK!");
                }
            }
            else
            {
                e.COMPort.LogText = (e.COMPort.LogText + "\r\nError sending Kernel Program.");
                throw new Exception("Error sending Kernel Program.");
            }

            e.COMPort.LogText = (e.COMPort.LogText + "\r\nLoading Clear Program.\r\n");
            e.COMPort.Status = ComStatus.LOADING_CLEAR;
            this.ReportProgress(0, "Loading clear program");
            if (SendProgram(HexContainer.TIClear[0], false))
            {
                e.COMPort.Write(GoKernel, 0, 1);
                byte b = 0;
                GetByte(ref b, 3000);
                if ((b != 0))
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nError waiting for Clear Program.");
                    throw new Exception("Error waiting for Clear Program.");
                }
                else
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nProgram OK!");
                }
            }
            else
            {
                e.COMPort.LogText = (e.COMPort.LogText + "\r\nError sending Clear Program.");
                throw new Exception("Error sending Clear Program.");
            }
            e.COMPort.LogText = (e.COMPort.LogText + "\r\nLoading Erase Program.\r\n");
            e.COMPort.Status = ComStatus.LOADING_ERASE;
            this.ReportProgress(0, "Loading erase program");
            if (SendProgram(HexContainer.TIErase[0], false))
            {
                e.COMPort.Write(GoKernel, 0, 1);
                byte b = 0;
                GetByte(ref b, 3000);
                if ((b != 0))
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nError waiting for Erase Program.");
                    throw new Exception("Error waiting for Erase Program.");
                }
                else
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nProgram OK!");
                }
            }
            else
            {
                e.COMPort.LogText = (e.COMPort.LogText + "\r\nError sending Erase Program.");
                throw new Exception("Error sending Erase Program.");
            }
            e.COMPort.LogText = (e.COMPort.LogText + "\r\nLoading Prog Program.\r\n");
            e.COMPort.Status = ComStatus.LOADING_PROGRAMMER;
            this.ReportProgress(0, "Loading prog program");
            if (SendProgram(HexContainer.TIProgram[0], false))
            {
                e.COMPort.Write(GoKernel, 0, 1);
                byte b = 0;
                GetByte(ref b, 3000);
                if ((b != 0))
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nError waiting for Prog Program.");
                    throw new Exception("Error waiting for Prog Program.");
                }
                else
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nProgram OK!");
                }
            }
            else
            {
                e.COMPort.LogText = (e.COMPort.LogText + "\r\nError sending Prog Program.");
                throw new Exception("Error sending Prog Program.");
            }
            e.COMPort.LogText = (e.COMPort.LogText + "\r\nLoading Firmware.");
            e.COMPort.Status = ComStatus.FLASHING;

            // Target blocks are sent split into frames. After each block, GoKernel must be
            // answered with 0 within 20, and then two more bytes must each be echoed within 80: 13
            // between blocks, 0 after the last block.
            for (int i = 0; i < intelHexTarget.Count; i++)
            {
                blockCnt++;
                // Progress is computed before the block is sent, so it shows the share already
                // done.
                double progress = ((double)e.COMPort.BytesSent / (double)e.COMPort.TotalBytes) * 100;
                e.COMPort.LogText += progress.ToString("0.00") + "% done\r\nLoading block " + blockCnt + "...\r\n";
                ReportProgress((int)progress, "Flashing");
                if (SendProgram(intelHexTarget[i], true))
                {
                    // Failures are counted rather than thrown, so every handshake byte of the
                    // block is still written before the single error below.
                    int fail = 0;
                    e.COMPort.Write(GoKernel, 0, 1);
                    if (!WaitForByte(0, 20))
                    {
                        fail++;
                    }
                    if ((i == (intelHexTarget.Count - 1)))
                    {
                        e.COMPort.Write(StopStartByte, 0, 1);
                        if (!WaitForByte(0, 80))
                        {
                            fail++;
                        }
                        e.COMPort.Write(StopStartByte, 0, 1);
                        if (!WaitForByte(0, 80))
                        {
                            fail++;
                        }
                    }
                    else
                    {
                        e.COMPort.Write(TestByteMax, 0, 1);
                        if (!WaitForByte(13, 80))
                        {
                            fail++;
                        }
                        e.COMPort.Write(TestByteMax, 0, 1);
                        if (!WaitForByte(13, 80))
                        {
                            fail++;
                        }
                    }
                    if (fail > 0)
                    {
                        e.COMPort.LogText = (e.COMPort.LogText + "\r\nError waiting for Flash block.");
                        throw new Exception("Error waiting for Flash block.");
                    }
                    else
                    {
                        e.COMPort.LogText = (e.COMPort.LogText + "\r\nFlash block OK!\r\n");
                    }
                }
                else
                {
                    e.COMPort.LogText = (e.COMPort.LogText + "\r\nError sending Flash block.");
                    throw new Exception("Error sending Flash block.");
                }

            }
        }
    
        /// <summary>
        /// Overridable; the base version forwards only when a worker was captured.
        /// </summary>
        protected virtual void ReportProgress(int percent, object state)
        {
            if ((thread != null))
            {
                thread.ReportProgress(percent, state);
            }
        }

        private void SendNewDestAndSize(int dest, int size)
        {
            int fail = 0;
            // Four header bytes: destination low then high, then size minus 1 low then high; only
            // the low 16 bits of dest are sent. E.g. dest 0x1234 and size 192 give 0x34, 0x12,
            // 0xBF, 0x00.
            byte[] destAndSize = new byte[] {(byte)(dest & 255), (byte)(dest >> 8), (byte)((size - 1) & 255), (byte)((size - 1) >> 8) };
            torlerioCom.Write(destAndSize, 0, 1);
            // Each byte must come back within 5 before the next is written; failures are counted
            // and turned into one exception at the end.
            if (!WaitForByte(destAndSize[0], 5))
            {
                fail++;
            }
            torlerioCom.Write(destAndSize, 1, 1);
            if (!WaitForByte(destAndSize[1], 5))
            {
                fail++;
            }
            torlerioCom.Write(destAndSize, 2, 1);
            if (!WaitForByte(destAndSize[2], 5))
            {
                fail++;
            }
            torlerioCom.Write(destAndSize, 3, 1);
            if (!WaitForByte(destAndSize[3], 5))
            {
                fail++;
            }
            if ((fail > 0))
            {
                throw new Exception("Error sending destination and size");
            }
        }

        /// <summary>
        /// Opens the next frame of a split block: GoKernel must be answered with 0 within 10, then
        /// 13 must be echoed twice within 5 each; returns true only if all three replies match.
        /// </summary>
        private bool SendNewFrame()
        {
            byte[] GoKernel = {238};
            byte[] TestByteMax = {13};
            int fail = 0;
            torlerioCom.Write(GoKernel, 0, 1);
            if (!WaitForByte(0, 10))
            {
                fail++;
            }
            torlerioCom.Write(TestByteMax, 0, 1);
            if (!WaitForByte(13, 5))
            {
                fail++;
            }
            torlerioCom.Write(TestByteMax, 0, 1);
            if (!WaitForByte(13, 5))
            {
                fail = (fail + 1);
            }
            return (fail == 0);
        }

        /// <summary>
        /// Writes data.DataBuffer one byte at a time, waiting up to 5 for each echo, and returns
        /// false on the first missing or wrong echo. With split set and a size over 192, the block
        /// goes out as frames of 384 data bytes while dest and size move by 192, so those two count
        /// 2-byte units.
        /// </summary>
        private bool SendProgram(HexData data, bool split)
        {
            int oldProgress = 0;
            int dest = data.Destination;
            int size = data.Size;
            int check = 0;
            if (((size > 192) && split))
            {
                // Overwrites bytes 2 and 3 with 191 and 0, the same value SendNewDestAndSize sends
                // for 192, and the change stays in the caller's HexData. check starts at -4 so
                // that those first four bytes do not count toward the first 384.
                data.DataBuffer[2] = 191;
                data.DataBuffer[3] = 0;
                check = -4;
            }
            for (int i = 0; i < data.DataBuffer.Length; i++)
            {
                // Counted before the write, so a byte that fails still adds to BytesSent.
                torlerioCom.BytesSent++;
                torlerioCom.Write(data.DataBuffer, i, 1);
                if (!WaitForByte(data.DataBuffer[i], 5))
                {
                    return false;
                }

                int newProgress = (int)((((double)(i + 1)) / (double)data.DataBuffer.Length) * 100);
                if ((newProgress > oldProgress))
                {
                    oldProgress++;
                }
                check++;
                // After every 384 bytes, if more than 192 units remain, a new frame starts at the
                // next destination with up to 192 units. E.g. size 500: the first header says 192;
                // after 384 bytes size becomes 308 and a 192 header follows; after another 384,
                // size becomes 116, the header sends 115, and no further frame starts.
                if (((check == 384) && (((size - 192) > 0) && split)))
                {
                    check = 0;
                    blockCnt++;
                    double progress = ((double)torlerioCom.BytesSent / (double)torlerioCom.TotalBytes) * 100;
                    torlerioCom.LogText += progress.ToString("0.00") + "% done\r\nLoading block " + blockCnt + "...\r\n";
                    ReportProgress((int)progress, "Flashing");
                    if (!SendNewFrame())
                    {
                        return false;
                    }
                    size -= 192;
                    dest += 192;
                    if ((size > 192))
                    {
                        SendNewDestAndSize(dest, 192);
                    }
                    else
                    {
                        SendNewDestAndSize(dest, size);
                    }
                }
            }
            return true;
        }

        protected void Sync(FlashDSPParameterArgs e)
        {
            // A port synced earlier is not synced again; the flag is set at the end of a
            // successful sync.
            if (e.Synced)
            {
                e.COMPort.LogText += "\r\nDSP already synced sync. Skipping sync process.\r\n";
                return;
            }
            
            e.COMPort.Status = ComStatus.SYNCING;
            e.COMPort.ClearCom();
            e.COMPort.LogText += "\r\nStarting Baud sync." + "\r\n";
            e.COMPort.LogText += "Waiting for 0xAA from DSP..." + "\r\n";

            byte[] StartFlash = { 13 };
            int syncPos = 0;
            PerformanceCounter Stopper = new PerformanceCounter();

            // Up to 21 tries (syncPos 1 to 21): each writes 13 and polls for up to 0.4 of
            // UpdateDeltaTime's units, and the loop ends as soon as any byte has arrived.
            while ((syncPos <= 20) && (inBuffer.Count == 0))
            {
                syncPos++;
                e.COMPort.Write(StartFlash, 0, StartFlash.Length);
                double elapsedTime = 0;
                // Progress moves on every second try: try 10 reports 10*100/20 = 50, and try 20
                // reports 100.
                if ((syncPos & 1) == 0)
                {
                    ReportProgress((syncPos * 100) / 20, "Syncing");
                    e.COMPort.LogText += "#";
                }
                
                while (elapsedTime < 0.4 && (inBuffer.Count == 0))
                {
                    Thread.Sleep(0);
                    elapsedTime = elapsedTime + Stopper.UpdateDeltaTime();
                    CheckForData(e.COMPort);
                }
                // One byte is the reply; if more than one arrives, the outer condition still stops
                // the loop.
                if (inBuffer.Count == 1)
                {
                    break;
                }
            }
       
            if (inBuffer.Count > 0)
            {
                e.COMPort.LogText = (e.COMPort.LogText + ("\r\nLocked Baud rate at " + syncPos + "th byte.\r\n\r\n"));
            }
            else
            {
                e.COMPort.LogText += "\r\nNo response from DSP.\r\n";
                e.COMPort.Status = ComStatus.ERROR;
                throw new Exception("No response from DSP.");
            }
            // Gives late bytes time to arrive, then reads them and throws them away together with
            // the port's own buffer, so the sync reply cannot be mistaken for the echo of the
            // first program byte.
            Thread.Sleep(100);
            Application.DoEvents();
            CheckForData(torlerioCom);
            inBuffer.Clear();
            e.COMPort.ClearCom();
            e.Synced = true;
        }

        /// <summary>
        /// Waits like GetByte but returns false instead of throwing. On a timeout it logs the
        /// elapsed time; on a wrong byte it logs both values and leaves that byte at the front of
        /// inBuffer.
        /// </summary>
        private bool WaitForByte(byte b, double delay)
        {
            PerformanceCounter Stopper = new PerformanceCounter();
            double elapsedTime = 0;
            while ((elapsedTime < delay) && (this.inBuffer.Count == 0))
            {
                Thread.Sleep(0);
                elapsedTime = elapsedTime + Stopper.UpdateDeltaTime();
                CheckForData(torlerioCom);
            }
            if ((elapsedTime >= delay) && (this.inBuffer.Count == 0))
            {
                torlerioCom.LogText = torlerioCom.LogText + "\r\nTime out sending.. aborting " + elapsedTime;
                return false;
            }
            else
            {
                if ((this.inBuffer[0] == b))
                {
                    this.inBuffer.RemoveAt(0);
                    return true;
                }
                else
                {
                    byte got = this.inBuffer[0];
                    torlerioCom.LogText = (torlerioCom.LogText + ("\r\nTransmission error, didn't get echo.. got:" + got.ToString("X").PadLeft(2, '0')));
                    torlerioCom.LogText = (torlerioCom.LogText + ("\r\nShould be:" + b.ToString("X").PadLeft(2, '0')));
                    return false;
                }
            }
        }

        /// <summary>
        /// Waits until inBuffer holds at least b.Length bytes or the delay runs out, throwing in
        /// the latter case. It then compares the bytes in order with b, throws on the first
        /// difference, and otherwise removes exactly b.Length bytes.
        /// </summary>
        private void WaitForBytes(byte[] b, double delay)
        {
            PerformanceCounter Stopper = new PerformanceCounter();
            double elapsedTime = 0;
            while ((elapsedTime < delay) && (this.inBuffer.Count < b.Length))
            {
                Thread.Sleep(0);
                elapsedTime = elapsedTime + Stopper.UpdateDeltaTime();
                CheckForData(torlerioCom);
            }
            if ((elapsedTime >= delay))
            {
                torlerioCom.LogText = (torlerioCom.LogText + "\r\nTime out waiting.. aborting");
                throw new Exception("Time out sending.. aborting");
            }
            else
            {
                // Bytes beyond b.Length are not compared and stay in inBuffer for the next reader.
                for (int i = 0; i < this.inBuffer.Count; i++)
                {
                    if ((i >= b.Length))
                    {
                        break;
                    }
                    else
                    {
                        if ((this.inBuffer[i] != b[i]))
                        {
                            torlerioCom.LogText = (torlerioCom.LogText + ("\r\nTransmission error got: " + this.inBuffer[i]));
                            torlerioCom.LogText = (torlerioCom.LogText + ("\r\nShould be:" + b[i]));
                            throw new Exception("Transmission error");
                        }
                    }
                }
                this.inBuffer.RemoveRange(0, b.Length);
            }
        }
    }
}
