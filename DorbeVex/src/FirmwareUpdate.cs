/*
 * Updates and erases firmware on a single USB DFU device through STDFUWrapper calls, and reports
 * each stage through OnFirmwareUpdateProgress instead of throwing to the caller. UpdateFirmware
 * stores the file path and erase choice in fields. DoFirmwareUpdate then parses the file, opens
 * the device, erases either all memory or only the sectors the file overlaps, writes each data
 * element in fixed-size blocks, and finishes with Detach at the file's boot start address.
 * OpenDFU_Device finds the device through SetupAPI, chooses the write block size from the device
 * descriptor and builds the sector map that PartialErase consults. The erase, write and address
 * helpers wait for dfuIDLE before and after each download, clearing status between polls, and the
 * USB handle is closed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using TORLERIODfuse;
using ZalroRio;

using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace DorbeVex
{
	//TORLERIODfuse dependant functionality
	public class FirmwareUpdate : Win32Usb, IFirmwareUpdate
	{
		/// <summary>
		/// Raised with a percentage, a message and an error flag. Failures inside UpdateFirmware
		/// and the public MassErase arrive here with the flag set and percentage 100, not as
		/// exceptions.
		/// </summary>
		public event FirmwareUpdateProgressEventHandler OnFirmwareUpdateProgress;

		/// <summary>
		/// Compared with the SetupDiGetClassDevs result in OpenDFU_Device to detect a failed
		/// device-set query.
		/// </summary>
		private readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

		// Open the DFU requests interface
		private readonly Guid _guidDfu = new Guid("3FE809AB-FB91-4CB5-A643-69670D52366E");
		private Guid _guidApp = new Guid("CB979912-5029-420A-AEB1-34FC0A7D5726");
		
		private string DFU_FilePath = "";
		/// <summary>
		/// Filled by OpenDFU_Device with the upper-cased interface path that it passes to
		/// STDFU_Open.
		/// </summary>
		private string DFU_DevicePath = "";
		
		private SafeFileHandle _ParentHandle = null;

		/// <summary>
		/// IDs FindDevice looks for in device paths, formatted as four lowercase hex digits each.
		/// </summary>
		private const ushort DfuVid = 0x0483;
		private const ushort DfuPid = 0xDF11;

		/// <summary>
		/// Sector map of the opened device, filled through the out parameter of OpenDFU_Device and
		/// passed to PartialErase.
		/// </summary>
		private List<MappingSector> Sectors;

		/// <summary>
		/// True selects a full erase; false erases only the sectors overlapped by file data.
		/// </summary>
		private bool DoMassErase = false;
		/// <summary>
		/// Runs synchronously on the calling thread. The path and erase choice are kept in fields
		/// because DoFirmwareUpdate reads them from there, and results come back only through the
		/// progress event.
		/// </summary>
		public void UpdateFirmware(string dfuFilePath, bool doMassErase)
		{
			DFU_FilePath = dfuFilePath;
			DoMassErase = doMassErase;
			DoFirmwareUpdate();
		}

		/// <summary>
		/// Standalone full erase: opens the device, erases it and closes it, reporting progress at
		/// 0, 10 and 20 percent, then 100 on success. Any exception becomes a final progress event
		/// with the error flag set.
		/// </summary>
		public void MassErase()
		{
			IntPtr hUsbHandle = IntPtr.Zero;
			try
			{
				ushort MaxWriteBlockSize;
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(0, "Detecting device", false));
				FindAndDetachHID();

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(10, "Opening the device", false));
				hUsbHandle = OpenDFU_Device(out Sectors, out MaxWriteBlockSize);

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(20, "Performing mass erase", false));
				MassErase(hUsbHandle);

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(100, "Mass erase complete", false));
			}
			catch (Exception ex)
			{
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(100, ex.Message, true));
			}
			finally
			{
				// Closed only if OpenDFU_Device returned a handle; a failure before that leaves it
				// at IntPtr.Zero.
				if (hUsbHandle != IntPtr.Zero) STDFUWrapper.STDFU_Close(ref hUsbHandle);
			}
		}

		private void DoFirmwareUpdate()
		{
			IntPtr hUsbHandle = IntPtr.Zero;
			byte[] dataBuffer;
			// Overwritten by OpenDFU_Device, which sets 1024 unless the device descriptor calls
			// for 2048.
			ushort MaxWriteBlockSize = 1024;

			try
			{
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(0, "Detecting device", false));
				FindAndDetachHID();

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(2, "Loading the DFU file", false));
				// If parsing throws, the device is never opened and the catch reports the message.
				DfuFile dfuFile = DfuFile.FromFile(DFU_FilePath);
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(5, string.Format("DFU file parsed {0}", dfuFile.TotalElementSize), false));

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(3, "Opening the device", false));
				hUsbHandle = OpenDFU_Device(out Sectors, out MaxWriteBlockSize);

				if (DoMassErase)
				{
					if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(4, "Performing mass erase", false));
					MassErase(hUsbHandle);
					if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(5, "Mass erase complete", false));
				}
				else
				{
					if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(4, "Performing partial erase", false));
					// Uses the sector map just returned by OpenDFU_Device, so the device must be
					// opened first.
					PartialErase(hUsbHandle, dfuFile.Data, Sectors);
					if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(5, "Partial erase complete", false));
				}
				Thread.Sleep(500);

				uint TotalBlockCount = 0;
				uint PerformedBlockCount = 0;
				foreach (DfuDataChunk block in dfuFile.Data)
				{
					TotalBlockCount += block.ElementSize / MaxWriteBlockSize;
				}
				               
				// j counts elements so that the padding rule below can tell the final element from
				// the rest.
				int j = 0;
				foreach (DfuDataChunk block in dfuFile.Data)
				{
					// Ceiling division gives the block count. For example, a 5000 byte element
					// with 1024 byte blocks needs (5000 + 1023) / 1024 = 5 writes, and the last
					// one carries 904 bytes.
					for (uint i = 0; i < (block.ElementSize + MaxWriteBlockSize - 1) / MaxWriteBlockSize; i++)
					{
						// Progress runs from 10 toward 90 within each element and restarts for the
						// next one. Block 2 of that 5000 byte element reports 10 + 80 * 2 * 1024 /
						// 5000 = 42 after integer division.
						if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(10 + 80 * i * MaxWriteBlockSize / block.ElementSize, "Writing block " + i.ToString(), false));
						// Slice i of the element's data; the final slice may be shorter than a
						// full block.
						dataBuffer = block.ElementData.Skip((int)(MaxWriteBlockSize * i)).Take(MaxWriteBlockSize).ToArray();
						// A short final slice is padded with 0xFF up to a full block unless it
						// belongs to the last element, which is sent at its real length. In the
						// example, the last 904 bytes become 1024, with 120 bytes of 0xFF.
						if (dataBuffer.Length < MaxWriteBlockSize && j < dfuFile.Data.Count - 1)
						{
							//Not last chunk, fill buffer up with 0xFF;
							int usedLength = dataBuffer.Length;
							Array.Resize(ref dataBuffer, MaxWriteBlockSize);
							for (int x = usedLength; x < MaxWriteBlockSize; x++)
							{
								dataBuffer[x] = 0xFF;
							}
						}
						// Each element is written at its own ElementAddress; WriteBlock sets the
						// address pointer only when i is 0.
						WriteBlock(hUsbHandle, block.ElementAddress, dataBuffer, i, MaxWriteBlockSize);
						PerformedBlockCount++;
					}
					j++;
				}
				
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(95, "Restarting", false));
				// Passes the file's boot start address, so the device is pointed there before the
				// zero-length download that leaves DFU mode.
				Detach(hUsbHandle, dfuFile.BootStartAdress);

				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(100, "Programming CoProcessor complete", false));
			}
			catch (Exception ex)
			{
				if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(100, ex.Message, true));
			}
			finally
			{
				if (hUsbHandle != IntPtr.Zero) STDFUWrapper.STDFU_Close(ref hUsbHandle);
			}
		}

		/// <summary>
		/// Returns true if any present device exposing the DFU interface GUID has a path containing
		/// the vid/pid text, for example vid_0483&amp;pid_df11 for the class constants. The match
		/// is a case-sensitive substring search. Enumeration errors other than reaching the end of
		/// the list throw.
		/// </summary>
		public bool FindDevice(UInt16 nVid, UInt16 nPid)
		{
			string strNextDeviceName = "";

			string strSearchName = string.Format("vid_{0:x4}&pid_{1:x4}", nVid, nPid);

			Guid guidDfu = _guidDfu;
			// The device set is destroyed in finally on every path, including the early return of
			// true.
			IntPtr hInfoSet = SetupDiGetClassDevs(ref guidDfu, null, IntPtr.Zero, (uint)(DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_DEVICEINTERFACE));

			try
			{
				DeviceInterfaceData oInterface = new DeviceInterfaceData();
				oInterface.Size = (uint)Marshal.SizeOf(oInterface);

				// Enumerate all devices
				int i = 0;
				// Enumeration stops when SetupDiEnumDeviceInterfaces returns false; the last Win32
				// error then shows whether that was the normal end of the list.
				while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref guidDfu, (uint)i, ref oInterface))
				{
					strNextDeviceName = GetDevicePath(hInfoSet, ref oInterface);

					if (strNextDeviceName.IndexOf(strSearchName) >= 0 )
					{
						//Found the device
						return true;
					}
					i++;
				}

				// Check for an error
				if (Marshal.GetLastWin32Error() != 0)
				{
					if (ERROR_NO_MORE_ITEMS == Marshal.GetLastWin32Error())
					{
						// Enumeration failed - maybe the driver hasn't been loaded?
						i = 0;
					}
					else if (ERROR_INVALID_USER_BUFFER == Marshal.GetLastWin32Error())
					{
						throw new Exception("Size member of hInfoSet is not set correctly (5 for 32bit or 8 for 64bit)");
					}
					else
					{
						//Unknown exception
						throw new Exception("SetupDiEnumDeviceInterfaces returned error " + Marshal.GetLastWin32Error().ToString());
					}
				}
			}
			finally
			{
				SetupDiDestroyDeviceInfoList(hInfoSet);
			}
			return false;
		}

		private void FindAndDetachHID()
		{
			if (FindDevice(DfuVid, DfuPid))
			{
			}
		}

		/// <summary>
		/// Two-call pattern: the first call, with no buffer, only reports the required size and is
		/// expected to fail; the second fills oDetail. Returns null when the first call succeeds or
		/// the second fails.
		/// </summary>
		private string GetDevicePath(IntPtr hInfoSet, ref DeviceInterfaceData oInterface)
		{
			UInt32 nRequiredSize = 0;

			if (!SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref nRequiredSize, IntPtr.Zero))
			{
				DeviceInterfaceDetailData oDetail = new DeviceInterfaceDetailData();

				// Size must be the structure's fixed header size as SetupAPI defines it for the
				// pointer width (8 on 64-bit, 5 on 32-bit), not the full marshaled size.
				if (IntPtr.Size == 8)
					oDetail.Size = 8;
				else if (IntPtr.Size == 4)
					oDetail.Size = 5;
				else
					throw new Exception("Operating system is neither 32 nor 64 bits!");

				if (SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, nRequiredSize, ref nRequiredSize, IntPtr.Zero))
				{
					return oDetail.DevicePath;
				}
			}
			return null;
		}
		
		//The function opens the DFU device which has to be found on any USB port in the system.
		//It also creates a logical map of the DFU device flash memory.
		//The function returns the USB handle to the DFU device.
		public IntPtr OpenDFU_Device(out List<MappingSector> Sectors, out ushort MaxWriteBlockSize)
		{
			int TryCount = 10;
			uint DFUDeviceCount = 0;
			DeviceInterfaceData oInterface = new DeviceInterfaceData();
			oInterface.Size = (uint)Marshal.SizeOf(oInterface);
			uint Length = 0;
			DeviceInterfaceDetailData oDetail = new DeviceInterfaceDetailData();
			
			Guid guidDfu = _guidDfu;
			IntPtr hInfoSet = SetupDiGetClassDevs(ref guidDfu, null, IntPtr.Zero, (uint)(DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_DEVICEINTERFACE));
			
			IntPtr hUsbHandle = IntPtr.Zero;
		
			Sectors = null;
			MaxWriteBlockSize = 0x400;						// Defaults for DFU 1.0 spec
			
			try
			{
				if (hInfoSet == INVALID_HANDLE_VALUE)
				{
					throw new Exception("SetupDiGetClassDevs returned error=" + Marshal.GetLastWin32Error());
				}

				// At times the DFU device just does not want to show up - this can be due to stale
				// driver information.  Give ten chances before giving up.
				
				//Iterate until found
				while (TryCount-- > 0)
				{
					DFUDeviceCount = 0;
					
					// Counts devices by enumerating indexes 0, 1, 2 and so on until the call
					// fails.
					while (SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref guidDfu, DFUDeviceCount, ref oInterface))
					{
						DFUDeviceCount++;
					}
					// With none found, it waits 500 ms and rebuilds the device set so that newly
					// attached devices can appear; ten passes give about five seconds.
					if (DFUDeviceCount == 0)
					{
						Thread.Sleep(500);
						SetupDiDestroyDeviceInfoList(hInfoSet);
						hInfoSet = SetupDiGetClassDevs(ref guidDfu, null, IntPtr.Zero, (uint)(DIGCF.DIGCF_PRESENT | DIGCF.DIGCF_DEVICEINTERFACE));
					}
					else
						break;
				}
				// Ends here when no device appeared after all passes, or when two or more are
				// attached.
				if (DFUDeviceCount != 1)
					throw new Exception("There must be exactly one DFU device attached to the computer");

				//Get the basic information
				SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref guidDfu, 0, ref oInterface);

				// This call only fills Length with the required detail size; its return value is
				// not used.
				SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref Length, IntPtr.Zero);

				if (IntPtr.Size == 8)
					oDetail.Size = 8;
				else if (IntPtr.Size == 4)
					oDetail.Size = 5;
				else
					throw new Exception("Operating system is neither 32 nor 64 bits!");

				// Guards the fixed-size marshaled structure against a path longer than it can
				// hold.
				if (Marshal.SizeOf(oDetail) < Length)
				{
					throw new Exception("ifDetail too small");
				}
				if (SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, Length, ref Length, IntPtr.Zero))
				{
					DFU_DevicePath = oDetail.DevicePath.ToUpper();
					
					// The wrapper calls are treated as successful only when they return
					// 0x12340000; any other value throws with the last Win32 error.
					if (0x12340000u == STDFUWrapper.STDFU_Open(DFU_DevicePath, ref hUsbHandle))
					{
						if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(10, "DFU device opened OK", false));
						
						USB_DeviceDescriptor sUSBDevDescr = new USB_DeviceDescriptor();
						if (0x12340000u == STDFUWrapper.STDFU_GetDeviceDescriptor(ref hUsbHandle, ref sUSBDevDescr))
						{
							// bcdDevice picks the write block size: 0x011A and 0x0200 give 1024,
							// 0x2100 and 0x2200 give 2048, and any other value keeps the 0x400
							// default set above.
							switch (sUSBDevDescr.bcdDevice)
							{
								case 0x011A:
								case 0x0200:
									MaxWriteBlockSize = 1024;
									break;
								case 0x2100:
								case 0x2200:
									MaxWriteBlockSize = 2048;
									break;
							}

							
							//Get DFU functional descriptor to verify status
							uint pDFUClass = 0;
							uint pDFUSubclass = 0;
							DFU_FunctionalDescriptor DFUFuncDesc = new DFU_FunctionalDescriptor();
							
							// The DFU descriptor is read here to confirm the device answers and to
							// show its version; CreateMappingFromDevice reads it again for the
							// interface count.
							if (0x12340000u == STDFUWrapper.STDFU_GetDFUDescriptor(ref hUsbHandle, ref  pDFUClass, ref pDFUSubclass, ref DFUFuncDesc))
							{
								if (OnFirmwareUpdateProgress != null) OnFirmwareUpdateProgress(this, new FirmwareUpdateProgressEventArgs(14, "Got DFU Descriptor " + DFUFuncDesc.bcdDFUVersion.ToString(), false));

								//Get list of memory sectors from the DLL
								Sectors = this.CreateMappingFromDevice(hUsbHandle);
							}
							else
								throw new Exception("STDFU_GetDFUDescriptor failed, error code=" + Marshal.GetLastWin32Error());
						}
						else
							throw new Exception("STDFU_GetDeviceDescriptor failed, error code=" + Marshal.GetLastWin32Error());
					}
					else
					{
						throw new Exception("STDFU_Open failed, error code=" + Marshal.GetLastWin32Error());
					}
				}
			}
			catch (Exception ex)
			{
				// Rethrown as a plain Exception carrying only the message, so callers see the text
				// but not the original exception type or stack trace.
				throw new Exception(ex.Message);
			}
			finally
			{
				// The device set is destroyed whether or not opening succeeded; the USB handle
				// itself stays open for the caller.
				SetupDiDestroyDeviceInfoList(hInfoSet);
			}

			return hUsbHandle;
		}

		/// <summary>
		/// Full erase: waits for dfuIDLE, downloads only the first byte of pData at block 0 (no
		/// address follows), then waits for dfuIDLE again. A failing configuration select or
		/// download throws with the result in hex.
		/// </summary>
		private void MassErase(IntPtr hDevice)
		{
			DFU_Status myStatus = new DFU_Status();
			uint STDFU_Result;
			byte[] pData = {0x41, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff};

			if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_SelectCurrentConfiguration(ref hDevice, 0, 0, 1)))
			{
				// Loop delay until we get stable status
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
				// A poll that does not show dfuIDLE clears the status before polling again, so an
				// error state left by an earlier command does not block this one.
				while (myStatus.bState != (byte)State.dfuIDLE)
				{
					STDFUWrapper.STDFU_ClrStatus(ref hDevice);
					STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
				}

				if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_Dnload(ref hDevice, pData, 1, 0)))
				{
					// Loop delay until we get stable status
					STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
					while (myStatus.bState != (byte)State.dfuIDLE)
					{
						STDFUWrapper.STDFU_ClrStatus(ref hDevice);
						STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
					}
				}
				else
				{
					throw new Exception("STDFU_Dnload returned " + STDFU_Result.ToString("X8"));
				}
			}
			else
			{
				throw new Exception("STDFU_SelectCurrentConfiguration returned " + STDFU_Result.ToString("X8"));
			}
		}

		/// <summary>
		/// Erases each sector whose range [start, start + size) overlaps an element's range
		/// [address, address + size).
		/// </summary>
		public void PartialErase(IntPtr hDevice, List<DfuDataChunk> data, List<MappingSector> SectorList)
		{
			foreach (DfuDataChunk block in data)
			{
				foreach (MappingSector sector in SectorList)
				{
					// Example: an element at 0x08000000 of size 0x5000 with 0x4000 byte sectors
					// overlaps the sectors at 0x08000000 and 0x08004000, but not the one at
					// 0x08008000, because 0x08005000 is not above 0x08008000.
					if (block.ElementAddress < (sector.DwStartAddress + sector.DwSectorSize) &&
						(block.ElementAddress + block.ElementSize) > sector.DwStartAddress)
					{
						// A sector touched by several elements is erased once for each of them.
						EraseSector(hDevice, sector.DwStartAddress);
					}
				}
			}
		}

		/// <summary>
		/// Erases one sector by downloading five bytes at block 0, the command byte plus the
		/// address, between two waits for dfuIDLE. For example, address 0x08004000 puts 00 40 00 08
		/// into pData[1..4].
		/// </summary>
		private void EraseSector(IntPtr hDevice, uint Address)
		{
			DFU_Status myStatus = new DFU_Status();
			uint STDFU_Result;
			byte[] pData = {0x41, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff};
			// 0x41 is the erase command, bytes 1 to 4 hold the sector address (LSB first)

			pData[1] = (byte)(Address & 0xFF);
			pData[2] = (byte)((Address >> 8) & 0xFF);
			pData[3] = (byte)((Address >> 16) & 0xFF);
			pData[4] = (byte)((Address >> 24) & 0xFF);

			if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_SelectCurrentConfiguration(ref hDevice, 0, 0, 0)))
			{
				// Loop delay until we get stable status
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
				while (myStatus.bState != (byte)State.dfuIDLE)
				{
					STDFUWrapper.STDFU_ClrStatus(ref hDevice);
					STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
				}

				if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_Dnload(ref hDevice, pData, 5, 0)))
				{
					// Loop delay until we get stable status
					STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
					while (myStatus.bState != (byte)State.dfuIDLE)
					{
						STDFUWrapper.STDFU_ClrStatus(ref hDevice);
						STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
					}
				}
				else
				{
					throw new Exception("STDFU_Dnload returned " + STDFU_Result.ToString("X8"));
				}
			}
			else
			{
				throw new Exception("STDFU_SelectCurrentConfiguration returned " + STDFU_Result.ToString("X8"));
			}
		}


		/// <summary>
		/// Writes one block of at most MaxWriteBlockSize bytes and throws if Data is longer. The
		/// address pointer is set only for block 0; later blocks of an element carry only their
		/// block number, with no new address.
		/// </summary>
		public void WriteBlock(IntPtr hDevice, uint Address, byte[] Data, uint BlockNumber, ushort MaxWriteBlockSize)
		{
			byte[] pData = new byte[5];
			DFU_Status myStatus = new DFU_Status();
			uint STDFU_Result;

			if (Data.Length > MaxWriteBlockSize)
			{
				throw new Exception("Block size too big (" + Data.Length + ")");
			}

			// Set proper address pointer
			if (BlockNumber == 0)
			{
				SetAddressPointer(hDevice, Address);
			}

			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}

			// Data blocks are numbered from 2 upward, leaving 0 to the address and erase command
			// downloads in this class.
			if (0x12340000 != (STDFU_Result = STDFUWrapper.STDFU_Dnload(ref hDevice, Data, (uint)Data.Length, (ushort)(BlockNumber + 2))))
			{
				throw new Exception("STDFU_Dnload returned " + STDFU_Result.ToString("X8"));
			}

			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}
		}

		/// <summary>
		/// Sends the address command with the address little-endian in bytes 1 to 4 at block 0,
		/// waiting for dfuIDLE before and after; a failing download throws.
		/// </summary>
		private void SetAddressPointer(IntPtr hDevice, uint Address)
		{
			byte[] pData = new byte[5];
			DFU_Status myStatus = new DFU_Status();
			uint STDFU_Result;

			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}

			pData[0] = 0x21;														// Set address ptr command
			pData[1] = (byte)(Address & 0xFF);
			pData[2] = (byte)((Address >> 8) & 0xFF);
			pData[3] = (byte)((Address >> 16) & 0xFF);
			pData[4] = (byte)((Address >> 24) & 0xFF);

			if (0x12340000 != (STDFU_Result = STDFUWrapper.STDFU_Dnload(ref hDevice, pData, 5, 0)))
			{
				throw new Exception("STDFU_Dnload returned " + STDFU_Result.ToString("X8"));
			}

			// Loop delay until we get stable status
			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}

		}

		/// <summary>
		/// Ends the session. It sets the address pointer to Address as SetAddressPointer does, then
		/// sends a zero-length download. No return code is checked here, so device errors raise no
		/// exception from this method.
		/// </summary>
		public void Detach(IntPtr hDevice, uint Address)
		{
			byte[] pData = new byte[5];
			DFU_Status myStatus = new DFU_Status();

			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}

			pData[0] = 0x21;														// Set address ptr command
			pData[1] = (byte)(Address & 0xFF);
			pData[2] = (byte)((Address >> 8) & 0xFF);
			pData[3] = (byte)((Address >> 16) & 0xFF);
			pData[4] = (byte)((Address >> 24) & 0xFF);

			STDFUWrapper.STDFU_Dnload(ref hDevice, pData, 5, 0);

			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			while (myStatus.bState != (byte)State.dfuIDLE)
			{
				STDFUWrapper.STDFU_ClrStatus(ref hDevice);
				STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
			}

			//Send DFU_DNLOAD (Wlen = 0 to leave DFU mode)
			STDFUWrapper.STDFU_Dnload(ref hDevice, pData, 0, 0);

			//Get DFU Status
			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);

			// After the zero-length download, status is read, cleared and read once more, without
			// waiting for dfuIDLE.
			STDFUWrapper.STDFU_ClrStatus(ref hDevice);

			//get status after a clear
			STDFUWrapper.STDFU_GetStatus(ref hDevice, ref myStatus);
		}

		/// <summary>
		/// Builds one sector list from the string descriptor of each DFU interface, appending the
		/// sectors of each interface in order.
		/// </summary>
		private List<MappingSector> CreateMappingFromDevice(IntPtr hDevice)
		{
			List<MappingSector> Sectors = new List<MappingSector>();
			uint STDFU_Result;
			uint Class = 0;
			uint NumInt = 0;
			DFU_FunctionalDescriptor DFUFuncDesc = new DFU_FunctionalDescriptor();
			USB_InterfaceDescriptor InterfaceDescriptor = new USB_InterfaceDescriptor();
			uint i;

			// One 512-byte unmanaged buffer is reused for every string descriptor and freed in
			// finally.
			IntPtr pString = Marshal.AllocHGlobal(512);
			try
			{
				if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_GetDFUDescriptor(ref hDevice, ref Class, ref NumInt, ref DFUFuncDesc)))
				{
					// NumInt from the DFU descriptor gives the number of interfaces to read. A
					// failed string read ends the loop and keeps the sectors already parsed.
					for (i = 0; i < NumInt; i++)
					{
						if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_GetInterfaceDescriptor(ref hDevice, 0, Class, i, ref InterfaceDescriptor)))
						{
							if (InterfaceDescriptor.iInterface == 0)
							{
								throw new Exception("STDFU_GetInterfaceDescriptor bad value in iInterface");
							}

							if (0x12340000 == (STDFU_Result = STDFUWrapper.STDFU_GetStringDescriptor(ref hDevice, InterfaceDescriptor.iInterface, pString, 512)))
							{
								// For example, '@Internal Flash  /0x08000000/02*0016Ka,01*0064Kg'
								// parses to type FLASH with two 16384-byte sectors at 0x08000000
								// and 0x08004000, then one 65536-byte sector at 0x08008000.
								string MemDesc = Marshal.PtrToStringAnsi(pString);
								if (MemDesc[0] != '@')
								{
									throw new Exception("STDFU_GetStringDescriptor bad value in MapDesc, i=" + i);
								}
								// parse MemDesc into logical sectors
								string sectorName = MemDesc.Substring(1, MemDesc.IndexOf('/') - 1);
								// The name is the text between '@' and the first '/', with
								// trailing spaces removed; it selects the sector type, and
								// unlisted names get the unknown type.
								sectorName = sectorName.TrimEnd(' ');
								MappingSector.SectorType sType;
								if (sectorName.Equals("Internal Flash")) sType = MappingSector.SectorType.STDFU_SECTOR_FLASH;
								else if (sectorName.Equals("Option Bytes")) sType = MappingSector.SectorType.STDFU_SECTOR_OPTION_BYTES;
								else if (sectorName.Equals("OTP Memory")) sType = MappingSector.SectorType.STDFU_SECTOR_OPT_MEM;
								else if (sectorName.Equals("Device Feature")) sType = MappingSector.SectorType.STDFU_SECTOR_DEV_FEATURE;
								else sType = MappingSector.SectorType.STDFU_SECTOR_UNKNOWN;

								// Skips the '/0x' and reads exactly eight hex digits as the first
								// start address; the running address then carries on across every
								// '*' group.
								uint dwStartAddress = uint.Parse(MemDesc.Substring(MemDesc.IndexOf('/') + 3, 8), System.Globalization.NumberStyles.HexNumber);
								uint dwSectorCount;
								uint wSectorSize;

								String localMap = MemDesc;
								while ((localMap.IndexOf('*') >= 0))
								{
									// The count comes from the three characters before '*'. If the
									// first is not a digit, as with a '/' or ',' separator, only
									// the last two are parsed, so '/02' gives 2.
									String sectorCountText = localMap.Substring(localMap.IndexOf('*') - 3, 3);
									if (Char.IsDigit(sectorCountText[0]))
									{
										dwSectorCount = UInt16.Parse(sectorCountText);
									}
									else
									{
										dwSectorCount = ushort.Parse(sectorCountText.Substring(1));
									}
									// The size is exactly four digits after '*', multiplied by
									// 1024 when the next character is 'k' or 'K', so '0016K' gives
									// 16384.
									wSectorSize = ushort.Parse(localMap.Substring(localMap.IndexOf('*') + 1, 4));
									if (Char.ToLower(localMap[localMap.IndexOf('*') + 5]) == 'k')
									{
										wSectorSize *= 1024;
									}

									for (ushort j = 0; j < dwSectorCount; j++)
									{
										// The index j restarts at 0 for each '*' group.
										Sectors.Add(new MappingSector(sectorName, sType, dwStartAddress, wSectorSize, j));
										dwStartAddress += wSectorSize;
									}

									// Drops everything up to this '*', so the next IndexOf finds
									// the following group.
									localMap = localMap.Substring(localMap.IndexOf('*') + 1);
								}
							}
							else
								break;
						}
						else
						{
							throw new Exception("STDFU_GetInterfaceDescriptor returned " + STDFU_Result);
						}
					}
				}
				else
				{
					throw new Exception("STDFU_GetDFUDescriptor returned " + STDFU_Result);
				}
			}
			finally
			{
				Marshal.FreeHGlobal(pString);
			}
			return Sectors;
		}
	}
}
