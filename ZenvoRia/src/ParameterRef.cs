/*
 * Lets a ParameterRef stand in for a parameter defined elsewhere in the XML. It finds the first
 * parameter in the root tree with the same Function and forwards Value, ModbusData, Error and
 * Modified to it. If no source is found, reads give 0, null or false and writes are dropped.
 */
using System;
using System.Xml.Serialization;
using ZalroRio;
using DorteVik;

namespace ZenvoRia
{
    /// <summary>
    /// This object is used for references in the xml file. It points to a parameter object by its Function name
    /// </summary>
    [Serializable]
    public class ParameterRef : ParameterNode
    {
        /// <summary>
        /// Looked up again on every access, so it follows tree changes but costs a tree search each
        /// time.
        /// </summary>
        private ParameterNode Source
        {
            get 
            {
                return RootNode != null ? RootNode.GetNodeSourceByFunctionName<ParameterNode>(Function, true) : null;
            }
        }

        /// <summary>
        /// Value encoded for current protocol.
        /// </summary>
        [XmlIgnore]
        public override double RealValue
        {
            get { return GetRealValue(Inverterinfo.Protocol); }
            // Writes only when this ref supports the current protocol, and then writes both
            // protocol representations to the source.
            set
            {
                if (Supported(Inverterinfo.Protocol))
                {
                    SetRealValue(Protocol.TORLERIO_SERIAL, value);
                    SetRealValue(Protocol.MODBUS_ASCII, value);
                }
            }
        }

        [XmlIgnore]
        public override int Value
        {
            get { return Source != null ? Source.Value : 0; }
            set { if (Source != null) Source.Value = value; }
        }

        [XmlIgnore]
        public override ushort[] ModbusData
        {
            get { return Source != null ? Source.ModbusData : null; }
            set { if (Source != null) Source.ModbusData = value; }
        }

        [XmlIgnore]
        public override bool Error
        {
            get { return Source != null ? Source.Error : false; }
            set { if (Source != null) Source.Error = value; }
        }

        [XmlIgnore]
        public override bool Modified
        {
            get { return Source != null ? Source.Modified : false; }
            set { if (Source != null) Source.Modified = value; }
        }
    }
}
