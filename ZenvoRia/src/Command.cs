/*
 * Serializes a command as an integer value attribute, a Name element and an optional LCD
 * attribute, which is omitted when empty. ToString shows the name.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenvoRia
{
    [Serializable]
    public class Command
    {
        [XmlAttribute]
        public int value;
        public string Name;

        [XmlAttribute, DefaultValue("")]
        public string LCD="";

        public Command() { }
        public Command(int value)
        {
            this.value = value;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
