/*
 * Holds requests and results exchanged with background inverter jobs: the caller fills in the
 * inputs, the job sets Success and the error caption and text, and the interface reads them back.
 * The send and parameter-read classes take their inputs through constructors and start
 * unsuccessful with empty error strings.
 */
using System;
using ZalroRio;
using ZenvoRia;
using TaldeLix;

namespace DorriLio
{
    public class SendCommandArgs
    {
        public IInverterInfo InverterInfo;
        public Command CommandToSend;
        public TORLERIOTreeNode Inverter;

        public bool Success = false;
        public int Direction = 0;
        public string ErrorCaption = "";
        public string ErrorText = "";

        public SendCommandArgs(IInverterInfo inverterInfo, Command CommandToSend, TORLERIOTreeNode Inverter)
        {
            this.InverterInfo = inverterInfo;
            this.CommandToSend = CommandToSend;
            this.Inverter = Inverter;
        }

        /// <summary>
        /// For callers with no tree node (the keypad simulator), which never read Inverter.
        /// </summary>
        public SendCommandArgs(IInverterInfo inverterInfo, Command CommandToSend)
            : this(inverterInfo, CommandToSend, null)
        {
        }
    }

    /// <summary>
    /// Unlike the other classes, this one has no constructor and only settable properties, so
    /// Success starts false and the error strings start null rather than empty.
    /// </summary>
    public class CustomCommandArgs
    {
        public string Action { get; set; }
        public IInverterInfo InverterInfo { get; set; }
        public ushort WriteAdress { get; set; }
        public ushort ReadAdress { get; set; }
        public ushort Length { get; set; }
        public ushort[] Data { get; set; }
        public bool[] Bits { get; set; }
        public string ErrorCaption { get; set; }
        public string ErrorText { get; set; }
        public bool Success { get; set; }
    }

    public class ReadParameterArgs
    {
        public IInverterInfo InverterInfo;
        public INode Target;
        public bool Success = false;
        public string ErrorCaption = "";
        public string ErrorText = "";

        public ReadParameterArgs(IInverterInfo inverterInfo, INode Target)
        {
            this.InverterInfo = inverterInfo;
            this.Target = Target;
        }
    }
}
