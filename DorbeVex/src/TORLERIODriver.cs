/*
 * Declares the types shared by firmware flashing: error codes, job kinds, the bit layouts of the
 * reset-request and firmware-image-status registers, and an interface for an updater that takes a
 * file path and reports progress through an event. ResetHelper writes ResetRequest bits and tests
 * FwImgStatus bits.
 */
using System;

namespace DorbeVex
{
    public enum FirmwareError
    {
        Usb = 0x00,
        SdInit = 0x01,
        FatFs = 0x02,
        File = 0x03,
        DspFile = 0x04,
        DspKernelFile = 0x05,
        CopGuiFile = 0x06,
        SendingDspKernelFile = 0x07,
        SendingDspFile = 0x08,
        RebootDSPviaCAN = 0x09,
        RebootGUIviaCAN = 0x0A,
        SendingGuiFile = 0x0B,
    }

    public delegate void FirmwareUpdateProgressEventHandler(object sender, FirmwareUpdateProgressEventArgs e);

    /// <summary>
    /// The bits form groups: bits 0-3 erased or executing, bits 5-7 image received OK, bits 8-11
    /// errors, and bits 12-15 erasing or receiving. Several flags may be ORed and tested together.
    /// </summary>
    [Flags]
    public enum FwImgStatus
    {
        StatusFwImgGuiErasd = 0x0001,
        StatusFwImgDspErasd = 0x0002,
        StatusFwGuiExec = 0x0004,
        StatusFwDspExec = 0x0008,
        DataBit04 = 0x0010,
        StatusGuiImgRcvdOk = 0x0020,
        StatusDspImgRcvdOk = 0x0040,
        StatusCopImgRcvdOk = 0x0080,
        StatusFwImgEraseErr = 0x0100,
        StatusGuiImgRcvdErr = 0x0200,
        StatusDspImgRcvdErr = 0x0400,
        StatusCopImgRcvdErr = 0x0800,
        StatusFwImgErasing = 0x1000,
        StatusGuiImgRcving = 0x2000,
        StatusDspImgRcving = 0x4000,
        StatusCopImgRcving = 0x8000,
        // The update runs while bit 4 is set; an image is detected when both image areas are
        // erased (tested together with StatusFwImgDspErasd).
        FwUpdRunning = DataBit04,
        FwUpdImgDetected = StatusFwImgGuiErasd,
    }

    public interface IFirmwareUpdate
    {
        void UpdateFirmware(string DFU_FilePath, bool DoMassErase);
        void MassErase();
        bool FindDevice(ushort nVid, ushort nPid);
        event FirmwareUpdateProgressEventHandler OnFirmwareUpdateProgress;
    }

    public enum JobType
    {
        FlasDsp = 0,
        FlashCopMain = 1,
        FlashCopGui = 2,
    }

    /// <summary>
    /// ResetHelper.ReadAndSendResetRquest writes these as a 16-bit mask and clears the bits it is
    /// given rather than setting them.
    /// </summary>
    [Flags]
    public enum ResetRequest
    {
        MasterRestartReq = 0x0001,
        FactoryResetReq = 0x0002,
        DataBit02 = 0x0004,
        DataBit03 = 0x0008,
        DataBit04 = 0x0010,
        GuiFwUpdateReq = 0x0020,
        DspFwUpdateReq = 0x0040,
        CopFwUpdateReq = 0x0080,
        ResetFwImgStatus = 0x0100,
        GuiFwUpdExec = 0x0200,
        DspFwUpdExec = 0x0400,
        CopFwUpdExec = 0x0800,
        StartEraseFwImg = 0x1000,
        StartRcvGuiFwImg = 0x2000,
        StartRcvDspFwImg = 0x4000,
        StartRcvCopFwImg = 0x8000,
    }
}
