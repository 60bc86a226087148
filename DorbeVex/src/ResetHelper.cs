/*
 * Reads and writes the reset and firmware-update-status registers through the given port, each
 * time building a temporary parameter node. One method rewrites the reset register by
 * read-modify-write. The other polls the status register until a flag appears or time runs out.
 */
using System;
using ZenvoRia;
using WelreLor;
using ZalroRio;

namespace DorbeVex
{
   public class ResetHelper
    {
        public static void ReadAndSendResetRquest(IWelreLor torlerioCom, IInverterInfo info, ResetRequest request)
        { 
            ParameterNode resetReg = new ParameterNode(ParameterFunction.Reset.TORLERIOSerialID, "Reset", "", "", 0, "", false)
                                            {
                                                ModbusID = ParameterFunction.Reset.ModbusId,
                                                ModbusType = ModbusType.UINT16,
                                                Min = UInt16.MinValue,
                                                Max = UInt16.MaxValue,                                                
                                            };
            torlerioCom.ReadParameters(resetReg, info);
            // The other bits are kept as read; FactoryResetReq is set, then every bit in request
            // is cleared, so a request containing FactoryResetReq leaves it clear. Example: read
            // 0x0001, request GuiFwUpdateReq (0x0020): 0x0001 | 0x0002 = 0x0003, then 0x0003 &
            // ~0x0020 stays 0x0003.
            UInt16 val = (UInt16)resetReg.GetRealValue(info.Protocol);
            val |= (UInt16)ResetRequest.FactoryResetReq;
            val &= (UInt16)~(UInt16)(request);
            resetReg.SetRealValue(info.Protocol, val);
            torlerioCom.SetParameter(resetReg, info, false);
        }

        public static bool WaitForFirmwareUpdateStatus(IWelreLor torlerioCom, IInverterInfo info, FwImgStatus status, int timeout = 10)
        {
            ParameterNode fwUpdStatusReg = new ParameterNode(ParameterFunction.FwUpdStatus.TORLERIOSerialID, "FwUpdStatus","", "", 0, "", true)
                                            {                                                
                                                ModbusID = ParameterFunction.FwUpdStatus.ModbusId,
                                            };

            DateTime started = DateTime.Now;
            while (true)
            {
                // Read failures are ignored and count toward timeout, which is in seconds and
                // checked after each try, so at least one read happens even with timeout 0. True
                // means any bit of status is set, not all.
                try
                {
                    torlerioCom.ReadParameters(fwUpdStatusReg, info);
                    if ((fwUpdStatusReg.Value & (int)status) > 0)
                        return true;
                }
                catch (Exception)
                {                    
                }

                TimeSpan diff = DateTime.Now - started;
                if (diff.TotalSeconds >= timeout)
                    return false;
            }
        }
    }
}
