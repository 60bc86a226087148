/*
 * Describes one named choice of a parameter: Info is the label shown and selected by text, and
 * Value is the raw value it stands for. Both are serialized as XML attributes. The remaining
 * boolean attributes are header flags that are stored and serialized but not interpreted here.
 */
using System;
using System.Xml.Serialization;
using DorteVik;
using System.ComponentModel;
using ZalroRio;

namespace ZenvoRia
{
    [Serializable]
    public class ParameterOption
    {
        [XmlAttribute]
        public string Info = "";

        /// <summary>
        /// ParameterNode compares this with its raw Value, with no scaling by Digits, when finding,
        /// stepping through or showing options.
        /// </summary>
        [XmlAttribute]
        public int Value = 0;

        // fieldvalue header
        [XmlAttribute]
        [DefaultValue(false)]
        public bool ACK = false;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool TUNE = false;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool SIOSTOP = false;      
        [XmlAttribute]
        [DefaultValue(false)]
        public bool SIORUN = false;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool SIOACC = false;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool SIORET = false;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool WAIT = false;

        [XmlAttribute]
        [DefaultValue(false)]
        public bool EXT = false;

        [XmlAttribute]
        [DefaultValue(false)]
        public bool LOC = false;

        public ParameterOption()
        {
        }

        public ParameterOption(string info, int value)
        {
            this.Info = info;
            this.Value = value;
        }

        public override string ToString()
        {
            return Info;
        }
    }
}
