/*
 * The user-scoped settings that the main form restores in Form1_Load and saves when it closes.
 * The defaults follow the initializers of WelreLor.Globals; the file and folder paths start unset.
 * WindowLocation 0,0 with WindowSize 300,300 means no window position was saved yet.
 * Autodetect sends the discover packet to NetworkDiscoverAddress:NetworkDiscoverPort and listens
 * for the adapters on NetworkServerPort.
 */
namespace DorriLio.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point WindowLocation
        {
            get
            {
                return ((global::System.Drawing.Point)(this["WindowLocation"]));
            }
            set
            {
                this["WindowLocation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300, 300")]
        public global::System.Drawing.Size WindowSize
        {
            get
            {
                return ((global::System.Drawing.Size)(this["WindowSize"]));
            }
            set
            {
                this["WindowSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WindowMaximized
        {
            get
            {
                return ((bool)(this["WindowMaximized"]));
            }
            set
            {
                this["WindowMaximized"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowHiddenParameters
        {
            get
            {
                return ((bool)(this["ShowHiddenParameters"]));
            }
            set
            {
                this["ShowHiddenParameters"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowExtraErrorInfo
        {
            get
            {
                return ((bool)(this["ShowExtraErrorInfo"]));
            }
            set
            {
                this["ShowExtraErrorInfo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ContunueOnError
        {
            get
            {
                return ((bool)(this["ContunueOnError"]));
            }
            set
            {
                this["ContunueOnError"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int TimeOut
        {
            get
            {
                return ((int)(this["TimeOut"]));
            }
            set
            {
                this["TimeOut"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int Retries
        {
            get
            {
                return ((int)(this["Retries"]));
            }
            set
            {
                this["Retries"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowKeyboardTips
        {
            get
            {
                return ((bool)(this["ShowKeyboardTips"]));
            }
            set
            {
                this["ShowKeyboardTips"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OldGUI
        {
            get
            {
                return ((bool)(this["OldGUI"]));
            }
            set
            {
                this["OldGUI"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9600")]
        public int IdentifyBaudRate
        {
            get
            {
                return ((int)(this["IdentifyBaudRate"]));
            }
            set
            {
                this["IdentifyBaudRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public int IdentifyDataBits
        {
            get
            {
                return ((int)(this["IdentifyDataBits"]));
            }
            set
            {
                this["IdentifyDataBits"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Even")]
        public global::System.IO.Ports.Parity IdentifyParity
        {
            get
            {
                return ((global::System.IO.Ports.Parity)(this["IdentifyParity"]));
            }
            set
            {
                this["IdentifyParity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("One")]
        public global::System.IO.Ports.StopBits IdentifyStopBits
        {
            get
            {
                return ((global::System.IO.Ports.StopBits)(this["IdentifyStopBits"]));
            }
            set
            {
                this["IdentifyStopBits"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TORLERIO_SERIAL")]
        public global::DorteVik.Protocol Protocol
        {
            get
            {
                return ((global::DorteVik.Protocol)(this["Protocol"]));
            }
            set
            {
                this["Protocol"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
        public string ComPort
        {
            get
            {
                return ((string)(this["ComPort"]));
            }
            set
            {
                this["ComPort"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int InverterID
        {
            get
            {
                return ((int)(this["InverterID"]));
            }
            set
            {
                this["InverterID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CopSendExtra
        {
            get
            {
                return ((bool)(this["CopSendExtra"]));
            }
            set
            {
                this["CopSendExtra"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CopVerifyData
        {
            get
            {
                return ((bool)(this["CopVerifyData"]));
            }
            set
            {
                this["CopVerifyData"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int CopTypeIndex
        {
            get
            {
                return ((int)(this["CopTypeIndex"]));
            }
            set
            {
                this["CopTypeIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int MonitorRefreshRate
        {
            get
            {
                return ((int)(this["MonitorRefreshRate"]));
            }
            set
            {
                this["MonitorRefreshRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ToolStripParameterOptions
        {
            get
            {
                return ((bool)(this["ToolStripParameterOptions"]));
            }
            set
            {
                this["ToolStripParameterOptions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ToolStripMonitorOptions
        {
            get
            {
                return ((bool)(this["ToolStripMonitorOptions"]));
            }
            set
            {
                this["ToolStripMonitorOptions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ToolStripFlashOptions
        {
            get
            {
                return ((bool)(this["ToolStripFlashOptions"]));
            }
            set
            {
                this["ToolStripFlashOptions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IdentifyWithP2P
        {
            get
            {
                return ((bool)(this["IdentifyWithP2P"]));
            }
            set
            {
                this["IdentifyWithP2P"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int IdentifyStart
        {
            get
            {
                return ((int)(this["IdentifyStart"]));
            }
            set
            {
                this["IdentifyStart"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int IdentifyStop
        {
            get
            {
                return ((int)(this["IdentifyStop"]));
            }
            set
            {
                this["IdentifyStop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string CopFile
        {
            get
            {
                return ((string)(this["CopFile"]));
            }
            set
            {
                this["CopFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string DSPFile
        {
            get
            {
                return ((string)(this["DSPFile"]));
            }
            set
            {
                this["DSPFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string OptimalCopFile
        {
            get
            {
                return ((string)(this["OptimalCopFile"]));
            }
            set
            {
                this["OptimalCopFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string OptimalGuiFile
        {
            get
            {
                return ((string)(this["OptimalGuiFile"]));
            }
            set
            {
                this["OptimalGuiFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string OptimalDspFile
        {
            get
            {
                return ((string)(this["OptimalDspFile"]));
            }
            set
            {
                this["OptimalDspFile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool FwUpdateOverAdi
        {
            get
            {
                return ((bool)(this["FwUpdateOverAdi"]));
            }
            set
            {
                this["FwUpdateOverAdi"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("BOTH_COP_AND_DSP")]
        public global::ZenvoRia.SmartFlashJobs SmartJob
        {
            get
            {
                return ((global::ZenvoRia.SmartFlashJobs)(this["SmartJob"]));
            }
            set
            {
                this["SmartJob"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SmartUseDefault
        {
            get
            {
                return ((bool)(this["SmartUseDefault"]));
            }
            set
            {
                this["SmartUseDefault"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SmartRepeat
        {
            get
            {
                return ((bool)(this["SmartRepeat"]));
            }
            set
            {
                this["SmartRepeat"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LogClearBeforeStart
        {
            get
            {
                return ((bool)(this["LogClearBeforeStart"]));
            }
            set
            {
                this["LogClearBeforeStart"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableFactoryFunctions
        {
            get
            {
                return ((bool)(this["EnableFactoryFunctions"]));
            }
            set
            {
                this["EnableFactoryFunctions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EnableMonitor
        {
            get
            {
                return ((bool)(this["EnableMonitor"]));
            }
            set
            {
                this["EnableMonitor"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EnableKeyboardSimulator
        {
            get
            {
                return ((bool)(this["EnableKeyboardSimulator"]));
            }
            set
            {
                this["EnableKeyboardSimulator"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string fileDSP
        {
            get
            {
                return ((string)(this["fileDSP"]));
            }
            set
            {
                this["fileDSP"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string fileCoP
        {
            get
            {
                return ((string)(this["fileCoP"]));
            }
            set
            {
                this["fileCoP"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string fileOpen
        {
            get
            {
                return ((string)(this["fileOpen"]));
            }
            set
            {
                this["fileOpen"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.255")]
        public string NetworkDiscoverAddress
        {
            get
            {
                return ((string)(this["NetworkDiscoverAddress"]));
            }
            set
            {
                this["NetworkDiscoverAddress"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public int NetworkDiscoverPort
        {
            get
            {
                return ((int)(this["NetworkDiscoverPort"]));
            }
            set
            {
                this["NetworkDiscoverPort"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5001")]
        public int NetworkServerPort
        {
            get
            {
                return ((int)(this["NetworkServerPort"]));
            }
            set
            {
                this["NetworkServerPort"] = value;
            }
        }
    }
}
