using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using ZalroRio;

namespace DorteVik
{
    public class TORLERIOSerialMaster : ISerialMaster
    {
        private readonly SerialPort _serialPort;
        public int Retries { get; set; }
        public int ReadTimeout { get; set; }
        public int WriteTimeout { get; set; }

        private readonly List<byte> inBuffer = new List<byte>();

        private TORLERIOSerialMaster(SerialPort serialPort)
        {
            this._serialPort = serialPort;
        }

        public static TORLERIOSerialMaster Create(SerialPort serialPort)
        {
            return new TORLERIOSerialMaster(serialPort);
        }

        public void ReadParameter(IParameterNode node, int inverterId)
        {
            byte[] enquiry = SIProtocol.Enquiry(node.ID, (byte)inverterId);

            for (int i = 0; i <= Retries; i++)
            {
                inBuffer.Clear();
                _serialPort.Write(enquiry, 0, enquiry.Length);
                PerformanceCounter counter = new PerformanceCounter();
                double elapsedTime = 0;
                while (elapsedTime <= ReadTimeout && inBuffer.Count < 14)
                {
                    System.Threading.Thread.Sleep(0);
                    elapsedTime += counter.UpdateDeltaTime();
                    CheckForData();
                }

                if (elapsedTime >= ReadTimeout && inBuffer.Count < 14)
                {
                    if (i == Retries)
                        throw new System.TimeoutException("Time out reading parameter response.. aborting");
                }
                else
                {
                    break;
                }
            }

            char[] data = new char[4];
            for (int i = 0; i < 4; i++)
                data[i] = (char)inBuffer[8 + i];

            try
            {
                ushort receiveValue = ushort.Parse(new string(data), System.Globalization.NumberStyles.HexNumber);
                if (node.Min < 0)
                    node.Value = (Int16)receiveValue;
                else
                    node.Value = receiveValue;
            }
            catch
            {
                throw new System.Exception("Expected a hexadecimal number got" + new string(data));
            }


            System.Threading.Thread.Sleep(2);
        }

        public void WriteParameter(IParameterNode node, int inverterId)
        {
            inBuffer.Clear();
            if (node.ReadOnly)
                return;

            byte[] write = SIProtocol.Select(node.ID, (short)node.Value, (byte)inverterId);
            _serialPort.Write(write, 0, write.Length);
            WaitForBytes(SIProtocol.Ack((byte)inverterId));

            System.Threading.Thread.Sleep(2);
        }

        public Tuple<string, ushort> ReadRawParameter()
        {
            inBuffer.Clear();

            for (int i = 0; i <= Retries; i++)
            {
                PerformanceCounter counter = new PerformanceCounter();
                double elapsedTime = 0;
                while (elapsedTime <= ReadTimeout && inBuffer.Count < 14)
                {
                    System.Threading.Thread.Sleep(0);
                    elapsedTime += counter.UpdateDeltaTime();
                    CheckForData();
                }
                if (elapsedTime >= ReadTimeout && inBuffer.Count < 14)
                {
                    if (i == Retries)
                        throw new System.Exception("Time out read raw parameter.. aborting");
                }
                else
                {
                    break;
                }
            }

            byte[] reply = inBuffer.ToArray();

            string id;
            ushort value;
            try
            {
                id=System.Text.Encoding.Default.GetString(reply.SubArray(2, 5));
                value =UInt16.Parse(System.Text.Encoding.Default.GetString(reply.SubArray(8, 4)), System.Globalization.NumberStyles.HexNumber);
            }
            catch
            {
                throw new System.Exception("Expected a hexadecimal number got" + System.Text.Encoding.Default.GetString(reply.SubArray(8, 4)));
            }
            return new Tuple<string, ushort>(id, value);
        }

        public string LogWriteParameter(IParameterNode node, int inverterId)
        {
            return "Writing parameter " + node.Name.PadRight(11) + " ID: " + node.ID + " on SlaveID=" + inverterId;
        }

        public string LogReadParameter(IParameterNode node, int inverterId)
        {
            return "Reading parameter " + node.Name.PadRight(11) + " ID: " + node.ID + " on SlaveID=" + inverterId;
        }

        public string LogDataParameter(IParameterNode node)
        {
            return ((ushort)node.Value).ToString("X").PadLeft(4, '0');
        }

        private void WaitForBytes(byte[] b)
        {
            PerformanceCounter counter = new PerformanceCounter();
            double elapsedTime = 0;
            while (elapsedTime < WriteTimeout && inBuffer.Count < b.Length)
            {
                System.Threading.Thread.Sleep(0);
                elapsedTime += counter.UpdateDeltaTime();
                CheckForData();
            }

            if (elapsedTime >= WriteTimeout)
            {
                throw new System.Exception("Time out waiting.. aborting");
            }


            for (int i = 0; i < inBuffer.Count && i < b.Length; i++)
            {
                if (inBuffer[i] != b[i])
                {
                    string err = "Transmission error got: " + inBuffer[i];
                    err += "\r\nShould be: " + b[i];
                    inBuffer.Clear();
                    throw new UnexpectedResponseException(err);
                }

            }
            inBuffer.RemoveRange(0, b.Length);
        }


        protected virtual void CheckForData()
        {
            if (_serialPort.BytesToRead > 0)
            {
                byte[] data = new byte[_serialPort.BytesToRead];
                _serialPort.Read(data, 0, data.Length);

                for (int i = 0; i < data.Length; i++)
                {
                    inBuffer.Add(data[i]);
                }
            }
        }


    }
}
