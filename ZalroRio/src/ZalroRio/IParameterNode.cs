/*
 * Defines one inverter parameter as both an XML-serialized record and a navigable node. Values the
 * code uses as numbers (Min, Max, ModbusID) are ignored by the serializer and mirrored by string
 * attributes named Min, Max and ModbusID, so the implementing class has to convert between the two
 * forms. Raw Value and ModbusData sit alongside Real* values derived for display, and
 * GetRealValue/SetRealValue take the Protocol in use. Tree links, Inverterinfo and TreeNode are
 * XmlIgnore'd, so they exist only at runtime and never reach the XML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenvoRia;
using DorteVik;

namespace ZalroRio
{
    /// <summary>
    /// It does not derive from INode, though it repeats most INode members, so a parameter converts
    /// to INode only when its class implements both interfaces.
    /// </summary>
    public interface IParameterNode : IModbusParameter
    {		
        [XmlIgnore]
        int InverterID { get; set; }
        [XmlIgnore]
        long Min { get; set; }
        [XmlIgnore]
        long Max { get; set; }
        [XmlIgnore]
        int ModbusID { get; set; }
        [XmlAttribute]
        string ID { get; set; }
        [XmlAttribute]
        [DefaultValue("")]
        string FWRange { get; set; }
        [XmlAttribute]
        [DefaultValue("")]
        string nextID { get; set; }
        /// <summary>
        /// XmlSerializer omits an attribute whose value equals its DefaultValue but does not assign
        /// that default when reading, so the implementing class must start with the same values,
        /// e.g. PROG as true and Step as 1.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        bool PROG { get; set; }
        [XmlAttribute]
        [DefaultValue(false)]
        bool CTRL { get; set; }
        [XmlAttribute]
        [DefaultValue(false)]
        bool ReadOnly { get; set; }
        [XmlAttribute]
        [DefaultValue(false)]
        bool spec24bit { get; set; }
        /// <summary>
        /// Written under the name Max and holding the string form of the XmlIgnore'd long Max; the
        /// default empty string is left out of the file.
        /// </summary>
        [XmlAttribute("Max")]
        [DefaultValue("")]
        string MaxXML { get; set; }
        [XmlAttribute("Min")]
        [DefaultValue("")]
        string MinXML { get; set; }
        [XmlAttribute]
        [DefaultValue(1)]
        short Step { get; set; }
        [XmlAttribute]
        [DefaultValue(10)]
        short StepFast { get; set; }
        [XmlAttribute]
        [DefaultValue(-1)]
        int TreeIndex { get; set; }
        [XmlAttribute]
        [DefaultValue(false)]
        bool MonitorEnabled { get; set; }
        /// <summary>
        /// Serialized in place of the int ModbusID; a value of "0" matches the default and is not
        /// written.
        /// </summary>
        [XmlAttribute("ModbusID")]
        [DefaultValue("0")]
        string ModbusIDXML { get; set; }
        [DefaultValue("")]
        string Range { get; set; }
        [DefaultValue(0)]
        int Digits { get; set; }
        [DefaultValue("")]
        string Unit { get; set; }
        [XmlIgnore]
        ushort HighValue { get; }
        [DefaultValue(0)]
        int Value { get; set; }
        int ReadValue { get; }
        [DefaultValue(0)]
        double DefaultValue { get; set; }
        [DefaultValue(0)]
        int ModbusDecimals { get; set; }
        [DefaultValue(ModbusType.SINT16)]
        ModbusType ModbusType { get; set; }
        [DefaultValue(null)]
        ushort[] ModbusData { get; set; }
        /// <summary>
        /// RealValue, RealMin and RealMax are XmlIgnore'd, so on reload they can only be rebuilt
        /// from Value and the Min/Max strings.
        /// </summary>
        [XmlIgnore]
        double RealValue { get; set; }
        [XmlIgnore]
        int RealDigits { get; }
        [XmlIgnore]
        double RealMin { get; }
        [XmlIgnore]
        double RealMax { get; }
        [XmlIgnore]
        int Bits { get; }
        [XmlIgnore]
        bool Valid { get; }
        [XmlIgnore]
        bool Modified { get; set; }
        [XmlIgnore]
        bool Error { get; set; }
        [XmlIgnore]
        int ImageIndex { get; }
        [XmlIgnore]
        int SelectedImageIndex { get; }
        [XmlIgnore]
        INode Parent { set; get; }
        [XmlIgnore]
        INode RootNode { get; }
        [XmlIgnore]
        INode NextNode { get; }
        [XmlIgnore]
        INode PreviousNode { get; }
        [DefaultValue("")]
        string Description { get; set; }
        [XmlIgnore]
        IInverterInfo Inverterinfo { set; get; }
        [XmlIgnore]
        INFOTreeNode TreeNode { set; get; }
        [DefaultValue("")]
        string Function { get; set; }
        string Name { get; set;}
		bool IsValueInRange { get; }

        bool InRange(int fw);

        string ToString();
        void Increase();
        void Decrease();
        void IncreaseFast();
        void DecreaseFast();
        List<T> GetParameters<T>(bool excludeHidden) where T : INode;
        List<T> GetAllParameters<T>() where T : INode;
        bool Supported(Protocol protocol);

        double GetRealValue(Protocol protocol);
        void SetRealValue(Protocol protocol, double value);
        void UpdateTreeNodeStatus();
        List<T> GetParameters<T>() where T : INode;
        T GetNodeByName<T>(string name) where T : INode;
        T GetNodeSourceByFunctionName<T>(string name, bool excludeRefs) where T : INode;
    }
}
