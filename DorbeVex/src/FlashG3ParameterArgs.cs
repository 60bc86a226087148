/*
 * Carries the COM port and inverter information for a G3 flash run, plus four firmware file paths
 * that are set after construction. flashState starts at FLASHSTATE_COP through both its
 * initializer and the constructor.
 */
using WelreLor;
using IntelHex;
using ZenvoRia;
using Microsoft.Win32.SafeHandles;
using ZalroRio;

namespace DorbeVex
{
	public class FlashG3ParameterArgs : FlashParameterArgs
	{
		public FlashG3ParameterArgs(IWelreLor COMPort, IInverterInfo inverterInfo)
		{
			this.COMPort = COMPort;
			this.InverterInfo = inverterInfo;
			this.flashState = G3FlashState.FLASHSTATE_COP;
		}
		
		public IInverterInfo InverterInfo { get; set; }

		public string CopFwFile { get; set; }
		public string CopGuiFwFile { get; set; }
		public string DspFwFile { get; set; }
		public string DspKernelFile { get; set; }

        public G3FlashState flashState = G3FlashState.FLASHSTATE_COP;
	}
}
