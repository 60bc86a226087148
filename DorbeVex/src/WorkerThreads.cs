/*
 * Provides BackgroundWorker DoWork handlers that each flash one chip. Each handler takes its job
 * arguments from e.Argument and puts that same object in e.Result, so the completion handler sees
 * any error caption and text set here. It then hands the real work, along with sender, to a
 * flasher object.
 */
using System.Windows.Forms;
using WelreLor;
using ZenvoRia;
using System.ComponentModel;
using DorbeVex.flashing;

namespace DorbeVex
{
    public class WorkerThreads
    {
        /// <summary>
        /// Worker method that flashes the STM board.
        /// </summary>
        public static void workThreadFlashG3_DoWork(object sender, DoWorkEventArgs e)
        {           
            FlashG3ParameterArgs args = (FlashG3ParameterArgs)(e.Argument);                       
            IWelreLor comPort = args.COMPort;
            e.Result = args;

            if (comPort != null)
            {
                // check serialport availability:
                if (comPort.IsBusy || comPort.IsLocked) 
                {
                    args.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
                    args.ErrorCaption = "COM Port busy";
                }
                else
                {
                    STM32F3 torlerioRS232Flash = new STM32F3();
                    torlerioRS232Flash.DoWork(sender, args);
                }
            }
            else
            {
                args.ErrorCaption = "Invalid COM port";
                args.ErrorText = "Invalid COM port specified" + "\r\n" +
                                 "Please check connection setting for inverter!";
            }
        }

        /// <summary>
        /// Worker method that flashes the CoP.
        /// </summary>
        public static void workThreadFlashCop_DoWork(object sender, DoWorkEventArgs e)
        {
            FlashCopParameterArgs args = (FlashCopParameterArgs)(e.Argument);            
            // The flasher type comes from Globals.CopTypeIndex, not from args. Unlike the other
            // handlers, no port check happens here. An index the factory does not map, such as 3
            // for STM32F3, gives null, so the job ends with args unchanged.
            copFlash torlerioRS232Flash = Factory.CreateCopFlash(Globals.CopTypeIndex);

            if (torlerioRS232Flash != null)
            {
                torlerioRS232Flash.DoWork(sender, args);
            }
            e.Result = args;
        }

        /// <summary>
        /// Worker method that flashes the DSP.
        /// </summary>
        public static void workThreadFlashDSP_DoWork(object sender, DoWorkEventArgs e)
        {
            FlashDSPParameterArgs args = (FlashDSPParameterArgs)(e.Argument);
            IWelreLor comPort = args.COMPort;
            e.Result = args;

            // Same null, busy and locked port checks as the STM board handler; here a new TexasDSP
            // does the flashing.
            if (comPort != null)
            {
                //check serialport availability:
                if (comPort.IsBusy || comPort.IsLocked ) 
                {
                    args.ErrorText = "COM Port is busy. \r\nPlease select another COM Port or abort operations.";
                    args.ErrorCaption = "COM Port busy";
                }
                else
                {                    
                    TexasDSP torlerioDSPFlash = new TexasDSP();            
                    torlerioDSPFlash.DoWork(sender, args);
                }
            }
            else
            {
                args.ErrorCaption = "Invalid COM port";
                args.ErrorText = "Invalid COM port specified" + "\r\n" +
                                 "Please check connection setting for inverter!";
            }
        }
    }
}
