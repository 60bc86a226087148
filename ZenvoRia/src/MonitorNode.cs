/*
 * Represents a saved monitor list that serializes as a Monitor element. It holds a flat Parameters
 * list plus the connection and Modbus range settings. It acts as a standalone tree root: Parent is
 * null, and RootNode, NextNode and PreviousNode return the node itself. Inverterinfo returns the
 * node, so the connection settings come from its own properties. Function-name lookups return
 * nothing, because the tree-walking members do not visit Parameters.
 */
using ZalroRio;
using DorteVik;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Xml.Serialization;

namespace ZenvoRia
{
    [XmlRoot("Monitor", Namespace = "", IsNullable = false)]
    public class MonitorNode : IInverterInfo, ICOMSettings, IVersion, INode
    {
        /// <summary>
        /// Not written to the XML.
        /// </summary>
        [XmlIgnore]
        public string FileName = "";

        /// <summary>
        /// Serialized as Parameters containing Parameter elements.
        /// </summary>
        [XmlArray("Parameters"), XmlArrayItem("Parameter", typeof(ParameterNode))]
        public List<ParameterNode> Parameters = new List<ParameterNode>();



        public int Fw { get; set; }
        public Protocol Protocols { get; set; }
        public int InverterID { get; set; }
        public Protocol Protocol { get; set; }
        public int ModbusBaseAddr { get; set; }
        public int ModbusLength { get; set; }
        public bool ModbusCapable { get; set; }

        /// <summary>
        /// COM port settings
        /// </summary>
        public string ComPort { get; set; }
        public Parity ComParity { get; set; }
        public StopBits ComStopBits { get; set; }
        public int ComDataBits { get; set; }
        public int ComBaudRate { get; set; }

        /// <summary>
        /// The getter always returns null, so a monitor is always the top of its chain.
        /// </summary>
        [XmlIgnore]
        public INode Parent
        {
            get { return null; }
            set { throw new NotImplementedException(); }
        }

        [XmlIgnore]
        public INode RootNode
        {
            get { return this; }
        }
        [XmlIgnore]
        public INode NextNode
        {
            get { return this; }
        }
        [XmlIgnore]
        public INode PreviousNode
        {
            get { return this; }
        }

        [XmlIgnore]
        public IInverterInfo Inverterinfo { get { return this; } }
        [XmlIgnore]
        public bool Valid
        {
            get { throw new NotImplementedException(); }
        }

        public string Name { get; set; }

        /// <summary>
        /// Description, Function and the status flags are XML-ignored. Unlike in BaseNode-derived
        /// nodes, they are not kept in the file.
        /// </summary>
        [XmlIgnore]
        public string Description { get; set; }
        /// <summary>
        /// Image index 7 is used both normally and when selected.
        /// </summary>
        [XmlIgnore]
        public int SelectedImageIndex { get { return 7; } }
        [XmlIgnore]
        public int ImageIndex { get { return 7; } }
        [XmlIgnore]
        public bool Modified { get; set; }
        [XmlIgnore]
        public bool Error { get; set; }
        [XmlIgnore]
        public string Function { get; set; }
        [XmlIgnore]
        public INFOTreeNode TreeNode { get; set; }

        public List<T> GetParameters<T>() where T : INode
        {
            throw new NotImplementedException();
        }

        public List<T> GetParameters<T>(bool excludeHidden) where T : INode
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Always returns default(T), so searching a monitor by function name finds nothing.
        /// </summary>
        public T GetNodeSourceByFunctionName<T>(string name, bool excludeRefs) where T : INode
        {
            return default(T);
        }

        public T GetNodeByName<T>(string name) where T : INode
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a new empty list, so callers enumerating all parameters of a monitor get no
        /// items and no error.
        /// </summary>
        public List<T> GetAllParameters<T>() where T : INode
        {
            return new List<T>();
        }

        public bool Supported(Protocol protocol)
        {
            throw new NotImplementedException();
        }

        public double GetRealValue(Protocol protocol)
        {
            throw new NotImplementedException();
        }

        public void SetRealValue(Protocol protocol, double value)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Pairs a 16-bit raw value (0 to 65535) with a string ID.
    /// </summary>
    public class RawParameter
    {
        public ushort Value { get; set; }
        public string ID { get; set; }
    }
}
