/*
 * Carries one firmware update progress report to event handlers: a percentage, a message text and
 * whether the update failed.
 */
using System;
using ZalroRio;
using TORLERIODfuse;
using Microsoft.Win32.SafeHandles;

namespace DorbeVex
{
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
