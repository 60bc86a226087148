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
                case ModbusType.SINT16: result = forceUnsigned ? 0 : Int16.MinValue; break;
                case ModbusType.UINT16: result = 0x0; break;
                case ModbusType.UINT8: result = 0x0; break;
                case ModbusType.UINT32: result = 0x0; break;
                case ModbusType.UINT24: result = 0x0; break;
                case ModbusType.SINT32: result = forceUnsigned ? 0 : Int32.MinValue; break;
            }
            return result;
        }

        public static long Max(IModbusParameter target, bool forceUnsigned)
        {
            long result = 0;
            switch (target.ModbusType)
            {
                case ModbusType.SINT16: result = forceUnsigned ? 0xffff : Int16.MaxValue; break;
                case ModbusType.UINT16: result =  0xffff; break;
                case ModbusType.UINT8: result = 0xff; break;
                case ModbusType.UINT32: result = 0xffffffff; break;
                case ModbusType.UINT24: result = 0xffffff; break;
                case ModbusType.SINT32: result = forceUnsigned ? 0xffffffff : Int32.MaxValue; break;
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
                case ModbusType.SINT16: result = (Int16)target.ModbusData[0] / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.UINT16: result = (target.ModbusData[0]) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.UINT8: result = ((target.ModbusData[0] & 0x00FF)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.UINT32: result = (((uint)target.ModbusData[0]) + ((uint)target.ModbusData[1] << 16)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.UINT24: result = ((target.ModbusData[0]) + ((target.ModbusData[1] & 0x00FF) << 16)) / Math.Pow(10, target.ModbusDecimals); break;
                case ModbusType.SINT32: result = ((target.ModbusData[0]) + (target.ModbusData[1] << 16)) / Math.Pow(10, target.ModbusDecimals); break;
            }
            return result;
        }

        public static ushort[] ValueToArray(IModbusParameter target, double value)
        {
            ushort[] result = new ushort[4];
            switch (target.ModbusType)
            {
                case ModbusType.SINT16:
                    result[0] = (ushort)(long)Math.Round(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.UINT16:
                    result[0] = (ushort)Math.Round(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.UINT8:
                    result[0] = (ushort)Math.Round(value * Math.Pow(10, target.ModbusDecimals));
                    break;
                case ModbusType.UINT32:
                    result[0] = (ushort)(((uint)Math.Round(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)Math.Round(value * Math.Pow(10, target.ModbusDecimals))) >> 16);
                    break;
                case ModbusType.UINT24:
                    result[0] = (ushort)(((uint)Math.Round(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)Math.Round(value * Math.Pow(10, target.ModbusDecimals)) >> 16) & 0x000000ff);
                    break;
                case ModbusType.SINT32:
                    result[0] = (ushort)(((uint)(long)Math.Round(value * Math.Pow(10, target.ModbusDecimals))) & 0x0000ffff);
                    result[1] = (ushort)(((uint)(long)Math.Round(value * Math.Pow(10, target.ModbusDecimals))) >> 16);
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
            ushort numOfRegisters = 2;
           
            switch (source.ModbusType)
            {
                case ModbusType.SINT16:
                case ModbusType.UINT16:
                case ModbusType.UINT8:
                    numOfRegisters = 1;
                    break;
                case ModbusType.UINT32:
                case ModbusType.UINT24:
                case ModbusType.SINT32:
                default:
                    numOfRegisters = 2;
                    break;
            }
            return numOfRegisters;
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
