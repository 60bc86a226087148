/*
 * Pairs a protocol with a firmware number, both stored as XML attributes; Protocols defaults to
 * the serial protocol.
 */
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
        [DefaultValue(Protocol.TORLERIO_SERIAL)]
        public Protocol Protocols { get; set; }

        [XmlAttribute]
        public int Fw { get; set; }

        public Version()
        {
            Protocols = Protocol.TORLERIO_SERIAL;
        }

    }
}
