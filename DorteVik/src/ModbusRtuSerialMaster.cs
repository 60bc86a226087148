using System;
using System.IO.Ports;
using System.Threading;
using Modbus;
using Modbus.Device;
using ZalroRio;

namespace DorteVik
{
    public class ModbusRtuSerialMaster : ModbusSerialMasterBase, ISerialMaster
    {
        public int Retries { get; set; }

        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        private ModbusSerialMaster _serialMaster = null;
        private SerialPort _serialPort = null;

        private ModbusRtuSerialMaster(SerialPort serialPort)
        {
            this._serialPort = serialPort;
            this._serialMaster = ModbusSerialMaster.CreateRtu(serialPort);
        }

        public static ModbusRtuSerialMaster Create(SerialPort serialPort)
        {
            return new ModbusRtuSerialMaster(serialPort);
        }

        public void ReadParameter(IParameterNode node, int inverterId)
        {

            if (node.ModbusID <= 0)
                return;

            _serialMaster.Transport.ReadTimeout = ReadTimeout;
            _serialMaster.Transport.Retries = Retries;



            byte slaveId = (byte)inverterId;       //Who from is it?
            ushort address = (ushort)node.ModbusID; //Where from is it?
            ushort numOfRegisters = ((node.ModbusType == ModbusType.SINT32)
                                           || (node.ModbusType == ModbusType.UINT32)
                                           || (node.ModbusType == ModbusType.UINT24))
                                          ? (ushort)2
                                          : (ushort)1; //How much is it?
            node.ModbusData = _serialMaster.ReadHoldingRegisters(slaveId, address, numOfRegisters);
            node.SetRealValue(Protocol.TORLERIO_SERIAL, node.GetRealValue(Protocol.MODBUS_RTU));

            // Ensure that we wait at least 4 character times before returning.
            // This is documented in the Modbus over serial line specification.
            int delayMs = (int)Math.Ceiling((11d / _serialPort.BaudRate) * 3.5 * 1000);
            delayMs = delayMs < 2 ? 2 : delayMs;
            Thread.Sleep(delayMs);
        }


        public void WriteParameter(IParameterNode node, int inverterId)
        {
            byte slaveId = (byte)inverterId;
            if (node.ModbusID <= 0)
                return;

            _serialMaster.Transport.WriteTimeout = WriteTimeout;
            _serialMaster.Transport.Retries = Retries;

            ushort address = (ushort)node.ModbusID; //Where from is it?
            ushort numOfRegisters = TORLERIOModBus.NumOfRegister(node); //How much is it?
            try
            {
                ushort[] words = TORLERIOModBus.ValueToArray(node, node.GetRealValue(Protocol.MODBUS_RTU));
                ushort[] registers = new ushort[numOfRegisters];
                for (int i = 0; i < numOfRegisters; i++)
                    registers[i] = words[i];

                _serialMaster.WriteMultipleRegisters(slaveId, address, registers);
            }
            catch (SlaveException e)
            {
                throw new UnexpectedResponseException(e.Message);
            }


            // Ensure that we wait at least 4 character times before returning.
            // This is documented in the Modbus over serial line specification.
            int delayMs = (int)Math.Ceiling((11d / _serialPort.BaudRate) * 3.5 * 1000);
            delayMs = delayMs < 1 ? 1 : delayMs;
            Thread.Sleep(delayMs);
        }
    }
}
