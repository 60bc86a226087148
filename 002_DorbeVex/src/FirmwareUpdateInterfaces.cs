using System;
using ZalroRio;
using TORLERIODfuse;
using Microsoft.Win32.SafeHandles;

namespace DorbeVex
{
	public delegate void FirmwareUpdateProgressEventHandler(object sender, FirmwareUpdateProgressEventArgs e);
	/// <summary>
	/// Firmware update interface
	/// </summary>
	public interface IFirmwareUpdate 
	{
		event FirmwareUpdateProgressEventHandler OnFirmwareUpdateProgress;

		void UpdateFirmware(string dfuFilePath, bool doMassErase);

		void MassErase();
    }

	public class FirmwareUpdateProgressEventArgs : EventArgs
	{
		public float Percentage;
		public string Message;
		public bool Failed;
		public FirmwareUpdateProgressEventArgs(float Percentage, string Message, bool Failed)
		{
			this.Percentage = Percentage;
			this.Message = Message;
			this.Failed = Failed;
		}
	}
}
