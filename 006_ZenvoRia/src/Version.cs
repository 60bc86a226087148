using System;
using ZalroRio;
using System.Xml.Serialization;
using System.ComponentModel;
using DorteVik;

namespace ZenvoRia
{


    public class Version : IVersion
    {

        [XmlAttribute]
        [DefaultValue(Protocol.N2)]
        public Protocol Protocols { get; set; }

        [XmlAttribute]
        public int Fw { get; set; }

        public Version()
        {
            Protocols = Protocol.N2;
        }

    }
}
