// Small stand-in for a Modbus master library, written from its callers (DorteVik's Modbus
// masters and DorriLio's CustomCommandModbus): the master functions, built on
// ModbusSerialTransport.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using Modbus.Data;

namespace Modbus.Device
{
    public interface IModbusSerialMaster
    {
        ModbusSerialTransport Transport { get; }
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress, ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData);
        void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value);
        void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value);
        void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
        byte[] ReportSlaveID(byte slaveAddress);
        DeviceInfoResponse ReadDeviceIdentification(byte slaveAddress, byte readDeviceIdCode, byte objectId);
    }

    public class ModbusSerialMaster : IModbusSerialMaster
    {
        private ModbusSerialMaster(ModbusSerialTransport transport)
        {
            Transport = transport;
        }

        public static ModbusSerialMaster CreateRtu(SerialPort serialPort)
        {
            return new ModbusSerialMaster(new ModbusSerialTransport(serialPort, false));
        }

        public static ModbusSerialMaster CreateAscii(SerialPort serialPort)
        {
            return new ModbusSerialMaster(new ModbusSerialTransport(serialPort, true));
        }

        public ModbusSerialTransport Transport { get; private set; }

        /// <summary>
        /// The library checks numberOfPoints against 1 to 2000 and throws ArgumentException outside
        /// that range; this stub sends any count, including zero.
        /// </summary>
        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(0x01, slaveAddress, startAddress, numberOfPoints);
        }

        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return ReadBits(0x02, slaveAddress, startAddress, numberOfPoints);
        }

        /// <summary>
        /// The library rejects register counts outside 1 to 125 with ArgumentException; this stub
        /// has no such check.
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return Registers(Block(slaveAddress, Request(0x03, startAddress, numberOfPoints)), numberOfPoints);
        }

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return Registers(Block(slaveAddress, Request(0x04, startAddress, numberOfPoints)), numberOfPoints);
        }

        public ushort[] ReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress, ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData)
        {
            List<byte> pdu = Request(0x17, startReadAddress, numberOfPointsToRead);
            AddWord(pdu, startWriteAddress);
            AddWord(pdu, (ushort)writeData.Length);
            pdu.Add((byte)(writeData.Length * 2));
            foreach (ushort value in writeData)
                AddWord(pdu, value);
            return Registers(Block(slaveAddress, pdu), numberOfPointsToRead);
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            Transport.Exchange(slaveAddress, Request(0x05, coilAddress, value ? (ushort)0xFF00 : (ushort)0x0000).ToArray());
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Transport.Exchange(slaveAddress, Request(0x06, registerAddress, value).ToArray());
        }

        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            List<byte> pdu = Request(0x0F, startAddress, (ushort)data.Length);
            byte[] packed = new byte[(data.Length + 7) / 8];
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i])
                    packed[i / 8] |= (byte)(1 << (i % 8));
            }
            pdu.Add((byte)packed.Length);
            pdu.AddRange(packed);
            Transport.Exchange(slaveAddress, pdu.ToArray());
        }

        /// <summary>
        /// The library throws ArgumentNullException for null data and ArgumentException for an
        /// empty array or one over 123 registers; this stub checks neither.
        /// </summary>
        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            List<byte> pdu = Request(0x10, startAddress, (ushort)data.Length);
            pdu.Add((byte)(data.Length * 2));
            foreach (ushort value in data)
                AddWord(pdu, value);
            Transport.Exchange(slaveAddress, pdu.ToArray());
        }

        public byte[] ReportSlaveID(byte slaveAddress)
        {
            return Block(slaveAddress, new List<byte> { 0x11 });
        }

        public DeviceInfoResponse ReadDeviceIdentification(byte slaveAddress, byte readDeviceIdCode, byte objectId)
        {
            return new DeviceInfoResponse(Transport.Exchange(slaveAddress, new byte[] { 0x2B, 0x0E, readDeviceIdCode, objectId }));
        }

        private bool[] ReadBits(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] data = Block(slaveAddress, Request(function, startAddress, numberOfPoints));
            if (data.Length < (numberOfPoints + 7) / 8)
                throw new IOException("Modbus reply holds fewer bits than asked for.");
            bool[] bits = new bool[numberOfPoints];
            for (int i = 0; i < bits.Length; i++)
                bits[i] = (data[i / 8] & (1 << (i % 8))) != 0;
            return bits;
        }

        // Sends the request and returns the reply's data after its byte count.
        private byte[] Block(byte slaveAddress, List<byte> pdu)
        {
            byte[] reply = Transport.Exchange(slaveAddress, pdu.ToArray());
            if (reply.Length < 2 || reply.Length != reply[1] + 2)
                throw new IOException("Modbus reply byte count does not match its length.");
            byte[] data = new byte[reply[1]];
            Array.Copy(reply, 2, data, 0, data.Length);
            return data;
        }

        private static ushort[] Registers(byte[] data, ushort numberOfPoints)
        {
            if (data.Length < numberOfPoints * 2)
                throw new IOException("Modbus reply holds fewer registers than asked for.");
            ushort[] registers = new ushort[numberOfPoints];
            for (int i = 0; i < registers.Length; i++)
                registers[i] = (ushort)((data[2 * i] << 8) | data[2 * i + 1]);
            return registers;
        }

        private static List<byte> Request(byte function, ushort first, ushort second)
        {
            List<byte> pdu = new List<byte> { function };
            AddWord(pdu, first);
            AddWord(pdu, second);
            return pdu;
        }

        private static void AddWord(List<byte> pdu, ushort value)
        {
            pdu.Add((byte)(value >> 8));
            pdu.Add((byte)value);
        }
    }
}
