using ZalroRio;

namespace DorteVik
{
    public abstract class ModbusSerialMasterBase
    {
        public string LogReadParameter(IParameterNode node, int inverterId)
        {
            return "Reading parameter " + node.Name.PadRight(11) + " addr: 0x" + node.ModbusID.ToString("X").PadLeft(4, '0') +
                " on SlaveID=" + inverterId;
        }

        public string LogWriteParameter(IParameterNode node, int inverterId)
        {
            return "Writing parameter " + node.Name.PadRight(11) + " addr: 0x" + node.ModbusID.ToString("X").PadLeft(4, '0') +
                " on SlaveID=" + inverterId;
        }

        public string LogDataParameter(IParameterNode node)
        {
            return TORLERIOModBus.DataToString(node);
        }
    }
}
