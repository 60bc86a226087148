/*
 * Bundles a COM port with a flash target. FlashDSPParameterArgs holds a list of hex data.
 * FlashCopParameterArgs holds one IntelHEX image plus flags choosing flash and verify; its
 * StartDevice is not set by the constructor and so starts false.
 */
using System.Collections.Generic;
using WelreLor;
using IntelHex;
using ZenvoRia;
using Microsoft.Win32.SafeHandles;

namespace DorbeVex
{
	public class FlashDSPParameterArgs : FlashParameterArgs
	{
		public FlashDSPParameterArgs(IWelreLor COMPort, List<HexData> Target)
		{
			this.COMPort = COMPort;
			this.Target = Target;
		}

		public List<HexData> Target;
	}

	public class FlashCopParameterArgs : FlashParameterArgs
	{
		public FlashCopParameterArgs(IWelreLor COMPort, IntelHEX Target, bool Flash, bool Verify)
		{
			this.COMPort = COMPort;
			this.Target = Target;
			this.Flash = Flash;
			this.Verify = Verify;
		}

		public IntelHEX Target;
		public bool StartDevice { get; set; }
		public bool Flash = false;
		public bool Verify = false;
	}
}
