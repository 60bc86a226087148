/*
 * Represents a group in the parameter tree that holds subgroups and parameters and serializes them
 * recursively into nested ParameterGroups and Parameters elements. An InverterID assignment flows
 * down through the whole subtree. RootNode follows Parent links. GetParameters filters by Hidden
 * and Valid. GetAllParameters returns every matching parameter in the subtree but never the groups
 * themselves.
 */
using ZalroRio;
using DorteVik;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace ZenvoRia
{
    [Serializable]
    public class ParameterGroup : BaseNode
    {
        /// <summary>
        /// Omitted from the XML when false.
        /// </summary>
        [XmlAttribute, System.ComponentModel.DefaultValue(false)]
        public bool Hidden = false;
        [XmlArray("ParameterGroups"), XmlArrayItem("ParameterGroup", typeof(ParameterGroup))]
        public List<ParameterGroup> Groups = new List<ParameterGroup>();
        [XmlArray("Parameters"),XmlArrayItem("Parameter",typeof(ParameterNode))]
        public List<ParameterNode> Childs = new List<ParameterNode>();

        /// <summary>
        /// Not serialized. An assignment is pushed recursively to all subgroups and to every
        /// parameter in Childs.
        /// </summary>
        [XmlIgnore]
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
                    group.InverterID = value;
                }
                foreach (ParameterNode child in Childs)
                {
                    child.InverterID = value;
                }
            }
        }
        [XmlIgnore]
        private int inverterid = 1;

        /// <summary>
        /// Needed by XmlSerializer. The name starts as an empty string.
        /// </summary>
        public ParameterGroup()
            : base("")
        {
           
        }
        /// <summary>
        /// Replaces the field-initialized list with a new empty one.
        /// </summary>
        public ParameterGroup(string Name)
            : base(Name)
        {
            Childs = new List<ParameterNode>();
        }

        /// <summary>
        /// The group's name serves as its display text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Uses image 0 normally and image 1 when selected.
        /// </summary>
        [XmlIgnore]
        public override int ImageIndex
        {
            get { return 0; }
        }

        [XmlIgnore]
        public override int SelectedImageIndex { get { return 1; } }

        [XmlIgnore]
        public override INode Parent
        {
            get;
            set;
        }

        /// <summary>
        /// Recurses up through Parent. Parent is not serialized, so a group with no Parent assigned
        /// reports itself as the root.
        /// </summary>
        [XmlIgnore]
        public override INode RootNode
        {
            get
            {
                return Parent == null ? this : Parent.RootNode;
            }
        }

        /// <summary>
        /// Subgroups come first, each before its own contents, then this group's parameters. Nested
        /// contents get the same excludeHidden, so with excludeHidden true a hidden parameter is
        /// skipped both directly in this group and inside a visible subgroup.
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
                    _params.AddRange(child.GetParameters<T>(excludeHidden));
                }
            }
            foreach (ParameterNode child in Childs)
            {
                if ((child is T && child.Valid) && (!excludeHidden || !child.Hidden))
                    _params.Add((T)(object)child);
            }
            return _params;
        }

        /// <summary>
        /// No Hidden or Valid filter is applied. Subgroup parameters come before this group's own
        /// parameters.
        /// </summary>
        public override List<T> GetAllParameters<T>()
        {
            List<T> _params = new List<T>();
            foreach (ParameterGroup child in Groups)
            {
                _params.AddRange(child.GetAllParameters<T>());
            }
            foreach (ParameterNode child in Childs)
            {
                if (child is T)
                    _params.Add((T)(object)child);
            }
            return _params;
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
    }
}
