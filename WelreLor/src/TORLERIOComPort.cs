/*
 * Manages one named serial port for talking to inverters: it configures the port with fixed
 * flashing settings or with an inverter's own settings, serializes sessions with a monitor lock,
 * and runs parameter reads, writes, mode changes, commands and monitoring through
 * protocol-specific serial masters. A session follows a set order: a Connect method configures the
 * port, OpenCOMPort takes the lock, opens the port, raises RTS/DTR and drains stale input, the
 * operation runs, and Close releases every nested lock entry, closes the port and sets DONE. All
 * operations share the appended log text, the status, the bytessent/totalbytes progress pair and
 * inBuffer, which holds received bytes for acknowledgement matching. Raw received and sent bytes
 * are posted to the event bus as RX/TX events. The DEBUG define keeps the Debug.WriteLine lock
 * traces in the compiled code.
 */
#define DEBUG
using ZalroRio;
using ZenvoRia;
using DorteVik;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using IntelHex;
using System.Threading;

namespace WelreLor
{
    /// <summary>
    /// Also acts as a tree node, but the BaseNode overrides at the end report no parameters, no
    /// root and no supported protocol, so the node itself carries no data.
    /// </summary>
    public class TORLERIOComPort : ZenvoRia.BaseNode, IWelreLor
    {
        #region Variables
        /// <summary>
        /// Created by the Connect methods and replaced by the reset methods; OpenCOMPort, ClearCom,
        /// Close and the read/write helpers all dereference it, so a Connect call must come first.
        /// </summary>
        protected SerialPort ComPort;
        /// <summary>
        /// Session log; operations append CRLF-prefixed lines to it, and LogText reads it under
        /// _logLockObj.
        /// </summary>
        protected string log = "";
        protected ComStatus status;
        /// <summary>
        /// Holds bytes received while waiting for acknowledgements: CheckForData appends to it,
        /// WaitForBytes consumes the matched prefix, and ClearCom empties it.
        /// </summary>
        protected List<byte> inBuffer = new List<byte>();
        protected List<HexData> TIFirmware = null;
        /// <summary>
        /// Progress counters. Reads and writes count parameters here, not bytes, and sendcommand
        /// sets a total of 1; StatusText turns the pair into a percentage.
        /// </summary>
        public int bytessent = 0;
        public int totalbytes = 0;
        /// <summary>
        /// Writer kept between calls so that WriteParameterNoOpenClose can reuse it by passing
        /// createMaster false.
        /// </summary>
        private ISerialMaster _master;
        /// <summary>
        /// Held from OpenCOMPort until Close. Monitor is reentrant, so one thread can enter it
        /// several times, for example when SetMode calls SetParameter inside an open session;
        /// _lockCount counts those entries so Close can exit each one.
        /// </summary>
        private object _lockObj = new object();
        private int _lockCount = 0;
        private object _logLockObj = new object();

        #endregion

        #region properties
        public virtual string NodeName
        {
            get
            {
                return Name;
            }
        }

        public string LogText
        {
            get
            {
                // Reads are paired Enter/Exit calls on _logLockObj; the setter assigns the field
                // directly.
                System.Threading.Monitor.Enter(_logLockObj);
                string result = log;
                System.Threading.Monitor.Exit(_logLockObj);
                return result;
            }
            set
            {
                log = value;
            }
        }

        public int TotalBytes
        {
            get
            {
                return totalbytes;
            }
            set
            {
                totalbytes = value;
            }
        }

        public int BytesSent
        {
            get
            {
                return bytessent;
            }
            set
            {
                bytessent = value;
            }
        }

        public SerialPort SerialPort
        {
            get
            {
                return ComPort;
            }
        }

        /// <summary>
        /// Polled by Monitoring once per sweep; setting it true from another thread ends monitoring
        /// after the current pass over the parameters.
        /// </summary>
        public bool Abort { get; set; }

        /// <summary>
        /// Set true once OpenCOMPort has taken the lock and false in Close; IWelreLor.SetBusy can
        /// also set it, and IsLocked reports it.
        /// </summary>
        public bool IsBusy { get; private set; }

        public bool IsLocked
        {
            get
            {
                return IsBusy;
            }
        }

        public ComStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string StatusText
        {
            get
            {
                // Example: name "COM3", status COMMUNICATING, bytessent 3 and totalbytes 12 give
                // "COM3 - COMMUNICATING 25.00% done". The percentage is added only for statuses
                // other than DONE, ERROR, UNUSED and MONITORING.
                string result = this.Name + " - " + status.ToString();
                if (status != ComStatus.DONE && status != ComStatus.ERROR && status != ComStatus.UNUSED && status != ComStatus.MONITORING)
                    result += " " + ((double)bytessent / totalbytes * 100.0d).ToString("0.00") + "% done";
                return result;
            }
        }
        #endregion

        #region creation
        /// <summary>
        /// Passes null to the BaseNode constructor and starts with an empty log, status UNUSED and
        /// not busy; no SerialPort exists until a Connect or reset method runs.
        /// </summary>
        public TORLERIOComPort(string name) : base(null)
        {
            this.Name = name;
            ClearLog();
            status = ComStatus.UNUSED;
            IsBusy = false;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Builds a one-line summary from the inverter's line settings, e.g. "COM3 (9600 baud 8d
        /// None One stop TORLERIO_SERIAL)".
        /// </summary>
        public string Description(IInverterInfo info)
        {
            return Name + " ("
                + info.ComBaudRate + " baud "
                + info.ComDataBits + "d "
                + info.ComParity + " "
                + info.ComStopBits + " stop "
                + info.Protocol + ")";
        }

        /// <summary>
        /// Opens a fresh 38400 8N1 port, raises RTS and DTR together, drops DTR after 200 ms and
        /// then drops RTS 200 ms later. It differs from HardwareReset only in which line is
        /// released first.
        /// </summary>
        public void HardwareCopReset()
        {
            ComPort = new SerialPort(Name, 38400, Parity.None, 8, StopBits.One);
            try
            {
                ComPort.Open();
                ComPort.RtsEnable = true;
                ComPort.DtrEnable = true;
                Thread.Sleep(200);
                ComPort.DtrEnable = false;
                Thread.Sleep(200);
                ComPort.RtsEnable = false;
                ComPort.Close();
            }
            finally
            {
                // Runs even when Open throws, so the port handle is released while the exception
                // still reaches the caller.
                ComPort.Dispose();
            }
        }
        /// <summary>
        /// Same pulse as HardwareCopReset, but RTS drops first and DTR second.
        /// </summary>
        public void HardwareReset()
        {
            ComPort = new SerialPort(Name, 38400, Parity.None, 8, StopBits.One);
            try
            {
                ComPort.Open();
                ComPort.RtsEnable = true;
                ComPort.DtrEnable = true;
                Thread.Sleep(200);
                ComPort.RtsEnable = false;
                Thread.Sleep(200);
                ComPort.DtrEnable = false;
                ComPort.Close();
            }
            finally
            {
                ComPort.Dispose();
            }
        }

        /// <summary>
        /// Connects for a DSP flashing session
        /// </summary>
        public virtual void ConnectForDspFlash()
        {
            // Always uses 38400 8N1, whatever the inverter's settings. An existing port object is
            // reconfigured rather than replaced, and OpenCOMPort at the end takes the lock, so the
            // caller must call Close later.
            if (Globals.LogClearBeforeStart)
                ClearLog();
            if (ComPort == null)
                ComPort = new SerialPort(Name, 38400, Parity.None, 8, StopBits.One);
            else
            {
                ComPort.BaudRate = 38400;
                ComPort.Parity = Parity.None;
                ComPort.DataBits = 8;
                ComPort.StopBits = StopBits.One;
            }
            LogText += "\r\n" + Name + " ("
                + ComPort.BaudRate + " baud "
                + ComPort.DataBits + "d "
                + ComPort.Parity + " "
                + ComPort.StopBits + " stop )";
            OpenCOMPort();
        }

        /// <summary>
        /// Connects for a DSC flashing session
        /// </summary>
        public virtual void ConnectForCoPFlash(int baudrate)
        {
            // Same steps as ConnectForDspFlash, but the baud rate comes from the caller.
            if (Globals.LogClearBeforeStart)
                ClearLog();
            if (ComPort == null)
                ComPort = new SerialPort(Name, baudrate, Parity.None, 8, StopBits.One);
            else
            {
                ComPort.Parity = Parity.None;
                ComPort.DataBits = 8;
                ComPort.BaudRate = baudrate;
                ComPort.StopBits = StopBits.One;
            }
            LogText += "\r\n" + Name + " ("
                + ComPort.BaudRate + " baud "
                + ComPort.DataBits + "d "
                + ComPort.Parity + " "
                + ComPort.StopBits + " stop )";
            OpenCOMPort();
        }
        /// <summary>
        /// Connect for communication to the inverter
        /// </summary>
        /// <param name="info"></param>
        public virtual void ConnectForReading(IInverterInfo info)
        {
            // Copies baud, parity, data bits and stop bits from the inverter info but does not
            // open the port; every caller follows it with OpenCOMPort. Monitoring passes its
            // MonitorNode as the inverter info.
            if (Globals.LogClearBeforeStart)
                ClearLog();
            if (ComPort == null)
            {
                ComPort = new SerialPort(Name,
                    info.ComBaudRate,
                    info.ComParity,
                    info.ComDataBits,
                    info.ComStopBits);
            }
            else
            {
                ComPort.BaudRate = info.ComBaudRate;
                ComPort.Parity = info.ComParity;
                ComPort.DataBits = info.ComDataBits;
                ComPort.StopBits = info.ComStopBits;
            }
            LogText += "\r\n" + Description(info);
        }
        /// <summary>
        /// closes the com port
        /// </summary>
        public virtual void Close()
        {
            // another thread holds the port: its lock and its port stay as they are
            if (!System.Threading.Monitor.TryEnter(_lockObj))
                return;
            // Counts the entry TryEnter just made, so the loop below exits it along with every
            // earlier OpenCOMPort entry by this thread. Example: after one OpenCOMPort the count
            // is 1, TryEnter raises it to 2, and the loop exits twice, leaving the monitor free
            // and the count at 0.
            _lockCount++;
            // exit monitor the max amount possible
            while (_lockCount > 0)
            {
                System.Diagnostics.Debug.WriteLine("Monitor EXIT: " + _lockObj.GetHashCode().ToString() + " count: " + _lockCount.ToString());
                System.Threading.Monitor.Exit(_lockObj);
                _lockCount--;
            }
            // With the lock released, the port is reset: pending input is drained (still posted as
            // RX), the port is closed if open, and the status becomes DONE. A status assigned
            // after Close decides the final value.
            IsBusy = false;
            ClearCom();
            if (ComPort.IsOpen)
                ComPort.Close();
            status = ComStatus.DONE;
        }

        public virtual void OpenCOMPort()
        {
            // Waits up to Globals.TimeOut seconds (converted to milliseconds) for the lock. On
            // timeout it logs and throws without touching the port; the thread that already holds
            // the lock gets straight back in.
            if (!System.Threading.Monitor.TryEnter(_lockObj, Globals.TimeOut * 1000))
            {
                string msg = "Timeout waiting for " + Name + " to become ready..";
                log += "\r\n" + msg;
                throw new Exception(msg);
            }
            _lockCount++;
            System.Diagnostics.Debug.WriteLine("Monitor ENTER: " + _lockObj.GetHashCode().ToString() + " count: " + _lockCount.ToString());
            IsBusy = true;
            // Opens the port only when it is closed, so a nested call leaves an open port as it
            // is. After opening it raises RTS and DTR, waits 200 ms and drains stale input.
            if (!ComPort.IsOpen)
            {
                try
                {
                    ComPort.Open();
                    ComPort.RtsEnable = true;
                    ComPort.DtrEnable = true;
                    System.Threading.Thread.Sleep(200);
                    ClearCom();
                }
                catch (Exception e)
                {
                    // Close releases the lock and closes the port, and ERROR then replaces the
                    // DONE that Close set. With ContinueOnError the caller carries on with the
                    // port closed and the lock released.
                    Close();
                    status = ComStatus.ERROR;
                    log += e.Message + "\r\n";
                    if (!Globals.ContinueOnError)
                        throw;
                }
            }
        }
        /// <summary>
        /// Clears the buffer
        /// </summary>
        public virtual void ClearCom()
        {
            // Empties inBuffer and reads out any pending bytes. Those bytes are discarded except
            // for the RX event, so listeners still see the traffic.
            inBuffer.Clear();
            if (ComPort.IsOpen && ComPort.BytesToRead > 0)
            {
                byte[] buffer = new byte[ComPort.BytesToRead];
                ComPort.Read(buffer, 0, buffer.Length);
                TORLERIOCommon.EventBus.Instance.PostEvent(new TORLERIOCommon.Events.RxTxEvent(TORLERIOCommon.Events.RxTxEvent.TransmitType.RX, buffer));
            }
        }

        /// <summary>
        /// Clears the log
        /// </summary>
        public virtual void ClearLog()
        {
            LogText = "";
        }

        /// <summary>
        /// Does nothing; the port name comes from the constructor, and Monitoring reassigns Name
        /// directly.
        /// </summary>
        public virtual void Rename(string name)
        {
        }

        public virtual void ReadParameters(INode node)
        {
            if (node == null)
                return;
            // Uses the node's own inverter info and passes true, the excludeHidden argument, so
            // hidden parameters are left out. A null node returns without connecting.
            ReadParameters(node.GetParameters<ParameterNode>(true), node.Inverterinfo, node);
        }

        public virtual void ReadParameters(INode node, IInverterInfo inverter, bool includeHidden)
        {
            if (node == null)
                return;
            // Inverts includeHidden because GetParameters takes an exclude flag.
            ReadParameters(node.GetParameters<ParameterNode>(!includeHidden), inverter, node);
        }

        public virtual void ReadParameters(INode node, IInverterInfo inverter)
        {
            if (node == null)
                return;
            ReadParameters(node.GetParameters<ParameterNode>(true), inverter, node);
        }

        /// <summary>
        /// Passes a null node, so the "Reading parameters" header line is not logged.
        /// </summary>
        public virtual void ReadParameters(List<ParameterNode> parameterlist, IInverterInfo inverter)
        {
            ReadParameters(parameterlist, inverter, null);
        }

        /// <summary>
        /// Every ReadParameters overload ends here. The port is connected and locked for the whole
        /// list, and Close runs on both the success path and the failure path, so the lock is
        /// always released.
        /// </summary>
        public virtual void ReadParameters(List<ParameterNode> parameterlist, IInverterInfo inverter, INode node)
        {
            ConnectForReading(inverter);
            OpenCOMPort();
            try
            {
                if (node != null)
                {
                    this.log += "\r\nReading parameters to ";
                    this.log += node != node.RootNode ? node.Name + " (" + node.RootNode.Name + ")" : node.Name;
                }
                this.status = ComStatus.COMMUNICATING;
                totalbytes = parameterlist.Count;
                bytessent = 0;
                // Run-time skip: once an E02 parameter reads with HighValue 0, the next parameter
                // is still read because readingCounters is set, and after that each E02 or E04
                // parameter gets RealValue 0 without a read. Example: with E0201 (high 0), E0202
                // (high nonzero), E0203, the first two are read and E0203 is zeroed.
                bool skippingRunTime = false;
                bool readingCounters = false;
                foreach (ParameterNode p in parameterlist)
                {
                    if (skippingRunTime && (p.ID.Substring(0, 3) == "E02" || p.ID.Substring(0, 3) == "E04") && readingCounters == false)
                    {
                        p.RealValue = 0;
                        continue;
                    }
                    readingCounters = false;
                    readparameter(p, inverter);
                    // For the TORLERIO protocol a 32-bit value is split across two IDs: p holds
                    // the low word and nextID the high word. Example: low 0x1234 and high 0x0002
                    // combine to 0x00021234. The ushort cast keeps only the low 16 bits of
                    // p.Value.
                    if (!string.IsNullOrEmpty(p.nextID) && inverter.Protocol == Protocol.TORLERIO_SERIAL)
                    {
                        ParameterNode highWord = new ParameterNode(p.nextID, "", "", "", 0, "", false);
                        readparameter(highWord, inverter);
                        p.Error = highWord.Error;
                        p.Value = (ushort)p.Value + (highWord.Value << 16);
                    }

                    if (!string.IsNullOrEmpty(p.ID) && p.ID.Substring(0, 3) == "E02" && p.HighValue == 0)
                    {
                        skippingRunTime = true;
                        readingCounters = true;
                    }
                    // Advances only for parameters that were read; skipped run-time entries do not
                    // count.
                    bytessent++;
                }
                Close();
                this.status = ComStatus.DONE;
            }
            catch
            {
                Close();
                throw;
            }
        }
        /// <summary>
        /// Reads each enabled parameter in a loop, without per-read logging, with a 20 ms pause
        /// between sweeps, until Abort is set. The port is built with the old Name before Name is
        /// replaced by the monitor's port name, so the new name shows only in status text and later
        /// port constructions.
        /// </summary>
        public void Monitoring(MonitorNode monitor)
        {
            Abort = false;
            ConnectForReading(monitor);
            OpenCOMPort();
            Name = monitor.ComPort;
            log += "\r\n\r\nStart monitoring for " + monitor.Name + "\r\n";
            try
            {
                while (!Abort)
                {
                    status = ComStatus.MONITORING;
                    foreach (ParameterNode p in monitor.Parameters)
                    {
                        if (p.MonitorEnabled)
                            readparameter(p, monitor, false);
                    }
                    System.Threading.Thread.Sleep(20);
                }
                log += "\r\nMonitoring ends...";
                Close();
            }
            catch
            {
                Close();
                status = ComStatus.ERROR;
            }
        }

        /// <summary>
        /// Always passes through INHIBIT before switching to the requested mode, holding the lock
        /// for both steps.
        /// </summary>
        public void GoToMode(IInverterInfo inverter, SIProtocol.MODE mode)
        {
            ConnectForReading(inverter);
            status = ComStatus.COMMUNICATING;
            try
            {
                OpenCOMPort();
                SetMode(SIProtocol.MODE.INHIBIT, inverter);
                SetMode(mode, inverter);
                Close();
                status = ComStatus.DONE;
            }
            catch (Exception)
            {
                status = ComStatus.ERROR;
                Close();
                throw;
            }

        }

        /// <summary>
        /// Wraps sendcommand in a full connect, open and close session and rethrows after Close on
        /// failure.
        /// </summary>
        public void SendCommand(Command command, IInverterInfo inverter)
        {
            ConnectForReading(inverter);
            status = ComStatus.COMMUNICATING;

            try
            {
                OpenCOMPort();
                sendcommand(command, inverter);
                Close();
                status = ComStatus.DONE;
            }
            catch
            {
                Close();
                status = ComStatus.ERROR;
                throw;
            }
        }

        public void SetParameter(INode node, IInverterInfo inverter, bool excludeHidden)
        {
            try
            {
                ConnectForReading(inverter);
                OpenCOMPort();
                status = ComStatus.COMMUNICATING;
                bytessent = 0;
                // The flag is passed straight through as excludeHidden. An empty list skips
                // writing but still closes the port and sets DONE.
                List<ParameterNode> parameters = node.GetParameters<ParameterNode>(excludeHidden);
                totalbytes = parameters.Count;

                if (parameters.Count > 0)
                {
                    setparameter(parameters, inverter);
                }
                Close();
                status = ComStatus.DONE;
            }
            catch
            {
                Close();
                status = ComStatus.ERROR;
                throw;
            }
        }
        /// <summary>
        /// Does not connect, open or close, so the port must already be open. The cached writer is
        /// reused (createMaster false), and hidden parameters are always excluded.
        /// </summary>
        public void WriteParameterNoOpenClose(INode node, IInverterInfo inverter)
        {
            status = ComStatus.COMMUNICATING;
            List<ParameterNode> parameters = node.GetParameters<ParameterNode>(true);
            if (parameters.Count > 0)
            {
                setparameter(parameters, inverter, false);
            }
        }
        /// <summary>
        /// Binds a protocol-specific master to the current port object; any other protocol value
        /// yields null.
        /// </summary>
        public ISerialMaster CreateSerialMaster(Protocol protocol)
        {
            ISerialMaster master = null;
            switch (protocol)
            {
                case Protocol.TORLERIO_SERIAL:
                    master = TORLERIOSerialMaster.Create(this.ComPort);
                    break;
                case Protocol.MODBUS_RTU:
                    master = ModbusRtuSerialMaster.Create(this.ComPort);
                    break;
                case Protocol.MODBUS_ASCII:
                    master = ModbusAsciiSerialMaster.Create(this.ComPort);
                    break;
            }
            return master;
        }

        /// <summary>
        /// Always uses the TORLERIO master, whatever the inverter's protocol, and returns the first
        /// raw ID/value pair it reads. On success the port stays open and the lock stays held until
        /// Close is called; only the failure path closes.
        /// </summary>
        public ZenvoRia.RawParameter ReadParameterFromBuffer(IInverterInfo inverter)
        {
            ConnectForReading(inverter);
            OpenCOMPort();
            try
            {
                TORLERIOSerialMaster master = TORLERIOSerialMaster.Create(this.ComPort);
                master.Retries = Globals.Retries;
                master.ReadTimeout = Globals.TimeOut * 1000;
                Tuple<string, ushort> result = master.ReadRawParameter();
                return new ZenvoRia.RawParameter { ID = result.Item1, Value = result.Item2 };
            }
            catch (Exception)
            {
                Close();
                throw;
            }
        }
        public override string ToString()
        {
            return StatusText;
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Does not block: it appends whatever has already arrived to inBuffer so that WaitForBytes
        /// can compare it.
        /// </summary>
        protected virtual void CheckForData()
        {
            if (ComPort.BytesToRead > 0)
            {
                byte[] buffer = new byte[ComPort.BytesToRead];
                ComPort.Read(buffer, 0, buffer.Length);
                TORLERIOCommon.EventBus.Instance.PostEvent(new TORLERIOCommon.Events.RxTxEvent(TORLERIOCommon.Events.RxTxEvent.TransmitType.RX, buffer));
                for (int i = 0; i < buffer.Length; i++)
                {
                    inBuffer.Add(buffer[i]);
                }
            }
        }
        /// <summary>
        /// Read incoming bytes into target
        /// </summary>
        /// <param name="target"></param>
        public virtual void ReadBuffer(List<byte> target)
        {
            if (ComPort.BytesToRead > 0)
            {
                byte[] buffer = new byte[ComPort.BytesToRead];
                ComPort.Read(buffer, 0, buffer.Length);
                TORLERIOCommon.EventBus.Instance.PostEvent(new TORLERIOCommon.Events.RxTxEvent(TORLERIOCommon.Events.RxTxEvent.TransmitType.RX, buffer));
                for (int i = 0; i < buffer.Length; i++)
                {
                    target.Add(buffer[i]);
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// The TX event carries the whole array, while only length bytes from start go to the port;
        /// every caller in this class passes the full array.
        /// </summary>
        public virtual void Write(byte[] data, int start, int length)
        {
            TORLERIOCommon.EventBus.Instance.PostEvent(new TORLERIOCommon.Events.RxTxEvent(TORLERIOCommon.Events.RxTxEvent.TransmitType.TX, data));
            ComPort.Write(data, start, length);
        }
        private void readparameter(ParameterNode target, IInverterInfo inverter)
        {
            readparameter(target, inverter, true);
        }
        /// <summary>
        /// Ignored parameters are skipped. A new master is built for each read, and Error and
        /// Modified are cleared before reading so that a failed read leaves Error set. With
        /// ContinueOnError a failure is logged and the loop goes on; otherwise it is rethrown.
        /// </summary>
        private void readparameter(ParameterNode target, IInverterInfo inverter, bool logEvents)
        {
            if (target.Ignore)
                return;
            ISerialMaster master = CreateSerialMaster(inverter.Protocol);
            master.Retries = Globals.Retries;
            master.ReadTimeout = Globals.TimeOut * 1000;

            if (logEvents)
                this.log += "\r\n" + master.LogReadParameter(target, inverter.InverterID);
            try
            {
                target.Error = false;
                target.Modified = false;
                master.ReadParameter(target, inverter.InverterID);
                if (logEvents)
                    this.log += " ;Data=" + master.LogDataParameter(target) + " (hex)";
            }
            catch (Exception e)
            {
                status = ComStatus.ERROR;
                target.Error = true;
                this.log += "\r\nCommunication error! " + e.Message;
                if (!Globals.ContinueOnError)
                    throw;
            }
        }
        /// <summary>
        /// For Modbus the mode code is written to register 660 through SetParameter, which
        /// connects, opens and closes by itself, re-entering the lock; RTU value scaling is applied
        /// even for ASCII. For TORLERIO a mode frame is sent and its acknowledgement bytes must
        /// arrive within the timeout.
        /// </summary>
        private void SetMode(SIProtocol.MODE mode, IInverterInfo inverter)
        {
            this.log += "\r\nSetting mode: " + mode.ToString();
            switch (inverter.Protocol)
            {
                case Protocol.MODBUS_RTU:
                case Protocol.MODBUS_ASCII:
                    ParameterNode modeMsg = new ParameterNode("E0029", "", "", "", 0, "", false)
                    {
                        ModbusID = 660,
                        ModbusType = ModbusType.UINT16
                    };
                    modeMsg.SetRealValue(Protocol.MODBUS_RTU, (byte)mode);
                    this.SetParameter(modeMsg, inverter, false);
                    break;
                case Protocol.TORLERIO_SERIAL:
                    byte[] mdata = SIProtocol.SetMode(mode, (byte)inverter.InverterID);
                    this.Write(mdata, 0, mdata.Length);
                    WaitForBytes(SIProtocol.Ack((byte)inverter.InverterID), Globals.TimeOut);
                    break;
            }
        }
        /// <summary>
        /// TORLERIO-only framing: the frame is sent, then WaitForBytes must see the
        /// acknowledgement.
        /// </summary>
        private void SetSMode(SIProtocol.SMODE smode, IInverterInfo inverter)
        {
            byte[] mdata = SIProtocol.SetSMode(smode, (byte)inverter.InverterID);
            this.Write(mdata, 0, mdata.Length);
            WaitForBytes(SIProtocol.Ack((byte)inverter.InverterID), Globals.TimeOut);
        }

        /// <summary>
        /// Reads the current mode before writing the command value. For Modbus, any mode other than
        /// 3 triggers GoToMode SIO. For TORLERIO, mode 0 aborts, 1 switches to SIO, and 2 goes to
        /// INHIBIT and then SIO; SMODE 0 switches to CTRL and 1 goes to IDLE and then CTRL. Any
        /// other value leaves that mode unchanged.
        /// </summary>
        private void sendcommand(Command command, IInverterInfo inverter)
        {
            this.bytessent = 0;
            this.totalbytes = 1;
            ParameterNode modeMsg = new ParameterNode("E0029", "", "", "", 0, "", false)
            {
                ModbusID = 660,
                ModbusType = ModbusType.UINT16
            };
            ParameterNode smodeMsg = new ParameterNode("E00AE", "", "", "", 0, "", true);
            ParameterNode actualMsg = new ParameterNode("E00AC", "", "", "", 0, "", true)
            {
                ModbusID = 676,
                ModbusType = ModbusType.UINT16
            };
            ParameterNode msg = new ParameterNode("E00AD", "", "", "", 0, "", false)
            {
                ModbusID = 664,
                ModbusType = ModbusType.UINT16
            };
            msg.Value = command.value;
            this.log += "\r\nSending command: " + command.Name + " on invID=" + inverter.InverterID;
            switch (inverter.Protocol)
            {
                case Protocol.MODBUS_RTU:
                case Protocol.MODBUS_ASCII:
                    msg.SetRealValue(Protocol.MODBUS_RTU, command.value);
                    this.readparameter(actualMsg, inverter);
                    this.readparameter(modeMsg, inverter);
                    if (modeMsg.RealValue != 3)
                    {
                        this.GoToMode(inverter, SIProtocol.MODE.SIO);
                    }
                    this.SetParameter(msg, inverter, false);
                    break;
                case Protocol.TORLERIO_SERIAL:
                    this.readparameter(actualMsg, inverter);
                    this.readparameter(modeMsg, inverter);
                    TORLERIOSerialMaster master;
                    switch (modeMsg.Value)
                    {
                        case 0:
                            string largeMsg = "Inverter not available for serial interface control (INHIBIT mode). For older firmware versions exiting Ext Mode (by manually pressing stop) may solve the problem.";
                            log += "\r\n" + largeMsg;
                            throw new Exception(largeMsg);
                        case 1:
                            this.SetMode(SIProtocol.MODE.SIO, inverter);
                            break;
                        case 2:
                            this.SetMode(SIProtocol.MODE.INHIBIT, inverter);
                            this.SetMode(SIProtocol.MODE.SIO, inverter);
                            break;
                    }
                    this.readparameter(smodeMsg, inverter);
                    switch (smodeMsg.Value)
                    {
                        case 0:
                            this.SetSMode(SIProtocol.SMODE.CTRL, inverter);
                            break;
                        case 1:
                            this.SetSMode(SIProtocol.SMODE.IDLE, inverter);
                            this.SetSMode(SIProtocol.SMODE.CTRL, inverter);
                            break;
                    }
                    // A fresh master gets only the write timeout here, so its Retries value is
                    // whatever the master starts with.
                    master = TORLERIOSerialMaster.Create(this.ComPort);
                    master.WriteTimeout = Globals.TimeOut * 1000;
                    master.WriteParameter(msg, inverter.InverterID);
                    break;
            }
        }
        /// <summary>
        /// Builds a new writer unless the caller asks to reuse the cached one. Parameters are
        /// filtered in order: Ignore skips silently; ReadOnly skips with a log line unless the
        /// parameter is ProdDate while hidden parameters are shown; out-of-range skips with a log
        /// line. Any exception is logged, sets ERROR and is rethrown.
        /// </summary>
        private void setparameter(List<ParameterNode> parameters, IInverterInfo inverter, bool createMaster = true)
        {
            if (createMaster || _master == null)
            {
                _master = CreateSerialMaster(inverter.Protocol);
                _master.Retries = Globals.Retries;
                _master.WriteTimeout = Globals.TimeOut * 1000;
            }
            bool showEvent = true;
            try
            {
                if (_master is TORLERIOSerialMaster)
                    PrepareForWriting(parameters, inverter);
                foreach (ParameterNode param in parameters)
                {
                    if (param.Ignore)
                        continue;
                    if ((param.ReadOnly))
                    {
                        if (param.Function == "ProdDate" && Globals.ShowHiddenParameters == true)
                        {
                            if (showEvent)
                                log += "\r\nParameter " + param.Name + " overrides read only when hidden parameters are ON!";
                        }
                        else
                        {
                            if (showEvent)
                                log += "\r\nParameter " + param.Name + " is read only.. skipping";
                            continue;
                        }
                    }
                    if (!param.IsValueInRange)
                    {
                        log += "\r\nParameter " + param.Name + " has value out of range!.. skipping";
                        continue;
                    }
                    if (showEvent)
                        log += "\r\n" + _master.LogWriteParameter(param, inverter.InverterID) + " ;Data=" + _master.LogDataParameter(param) + " (hex)";
                    _master.WriteParameter(param, inverter.InverterID);
                    // Writes the high word of a 32-bit value to nextID. Example: a value of
                    // 0x00021234 sends 0x0002 as the second write.
                    if (!string.IsNullOrEmpty(param.nextID) && inverter.Protocol == Protocol.TORLERIO_SERIAL)
                    {
                        ParameterNode highWord = new ParameterNode(param.nextID, "", "", "", 0, "", false);
                        highWord.Value = (ushort)(param.Value >> 16);
                        if (showEvent)
                            log += "\r\n" + _master.LogWriteParameter(highWord, inverter.InverterID) + " ;Data=" + _master.LogDataParameter(highWord) + " (hex)";
                        _master.WriteParameter(highWord, inverter.InverterID);
                        param.Error = highWord.Error;
                    }
                    param.Error = false;
                    param.Modified = false;

                    // Counts only the parameters actually written, so filtered entries leave the
                    // progress short of the total.
                    this.bytessent++;
                }

            }
            catch (Exception e)
            {
                log += "\r\nCommunication error! " + e.Message;
                status = ComStatus.ERROR;
                throw;
            }
        }
        /// <summary>
        /// TORLERIO only: puts the inverter into SIO mode (mode 0 aborts), then picks SMODE. 0 goes
        /// to PROG, 1 stays as it is, and 2 moves through IDLE to PROG if any parameter has CTRL
        /// false. Example: SMODE 2 with one CTRL-false parameter sends IDLE and then PROG.
        /// </summary>
        private void PrepareForWriting(List<ParameterNode> parameters, IInverterInfo inverter)
        {
            if (inverter.Protocol != Protocol.TORLERIO_SERIAL)
                return;
            ParameterNode modeMsg = new ParameterNode("E0029", "", "", "", 0, "", true);
            ParameterNode smodeMsg = new ParameterNode("E00AE", "", "", "", 0, "", true);
            ParameterNode actualMsg = new ParameterNode("E00AC", "", "", "", 0, "", true);
            readparameter(actualMsg, inverter);
            this.readparameter(modeMsg, inverter);
            switch (modeMsg.Value)
            {
                case 0:
                    string msg = "Inverter not available for serial interface control (INHIBIT mode).";
                    log += "\r\n" + msg;
                    throw new Exception(msg);
                case 1:
                    this.SetMode(SIProtocol.MODE.SIO, inverter);
                    break;
                case 2:
                    this.SetMode(SIProtocol.MODE.INHIBIT, inverter);
                    this.SetMode(SIProtocol.MODE.SIO, inverter);
                    break;
            }
            this.readparameter(smodeMsg, inverter);
            switch (smodeMsg.Value)
            {
                case 0:
                    // just use prog mode
                    this.SetSMode(SIProtocol.SMODE.PROG, inverter);
                    break;
                case 1:
                    break;
                case 2:
                    bool needToChangeMode = false;
                    foreach (ParameterNode param in parameters)
                        if (param.CTRL == false) needToChangeMode = true;
                    if (needToChangeMode)
                    {
                        this.log += "\r\nSetting SMODE to PROG due to parameter requirement";
                        this.SetSMode(SIProtocol.SMODE.IDLE, inverter);
                        this.SetSMode(SIProtocol.SMODE.PROG, inverter);
                    }
                    break;
            }
        }
        /// <summary>
        /// Yields with Sleep(0) and adds the counter's deltas until inBuffer holds at least
        /// expected.Length bytes. The timeout is compared directly, without the ×1000 used for
        /// master timeouts, and bytes arriving on the poll that crosses the limit still count as a
        /// timeout.
        /// </summary>
        private void WaitForBytes(byte[] expected, double timeout)
        {
            PerformanceCounter pc = new PerformanceCounter();
            double elapsedtime = 0.0d;

            while (elapsedtime < timeout && inBuffer.Count < expected.Length)
            {
                System.Threading.Thread.Sleep(0);
                elapsedtime += pc.UpdateDeltaTime();
                CheckForData();
            }
            if (elapsedtime >= timeout)
            {
                inBuffer.Clear();
                throw new Exception("Time out waiting.. aborting");
            }
            // check the data that was received
            for (int i = 0; i < inBuffer.Count && i < expected.Length; i++)
            {
                if (inBuffer[i] != expected[i])
                {
                    string msg = "Transmission error got: " + inBuffer[i];
                    msg += "\r\nShould be:" + expected[i];
                    inBuffer.Clear();
                    throw new Exception(msg);
                }
            }
            // Surplus bytes stay for the next wait. Example: 5 bytes received against 3 expected
            // leaves 2 in inBuffer.
            inBuffer.RemoveRange(0, expected.Length);

        }
        #endregion

        #region BaseNode overrides
        public override bool Valid
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Both image indexes return the same fixed value, so selecting the node does not change
        /// its icon.
        /// </summary>
        public override int ImageIndex
        {
            get { return 3; }
        }
        public override int SelectedImageIndex
        {
            get { return 3; }
        }

        public override INode Parent
        {
            get;
            set;
        }

        public override INode RootNode
        {
            get { return null; }
        }

        /// <summary>
        /// The port node has no parameters, so these overrides return empty lists, support no
        /// protocol, report 0 and ignore writes.
        /// </summary>
        public override List<T> GetParameters<T>(bool excludeHidden)
        {
            return new List<T>();
        }
        public override List<T> GetAllParameters<T>()
        {
            return new List<T>();
        }
        public override bool Supported(Protocol protocol)
        {
            return false;
        }
        public override double GetRealValue(Protocol protocol)
        {
            return 0;
        }
        public override void SetRealValue(Protocol protocol, double value)
        {
        }
        #endregion
        /// <summary>
        /// Lets outside code mark the port busy or free through the interface without taking or
        /// releasing the lock.
        /// </summary>
        void IWelreLor.SetBusy(bool busy)
        {
            this.IsBusy = busy;
        }
    }
}
