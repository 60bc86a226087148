using ZalroRio;
using System;
using Modbus.Device;

namespace DorteVik
{
    public class TORLERIOModBus
    {
        public static long Min(IModbusParameter target, bool forceUnsigned)
        {
            long result = 0;
            switch (target.ModbusType)
            {
                case ModbusType.Signed16: result = forceUnsigned ? 0 : Int16.MinValue; break;
                case ModbusType.Unsigned16: result = 0x0; break;
                case ModbusType.Unsigned8: result = 0x0; break;
                case ModbusType.Unsigned32: result = 0x0; break;
                case ModbusType.Unsigned24: result = 0x0; break;
                case ModbusType.Signed32: result = forceUnsigned ? 0 : Int32.MinValue; break;
            }
            return result;
        }

        public static long Max(IModbusParameter target, bool forceUnsigned)
        {
            long result = 0;
            switch (target.ModbusType)
            {
                case ModbusType.Signed16: result = forceUnsigned ? 0xffff : Int16.MaxValue; break;
                case ModbusType.Unsigned16: result =  0xffff; break;
                case ModbusType.Unsigned8: result = 0xff; break;
                case ModbusType.Unsigned32: result = 0xffffffff; break;
                case ModbusType.Unsigned24: result = 0xffffff; break;
                case ModbusType.Signed32: result = forceUnsigned ? 0xffffffff : Int32.MaxValue; break;
            }
            return result;
        }

        public static double GetRealValue(IModbusParameter target)
        {
            if (target.ModbusData == null)
                target.ModbusData = new ushort[4];

            double result = 0;
            switch (target.ModbusType)
            {
                case ModbusType.Signed16: result = (Int16)target.ModbusData[0] / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.Unsigned16: result = (target.ModbusData[0]) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.Unsigned8: result = ((target.ModbusData[0] & 0x00FF)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.Unsigned32: result = (((uint)target.ModbusData[0]) + ((uint)target.ModbusData[1] << 16)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.Unsigned24: result = ((target.ModbusData[0]) + ((target.ModbusData[1] & 0x00FF) << 16)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.Signed32: result = ((target.ModbusData[0]) + (target.ModbusData[1] << 16)) / Math.Pow(10, target.ModbusDecimals); break;
            }
            return result;
        }

        public static ushort[] ValueToArray(IModbusParameter target, double value)
        {
            ushort[] result = new ushort[4];
            switch (target.ModbusType)
            {
                case ModbusType.Signed16:
                    result[0] = (ushort)(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.Unsigned16:
                    result[0] = (ushort)(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.Unsigned8:
                    result[0] = (ushort)(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.Unsigned32:
                    result[0] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals))) >> 16);
                    break;
                case ModbusType.Unsigned24:
                    result[0] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals)) >> 16) & 0x000000ff);
                    break;
                case ModbusType.Signed32:
                    result[0] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)(value * Math.Pow(10, target.ModbusDecimals))) >> 16);
                    break;
            }
            return result;
        }


        public static void SetRealValue(IModbusParameter target, double value)
        {
            if (target.ModbusData == null)
                target.ModbusData = new ushort[4];
            target.ModbusData = ValueToArray(target, value);
        }

        public static ushort NumOfRegister(IModbusParameter source)
        {
            ushort forModbus = 2;
           
            switch (source.ModbusType)
            {
                case ModbusType.Signed16:
                case ModbusType.Unsigned16:
                    forModbus = 1;
                    break;
                case ModbusType.Unsigned8:
                case ModbusType.Unsigned32:
                case ModbusType.Unsigned24:
                case ModbusType.Signed32:
                default:
                    forModbus = 2;
                    break;
            }
            return forModbus;
        }

        public static string DataToString(IModbusParameter source)
        {
            if (source.ModbusData == null)
                return "";

            return DataToString(source.ModbusData, NumOfRegister(source));
        }

        public static string DataToString(ushort[] data, ushort maxLength)
        {
            string result = "";
            for (int i = 0; (i < data.Length) && (i < maxLength); i++)
                result += data[i].ToString("X").PadLeft(4, '0') + " ";
            return result;
        }
    }
}
