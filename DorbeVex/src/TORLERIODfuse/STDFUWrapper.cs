/*
 * Declares the STDFU.dll entry points and the packed structures they fill. A device handle
 * obtained from STDFU_Open is passed by reference to every later call, and each call reports its
 * outcome through the uint it returns. The structs mirror the byte layout of the USB device, DFU
 * functional and interface descriptors and of the DFU GET_STATUS reply. State names the DFU bState
 * values.
 */
using System;
using System.Runtime.InteropServices;

namespace TORLERIODfuse
{
    /// <summary>
    /// Entry points of STDFU.dll. Every call returns 0x12340000 on success.
    /// </summary>
    public class STDFUWrapper
    {
        /// <summary>
        /// ANSI marshaling passes the device path as an 8-bit string; hDevice receives the handle
        /// that every other call takes.
        /// </summary>
        [DllImport("STDFU.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern uint STDFU_Open([MarshalAs(UnmanagedType.LPStr)] string szDevicePath, ref IntPtr hDevice);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_Close(ref IntPtr hDevice);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_GetDeviceDescriptor(ref IntPtr hDevice, ref USB_DeviceDescriptor pDesc);

        /// <summary>
        /// Fills the DFU interface number, the interface count and the DFU functional descriptor in
        /// one call.
        /// </summary>
        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_GetDFUDescriptor(ref IntPtr hDevice, ref uint pnDFUInterfaceNum, ref uint pnInterfacesCount, ref DFU_FunctionalDescriptor pDesc);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_GetInterfaceDescriptor(ref IntPtr hDevice, uint nConfigIdx, uint nInterfaceIdx, uint nAltSetIdx, ref USB_InterfaceDescriptor pDesc);

        /// <summary>
        /// szString is an unmanaged buffer of nStringLength bytes provided by the caller, and the
        /// text has to be marshaled back from it.
        /// </summary>
        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_GetStringDescriptor(ref IntPtr hDevice, uint nIndex, IntPtr szString, uint nStringLength);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_SelectCurrentConfiguration(ref IntPtr hDevice, uint ConfigIndex, uint InterfaceIndex, uint AlternateSetIndex);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_GetStatus(ref IntPtr hDevice, ref DFU_Status DfuStatus);

        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_ClrStatus(ref IntPtr hDevice);

        /// <summary>
        /// nBlock is the DFU block number sent together with the first nBytes of pBuffer.
        /// </summary>
        [DllImport("STDFU.dll", SetLastError = true)]
        public static extern uint STDFU_Dnload(ref IntPtr hDevice, byte[] pBuffer, uint nBytes, ushort nBlock);
    }

    /// <summary>
    /// Pack = 1 keeps the 18-byte USB layout, with no padding inserted before the ushort fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USB_DeviceDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public ushort bcdUSB;
        public byte bDeviceClass;
        public byte bDeviceSubClass;
        public byte bDeviceProtocol;
        public byte bMaxPacketSize0;
        public ushort idVendor;
        public ushort idProduct;
        public ushort bcdDevice;
        public byte iManufacturer;
        public byte iProduct;
        public byte iSerialNumber;
        public byte bNumConfigurations;
    }

    /// <summary>
    /// Nine bytes packed, matching the DFU functional descriptor layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DFU_FunctionalDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bmAttributes;
        public ushort wDetachTimeOut;
        public ushort wTransfertSize;
        public ushort bcdDFUVersion;
    }

    /// <summary>
    /// Standard 9-byte interface descriptor; iInterface is the string index that
    /// STDFU_GetStringDescriptor can read.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct USB_InterfaceDescriptor
    {
        public byte bLength;
        public byte bDescriptorType;
        public byte bInterfaceNumber;
        public byte bAlternateSetting;
        public byte bNumEndpoints;
        public byte bInterfaceClass;
        public byte bInterfaceSubClass;
        public byte bInterfaceProtocol;
        public byte iInterface;
    }

    /// <summary>
    /// Six bytes, as returned by the DFU GET_STATUS request.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DFU_Status
    {
        public byte bStatus;
        /// <summary>
        /// Poll timeout as three inline bytes, least significant first, so the struct keeps its
        /// 6-byte size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] bwPollTimeout;
        public byte bState;
        public byte iString;
    }

    /// <summary>
    /// DFU device states (bState of DFU_Status)
    /// </summary>
    public enum State : byte
    {
        /// <summary>
        /// Values follow the DFU bState codes: appIDLE and appDETACH are run-time states, and the
        /// rest are DFU-mode states.
        /// </summary>
        appIDLE = 0,
        appDETACH = 1,
        dfuIDLE = 2,
        dfuDNLOAD_SYNC = 3,
        dfuDNBUSY = 4,
        dfuDNLOAD_IDLE = 5,
        dfuMANIFEST_SYNC = 6,
        dfuMANIFEST = 7,
        dfuMANIFEST_WAIT_RESET = 8,
        dfuUPLOAD_IDLE = 9,
        /// <summary>
        /// Entered after a failed request; STDFU_ClrStatus is the call that leaves it.
        /// </summary>
        dfuERROR = 10,
    }
}
