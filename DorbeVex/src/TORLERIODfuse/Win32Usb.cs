/*
 * Declares the SetupAPI functions, flags and structs needed to walk the device interfaces of a
 * class GUID and read each one's device path. The usual order is SetupDiGetClassDevs for a device
 * info set, then SetupDiEnumDeviceInterfaces with rising member indexes until it fails with
 * ERROR_NO_MORE_ITEMS. SetupDiGetDeviceInterfaceDetail then gives each path, and
 * SetupDiDestroyDeviceInfoList frees the set.
 */
using System;
using System.Runtime.InteropServices;

namespace TORLERIODfuse
{
    /// <summary>
    /// SetupAPI calls used to enumerate the DFU device interfaces.
    /// </summary>
    public class Win32Usb
    {
        protected const int ERROR_NO_MORE_ITEMS = 259;
        /// <summary>
        /// Returned by SetupDiGetDeviceInterfaceDetail when the detail struct's Size is not the
        /// value the platform expects.
        /// </summary>
        protected const int ERROR_INVALID_USER_BUFFER = 1784;

        [Flags]
        protected enum DIGCF : uint
        {
            /// <summary>
            /// PRESENT limits the set to connected devices; DEVICEINTERFACE makes the GUID an
            /// interface class rather than a setup class.
            /// </summary>
            DIGCF_PRESENT = 0x00000002,
            DIGCF_DEVICEINTERFACE = 0x00000010,
        }

        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        protected static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        protected static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, uint DeviceInfoData, ref Guid InterfaceClassGuid, uint MemberIndex, ref DeviceInterfaceData DeviceInterfaceData);

        /// <summary>
        /// Overload taking a raw buffer pointer, usable with no buffer to ask only for
        /// RequiredSize.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        protected static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// Overload that fills DeviceInterfaceDetailData directly; DeviceInterfaceDetailDataSize
        /// should be its marshaled size.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        protected static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, ref DeviceInterfaceDetailData DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        protected static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
    }

    /// <summary>
    /// SP_DEVICE_INTERFACE_DATA
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DeviceInterfaceData
    {
        /// <summary>
        /// Has to be set to the struct's size before SetupDiEnumDeviceInterfaces is called.
        /// </summary>
        public uint Size;
        public Guid InterfaceClassGuid;
        public uint Flags;
        public IntPtr Reserved;
    }

    /// <summary>
    /// SP_DEVICE_INTERFACE_DETAIL_DATA (ANSI: Size is 5 on 32-bit, 8 on 64-bit)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct DeviceInterfaceDetailData
    {
        public uint Size;
        /// <summary>
        /// The path is stored inline in a fixed 256-character field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DevicePath;
    }
}
