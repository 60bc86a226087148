/*
 * Base for serial coprocessor flashers: DoWork runs Flash, Verify and RestartDevice in that order
 * as requested, skipping later steps once e.Success is false. Flash and Verify each connect, call
 * the derived Pre, Do and Post hooks and close the port, recording any exception in e instead of
 * rethrowing. Derived hooks reach the device only through Send, which shares inBuffer and the port
 * stored by Connect, so Connect must run before any Send.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IntelHex;
using WelreLor;

namespace DorbeVex
{
    public abstract class copFlash 
    {
        /// <summary>
        /// Bytes read from the port accumulate here across Send calls; each Send consumes only as
        /// many as its pattern expects and leaves extra bytes for the next one.
        /// </summary>
        protected List<byte> inBuffer = new List<byte>();
        protected string Name = "";
        protected BackgroundWorker thread = null;
        /// <summary>
        /// Set by Connect and used by Send; a non-null value in the catch blocks means Connect has
        /// reached that point at least once.
        /// </summary>
        private WelreLor.IWelreLor torlerioCom;

        protected copFlash()
        {

        }

        void CheckForData(WelreLor.IWelreLor ComPort)
        {
            ComPort.ReadBuffer(inBuffer);
        }

        protected virtual void Connect(FlashCopParameterArgs e)
        {
            if (e.COMPort == null)
                throw new Exception("Invalid COM port specified" + "\r\nPlease check connection setting for inverter!");

            if (e.COMPort.IsBusy || e.COMPort.IsLocked)
                throw new Exception("COM Port is busy. " + "\r\nPlease abort select another COM Port or abort operations.");

            e.COMPort.ConnectForCoPFlash(BaudRate);

            // Clearing both buffers drops stale replies from an earlier session before the first
            // Send.
            inBuffer.Clear();
            e.COMPort.ClearCom();

            torlerioCom = e.COMPort;
        }

        /// <summary>
        /// Only checks that the device answers the sync; failures are reported in e, not thrown.
        /// </summary>
        public void DoSync(FlashCopParameterArgs e)
        {
            try
            {
                e.Success = true;
                Connect(e);
                Sync(e);
                e.COMPort.Close();
            }
            catch (Exception E)
            {
                e.Success = false;
                e.ErrorText = E.Message + "\r\nCheck log for more details.";
                e.ErrorCaption = "Flash error!";
                if (e.COMPort != null) e.COMPort.LogText += "\r\n\r\nFailed to detect CoProcessor sync!";

                if (torlerioCom != null) e.COMPort.Close();
            }
        }

        public void DoWork(object sender, FlashCopParameterArgs e)
        {
            if (sender is BackgroundWorker)
            {
                thread = sender as BackgroundWorker;
            }

            // The log shows m:ss:fff and ts.Minutes drops whole hours, so 75.5 seconds logs
            // "1:15:500".
            DateTime startTime = DateTime.Now;

            e.Success = true;

            if (Globals.LogClearBeforeStart)
                e.COMPort.ClearLog();

            if (e.Flash)
            {
                Flash(e);
            }

            if (e.Verify && e.Success)
            {
                Verify(e);
            }

            if (e.StartDevice && e.Success)
            {
                RestartDevice(e);
            }

            if (e.Success)
            {
                TimeSpan ts = DateTime.Now - startTime;
                e.COMPort.LogText += "\r\n\r\nTotalt time spent: " + ts.Minutes + ":" + ts.Seconds.ToString("00") + ":" + ts.Milliseconds.ToString("000");

                e.COMPort.Status = WelreLor.ComStatus.DONE;
            }
            else
            {
                e.COMPort.Status = WelreLor.ComStatus.ERROR;
            }
        }

        protected abstract void DoFlash(FlashCopParameterArgs e);

        protected abstract void DoVerify(FlashCopParameterArgs e);

        /// <summary>
        /// A failure in any hook skips the remaining hooks and closes the port; the result reaches
        /// the caller only through e.Success, e.ErrorText and the log.
        /// </summary>
        protected virtual void Flash(FlashCopParameterArgs e)
        {
            bool failed = false;

            DateTime startTime = DateTime.Now;

            e.COMPort.Status = WelreLor.ComStatus.FLASHING;

            try
            {
                Connect(e);

                e.COMPort.LogText += "\r\nFlashing " + Name + " on " + e.COMPort.Name + "...";

                PreFlash(e);
                DoFlash(e);
                PostFlash(e);

                e.COMPort.Close();
            }
            catch (Exception E)
            {
                if (torlerioCom != null) e.COMPort.Close();
                e.Success = false;
                e.ErrorText = E.Message + "\r\nCheck log for more details.";
                e.ErrorCaption = "Flash error!";
                e.COMPort.LogText += "\r\n\r\nCoProcessor flash FAIL!";
                failed = true;
            }

            if (!failed)
            {
                TimeSpan ts = DateTime.Now - startTime;
                e.COMPort.LogText += "\r\n\r\nCoProcessor Flash OK!, time spent: " + ts.Minutes + ":" + ts.Seconds.ToString("00") + ":" + ts.Milliseconds.ToString("000");
            }
        }

        protected virtual void ReportProgress(int percent, object state)
        {
            if (thread != null)
            {
                thread.ReportProgress(percent, state);
            }
        }

        protected abstract void PostFlash(FlashCopParameterArgs e);

        protected abstract void PostVerify(FlashCopParameterArgs e);

        protected abstract void PreFlash(FlashCopParameterArgs e);

        protected abstract void PreVerify(FlashCopParameterArgs e);

        /// <summary>
        /// Overload for commands whose reply carries no value to capture.
        /// </summary>
        protected void Send(string command, string response, double delay)
        {
            byte temp = 0;
            Send(command, response, delay, ref temp);
        }

        /// <summary>
        /// Writes the command, then polls until inBuffer holds as many bytes as the pattern or the
        /// summed UpdateDeltaTime reaches delay.
        /// </summary>
        protected void Send(string command, string response, double delay, ref byte target)
        {
            PerformanceCounter pCounter = new PerformanceCounter();
            double timeout = 0.0;
            // target is cleared first, so a pattern without 'o' leaves it 0.
            target = 0;

            byte[] outCmd = IntelHEX.StringToBytes(command);
            byte[] to = IntelHEX.StringToBytes(response);

            torlerioCom.Write(outCmd, 0, outCmd.Length);

            // An empty pattern ends the wait at once, so Send returns right after writing.
            while ((timeout < delay) && (inBuffer.Count < to.Length))
            {
                System.Threading.Thread.Sleep(0);
                timeout += pCounter.UpdateDeltaTime();
                CheckForData(torlerioCom);
            }

            if (timeout >= delay)
            {
                torlerioCom.LogText += "\r\nTime out waiting.. aborting";
                throw new Exception("Time out waiting.. aborting");
            }

            // Pattern characters work per position: 'x' accepts any byte, 'o' shifts a hex digit
            // into target, and anything else must equal the received byte.
            for (int i = 0; (i < inBuffer.Count) && (i < to.Length); i++)
            {
                if (response[i] == 'x')
                    continue;

                if (response[i] == 'o')
                {
                    // Two 'o' positions build one byte: replies "3" then "D" give 0x03, then 0x3D.
                    target = (byte)(target << 4);
                    target += byte.Parse(((char)inBuffer[i]).ToString(), System.Globalization.NumberStyles.HexNumber);
                    continue;
                }


                if (inBuffer[i] != to[i])
                {
                    torlerioCom.LogText += "\r\nUnexpected response.. aborting";
                    throw new Exception("Unexpected response.. aborting");
                }
            }

            // Removing exactly the pattern length keeps later bytes aligned with the next
            // command's reply.
            inBuffer.RemoveRange(0, to.Length);
        }

        protected abstract void RestartDevice(FlashCopParameterArgs e);

        /// <summary>
        /// Passed to ConnectForCoPFlash in Connect; derived types can override it.
        /// </summary>
        protected virtual int BaudRate 
        {
            get 
            {
                return 57600;
            }
        }

        protected abstract void Sync(FlashCopParameterArgs e);

        protected virtual void Verify(FlashCopParameterArgs e)
        {
            bool failed = false;

            DateTime startTime = DateTime.Now;

            e.COMPort.Status = WelreLor.ComStatus.VERIFYING;

            try
            {
                Connect(e);

                // Ensure coproc has rebooted
                if(e.Flash)
                {
                    // After a flash the device gets one second, and the port's input is cleared
                    // before verification starts.
                    System.Threading.Thread.Sleep(1000);
                    e.COMPort.ClearCom();
                }

                e.COMPort.LogText += "\r\nVerifying " + Name + " on " + e.COMPort + "...";

                PreVerify(e);
                DoVerify(e);
                PostVerify(e);

                e.COMPort.Close();
            }
            catch (Exception E)
            {
                if (torlerioCom != null) e.COMPort.Close();
                e.Success = false;
                e.ErrorText = E.Message + "\r\nCheck log for more details.";
                e.ErrorCaption = "Verify error!";
                e.COMPort.LogText += "\r\n\r\nCoProcessor verify FAIL!";
                failed = true;
            }

            if (!failed)
            {
                TimeSpan ts = DateTime.Now - startTime;
                e.COMPort.LogText += "\r\n\r\nCoProcessor Verify OK!, time spent: " + ts.Minutes + ":" + ts.Seconds.ToString("00") + ":" + ts.Milliseconds.ToString("000");
            }
        }



    }
}
