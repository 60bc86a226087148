/*
 * Declares the contract for a named communication node. A node reads and writes inverter
 * parameters, sends commands, switches modes, flashes firmware and hands out its buffered incoming
 * bytes. It also defines the ComStatus values reported through Status. Implementations carry
 * progress counts, a log text, busy, lock and abort flags, and a SerialPort.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using ZalroRio;
using DorteVik;
using ZenvoRia;


namespace WelreLor
{
    /// <summary>
    /// ComStatus is backed by int, so UNUSED is 0 and each later value is one higher. Inserting or
    /// reordering members changes the numbers of every member after it.
    /// </summary>
    public enum ComStatus:int { UNUSED, SYNCING, LOADING_KERNEL, LOADING_CLEAR, LOADING_ERASE, LOADING_PROGRAMMER, FLASHING, DONE, ERROR, COMMUNICATING, VERIFYING,MONITORING};
    /// <summary>
    /// Extends INode, so every implementation can also be used wherever an INode is expected.
    /// </summary>
    public interface IWelreLor:INode
    {
        /// <summary>
        /// This flag is named excludeHidden, while a ReadParameters overload takes includeHidden,
        /// so by name the two booleans have opposite sense.
        /// </summary>
        void SetParameter(INode node, IInverterInfo inverter, bool excludeHidden);

        void ReadParameters(INode node);

        void ReadParameters(INode node, IInverterInfo inverter);

        void ReadParameters(INode node,IInverterInfo inverter, bool includeHidden);

        /// <summary>
        /// The ReadParameters overloads differ in whether the parameters come from a node or from
        /// an explicit ParameterNode list, and in whether an inverter and a hidden-parameter flag
        /// are supplied.
        /// </summary>
        void ReadParameters(List<ParameterNode> parameterlist, IInverterInfo inverter, INode node);

        void ReadParameters(List<ParameterNode> parameterlist, IInverterInfo inverter);

        void SendCommand(Command command, IInverterInfo inverter);

        void GoToMode(IInverterInfo inverter, SIProtocol.MODE mode);

        void Monitoring(MonitorNode monitor);

        SerialPort SerialPort { get; }

        void ConnectForReading(IInverterInfo info);

        void HardwareCopReset();

        void HardwareReset();

        void ConnectForCoPFlash(int baudrate);

        void ConnectForDspFlash();

        void ClearCom();

        void OpenCOMPort();

        void Close();

        void ClearLog();

        /// <summary>
        /// Adds all buffered bytes to the target-list
        /// </summary>
        /// <param name="target">List to hold read bytes</param>
        void ReadBuffer(List<byte> target);

        /// <summary>
        /// Takes a slice of data starting at index start and spanning length bytes, so callers can
        /// pass part of a larger array.
        /// </summary>
        void Write(byte[] data, int start, int length);

        void Rename(String name);

        int TotalBytes { get; set; }
        int BytesSent { get; set; }
        string Name { get; set; }
        string NodeName { get; }
        string StatusText { get; }
        bool Abort { get; set; }
        bool IsBusy { get; }
        bool IsLocked { get; }
        string LogText{ get; set;}
        ComStatus Status { get; set; }
        void SetBusy(bool busy);
    }
}
