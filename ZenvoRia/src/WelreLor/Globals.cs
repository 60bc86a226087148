/*
 * Holds process-wide settings as mutable static fields: flash job options, firmware file paths,
 * the identify range, default serial and protocol values, toolbar and log toggles, and the monitor
 * refresh rate. Every caller reads and writes the same values, which start at the initializers
 * shown. UsingModbus is derived from Protocol. Default takes a snapshot of the current connection
 * fields.
 */
using ZenvoRia;
using ZalroRio;
using DorteVik;
using System.IO.Ports;
using System.Xml.Serialization;
namespace WelreLor
{
    public class Globals
    {
        /// <summary>
        /// True only for MODBUS_RTU or MODBUS_ASCII. It is evaluated on every read, so it follows later
        /// changes to Protocol.
        /// </summary>
        public static bool UsingModbus
        {
            get
            {
                return Globals.Protocol == DorteVik.Protocol.MODBUS_RTU || 
                       Globals.Protocol == DorteVik.Protocol.MODBUS_ASCII;
            }
        }

        public static bool CopVerifyData = true;

        public static bool CopSendExtra = true;

        public static string OptimalCopFile;
        public static string OptimalDspFile;
        public static string OptimalGuiFile;

        public static int CopTypeIndex = 2;

        public static string CopFile;
        public static string GUIFile;
        public static string DSPFile;

        public static SmartFlashJobs SmartJob = SmartFlashJobs.BOTH_COP_AND_DSP;

        public static bool SmartUseDefault = false;

        public static bool SmartRepeat = false;

        public static bool FwUpdateOverAdi = false;

        public static bool IdentifyWithP2P = true;

        public static int IdentifyStart = 1;

        public static int IdentifyStop = 10;



        public static bool OldGui = false;

        public static DorteVik.Protocol Protocol = DorteVik.Protocol.TORLERIO_SERIAL;

        /// <summary>
        /// These start values match the BasicInverterInfo constructor: 9600 baud, 7 data bits, even
        /// parity, one stop bit, TORLERIO_SERIAL.
        /// </summary>
        public static int ComBaudRate = 9600;
        public static Parity ComParity = Parity.Even;
        public static int ComDataBits = 7;
        public static StopBits ComStopBits = StopBits.One;
        public static int InverterID = 1;
        public static string ComPort = "COM1";
        public static int TimeOut = 3;
        public static int Retries = 1;
        public static bool ContinueOnError = false;
        
        public static bool ToolStripParameterOptions = true;
        public static bool ToolStripMonitorOptions = true;
        public static bool ToolStripFlashOptions = true;
        
        public static bool LogClearBeforeStart = true;

        public static bool ShowKeyboardTips = true;

        public static int MonitorRefreshRate = 100;

        public static bool ShowHiddenParameters = false;

        public static bool ShowExtraErrorInfo = false;

        /// <summary>
        /// Builds a new BasicInverterInfo on every read. Later changes to the static fields do not
        /// reach an earlier snapshot. Fw and Protocols are not set and keep their type defaults.
        /// </summary>
        public static BasicInverterInfo Default
        {
            get
            {
                return new BasicInverterInfo
                {
                    ComPort = ComPort,
                    ComBaudRate = ComBaudRate,
                    ComDataBits = ComDataBits,
                    ComParity = ComParity,
                    ComStopBits = ComStopBits,
                    InverterID = InverterID,
                    Protocol = Protocol
                };
            }
        }
    }
}
