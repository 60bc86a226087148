/*
 * Acts as the root of a parameter file that serializes as a TORLERIOSinus element. It holds
 * parameter groups, command lists, firmware version bounds, selectable versions and connection
 * settings. It implements IInverterInfo itself, so every descendant that climbs its Parent chain
 * reads settings from here. The constructor loads the global defaults through the Inverterinfo
 * setter. Changing InverterID pushes the ID through every group. Modified combines the root's own
 * flag with descendant flags. ScanForXMLFiles loads every .xml file in a folder into a list of
 * these roots.
 */
using ZalroRio;
using DorteVik;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace ZenvoRia
{
    [XmlRoot("TORLERIOSinus", Namespace = "", IsNullable = false)]
    public class TORLERIOSinus : BaseNode, IComparable, IInverterInfo, ICOMSettings, IVersion
    {
        [XmlIgnore]
        public string TemplateName { get; set; }
        [XmlAttribute]
        public int Fw { get; set; }
        [XmlAttribute, System.ComponentModel.DefaultValue(Protocol.TORLERIO_SERIAL)]
        public Protocol Protocols { get; set; }
        /// <summary>
        /// The getter builds a new Version from Fw and Protocols on each read, so changing the
        /// returned object does not change the file. The setter ignores null.
        /// </summary>
        [XmlIgnore]
        public Version SelectedVersion
        {
            get
            {
                return new Version() { Fw = Fw, Protocols = Protocols };
            }
            set
            {
                if (value != null)
                {
                    Fw = value.Fw;
                    Protocols = value.Protocols;
                }
            }
        }
        public Protocol Protocol { get; set; }
        public int MinCopVersion = 0;
        public int MaxCopVersion = 0;
        public int MinDSPVersion = 0;
        public int MaxDSPVersion = 0;
        public List<Version> SelectableVersion { get; set; } = new List<Version>();
        public int SelectedTuneIndex = 0;
        public int SelectedStartIndex = 0;
        public int SelectedStopIndex = 0;

        /// <summary>
        /// The setter pushes the ID to every top-level group, and each group passes it on to its
        /// subgroups and parameters.
        /// </summary>
        public int InverterID
        {
            get
            {
                return inverterid;
            }
            set
            {
                inverterid = value;
                foreach (ParameterGroup group in Groups)
                {
                    group.InverterID = inverterid;
                }
            }
        }
        [XmlIgnore]
        public bool AutoRefresh = false;


        /// <summary>
        /// COM port settings
        /// </summary>
        public string ComPort { get; set; }
        public System.IO.Ports.Parity ComParity { get; set; }
        public System.IO.Ports.StopBits ComStopBits { get; set; }
        public int ComDataBits { get; set; }
        public int ComBaudRate { get; set; }


        /// <summary>
        /// ParameterGroup.InverterID is XML-ignored and starts at 1, so loaded groups keep 1 until
        /// the ID is assigned again here.
        /// </summary>
        private int inverterid = 1;
        /// <summary>
        /// Not serialized. ScanForXMLFiles sets it to the file name without its folder.
        /// </summary>
        [XmlIgnore]
        public string FileName = "";

        

        [XmlArray("ParameterGroups"), XmlArrayItem("ParameterGroup", typeof(ParameterGroup))]
        public List<ParameterGroup> Groups = new List<ParameterGroup>();

        [XmlArray("Commands"), XmlArrayItem("Command", typeof(Command))]
        public List<Command> Commands = new List<Command>();

        [XmlArray("TuneCommands"), XmlArrayItem("Command", typeof(Command))]
        public List<Command> TuneCommands = new List<Command>();

        [XmlArray("StopCommands"), XmlArrayItem("Command", typeof(Command))]
        public List<Command> StopCommands = new List<Command>();


        /// <summary>
        /// Name starts as null. Assigning Globals.Default goes through the reflection setter below
        /// and copies every IInverterInfo property from the current global defaults. Protocols is
        /// then set to TORLERIO_SERIAL, whatever value was copied.
        /// </summary>
        public TORLERIOSinus()
            : base(null)
        {
            Groups = new List<ParameterGroup>();
            Inverterinfo = WelreLor.Globals.Default;
            Description = "";
            Protocols = Protocol.TORLERIO_SERIAL;
        }

        /// <summary>
        /// Minimums are always enforced. A maximum of 0 or less means no upper bound. Example:
        /// MinCopVersion 100 and MaxCopVersion 0 accept CoP 150. MaxDSPVersion 200 rejects DSP 250.
        /// </summary>
        public bool ValidFirmware(int CoPVersion, int DSPVersion)
        {
            if (CoPVersion < MinCopVersion)
                return false;
            if (MaxCopVersion > 0)
            {
                if (CoPVersion > MaxCopVersion)
                    return false;
            }
            if (DSPVersion < MinDSPVersion)
                return false;
            if (MaxDSPVersion > 0)
            {
                if (DSPVersion > MaxDSPVersion)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// The first SelectableVersion whose Fw matches is used. Otherwise a new Version is built:
        /// fw 427 gets TORLERIO_SERIAL only, and fw 428 or higher gets all three protocols.
        /// </summary>
        public void SetVersion(int fw)
        {
            foreach (Version version in SelectableVersion)
            {
                if (version.Fw == fw)
                {
                    SelectedVersion = version;
                    return;
                }
            }
            SelectedVersion = new Version() { Fw = fw, Protocols = fw >= 428 ? Protocol.TORLERIO_SERIAL | Protocol.MODBUS_RTU | Protocol.MODBUS_ASCII : Protocol.TORLERIO_SERIAL };
        }

        /// <summary>
        /// The first assignment clears the root's own flag and sets the tree icon to NORMAL. The base
        /// assignment then clears every non-hidden descendant.
        /// </summary>
        public void Saved()
        {
            Modified = false;
            base.Modified = false;
        }
        bool modified;
        /// <summary>
        /// Reads true if the root's own flag or any non-hidden descendant is set. The setter
        /// changes only the root's own flag and the tree status, not the descendants. That is why
        /// Saved also clears base.Modified.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return base.Modified || modified;
            }
            set
            {
                modified = value;
                if (TreeNode != null)
                {
                    if (!modified)
                        TreeNode.SetModifiedStatus(ModifiedStatus.NORMAL);
                    else
                        TreeNode.SetModifiedStatus(ModifiedStatus.MODIFIED);
                }
            }
        }
        /// <summary>
        /// Returns 1 when this file's MinCopVersion is lower than the other's, 0 when equal, and -1
        /// otherwise, so a sort puts files with a higher MinCopVersion first.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TORLERIOSinus other = obj as TORLERIOSinus;
            if (MinCopVersion < other.MinCopVersion)
                return 1;
            if (MinCopVersion == other.MinCopVersion)
                return 0;
            return -1;
        }

        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 2; }
        }

        [XmlIgnore]
        public override int SelectedImageIndex { get { return 2; } }

        [XmlIgnore]
        public override INode Parent
        {
            get;
            set;
        }

        [XmlIgnore]
        public override INode RootNode
        {
            get { return this; }
        }

        /// <summary>
        /// The getter returns the root itself. The setter copies each property declared on
        /// IInverterInfo from value onto this object, matching properties by name through
        /// reflection.
        /// </summary>
        [XmlIgnore]
        public override IInverterInfo Inverterinfo
        {
            get
            {
                return this;
            }
            set
            {
                foreach (var property in typeof(IInverterInfo).GetProperties())
                {
                    GetType().GetProperty(property.Name).SetValue(this, property.GetValue(value, null), null);
                }
            }
        }

        /// <summary>
        /// Hidden top-level groups are skipped when excludeHidden is true, and invalid groups are
        /// always skipped. Each group is added before its contents. The contents come from the
        /// no-argument overload, which passes false, so hidden nodes inside a visible group are
        /// still returned.
        /// </summary>
        public override List<T> GetParameters<T>(bool excludeHidden)
        {
            List<T> _params = new List<T>();
            foreach (ParameterGroup child in Groups)
            {
                if (child.Hidden && excludeHidden)
                    continue;
                if (child.Valid)
                {
                    if (child is T)
                        _params.Add((T)(object)child);
                    _params.AddRange(child.GetParameters<T>());
                }
            }
            return _params;
        }

        /// <summary>
        /// Ignores Hidden and Valid. Top-level groups that match T are added here, but nested
        /// groups are not returned, because ParameterGroup.GetAllParameters adds only parameters.
        /// </summary>
        public override List<T> GetAllParameters<T>()
        {
            List<T> _params = new List<T>();
            foreach (ParameterGroup child in Groups)
            {
                if (child is T)
                    _params.Add((T)(object)child);
                _params.AddRange(child.GetAllParameters<T>());
            }
            return _params;
        }
        
        public List<ParameterNode> FindParameterNodes(Action<bool, ParameterNode> action)
        {
            List<ParameterNode> parentList = new List<ParameterNode>();
            foreach (ParameterNode node in GetAllParameters<ParameterNode>())
            {
            }
            return parentList;
        }
        [XmlIgnore]
        public override bool Valid
        {
            get { return true; }
        }

        public override bool Supported(Protocol protocol)
        {
            throw new NotImplementedException();
        }

        public override double GetRealValue(Protocol protocol)
        {
            throw new NotImplementedException();
        }

        public override void SetRealValue(Protocol protocol, double value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scans only the given folder, not its subfolders. The extension comparison is ordinal, so
        /// only a lowercase ".xml" is loaded. Assigning InverterID to itself pushes the loaded ID
        /// down to the groups, which deserialize with 1.
        /// </summary>
        public static List<TORLERIOSinus> ScanForXMLFiles(string path)
        {
            List<TORLERIOSinus> vers = new List<TORLERIOSinus>();
            foreach (string filename in Directory.GetFiles(path))
            {
                FileInfo info = new FileInfo(filename);
                if (info.Extension.Equals(".xml"))
                {
                    TORLERIOSinus ver = ObjectXMLSerializer<TORLERIOSinus>.Load(info.FullName);
                    ver.FileName = info.Name;
                    ver.InverterID = ver.InverterID;
                    vers.Add(ver);
                }
            }

            return vers;
        }
    }
}
