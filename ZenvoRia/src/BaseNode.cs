/*
 * Shared base for nodes of a parameter tree that serialize to XML. Tree navigation goes through
 * the attached INFOTreeNode. Inverterinfo climbs the Parent chain to the root. Modified combines
 * the flags of all non-hidden descendants. The lookup helpers search the lists that subclasses
 * return from GetParameters or GetAllParameters. Subclasses decide which children are visited and
 * in what order, and these helpers return the first match in that order.
 */
using WelreLor;
using ZalroRio;
using DorteVik;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenvoRia
{
    public abstract class BaseNode : INode
    {
        public BaseNode(string name)
        {
            Name = name;
        }

        [XmlIgnore]
        public abstract bool Valid { get; }
        [XmlIgnore]
        public abstract INode Parent { get; set; }
        [XmlIgnore]
        public INode NextNode
        {
            // A node with no attached TreeNode returns itself, so stepping from a detached node
            // does not move.
            get
            {
                return TreeNode == null ? this : TreeNode.NextNode;
            }
        }
        [XmlIgnore]
        public INode PreviousNode
        {
            get
            {
                return TreeNode == null ? this : TreeNode.PreviousNode;
            }
        }
        [XmlIgnore]
        public abstract INode RootNode { get; }
        [System.ComponentModel.DefaultValue("")]
        public virtual string Description { get; set; }
        [XmlIgnore]
        public virtual IInverterInfo Inverterinfo
        {
            get
            {
                // Follows Parent links up to the top node. If that root implements IInverterInfo,
                // as TORLERIOSinus does, the root is returned. Otherwise the caller gets a new
                // BasicInverterInfo with default COM settings, and changes made to that object are
                // not kept.
                INode root = this;
                while (root.Parent != null)
                    root = root.Parent;
                return root is IInverterInfo ? root as IInverterInfo : new BasicInverterInfo();
            }

            // Assignments are ignored here. TORLERIOSinus overrides this property to copy settings
            // into itself.
            set
            {
                // read only
            }
        }

        /// <summary>
        /// Passes excludeHidden = false, so hidden nodes are included as far as the subclass
        /// returns them.
        /// </summary>
        public virtual List<T> GetParameters<T>() where T : INode
        {
            return GetParameters<T>(false);
        }

        [XmlIgnore]
        public INFOTreeNode TreeNode { get; set; }
        [XmlIgnore]
        public abstract int SelectedImageIndex { get; }
        [XmlIgnore]
        public abstract int ImageIndex { get; }

        [System.ComponentModel.DefaultValue("")]
        public string Function { get; set; }

        public virtual string Name { get; set; }
        [XmlIgnore]
        public virtual bool Error { get; set; }

        [XmlIgnore]
        public virtual bool Modified
        {
            get
            {
                // Uses GetParameters(true), so nodes that the subclass skips as hidden neither
                // mark this node modified nor get cleared by the setter.
                foreach (var node in GetParameters<INode>(true))
                    if (node.Modified)
                        return true;
                return false;
            }
            set
            {
                foreach (var node in GetParameters<INode>(true))
                    node.Modified = value;
            }
        }

        public abstract List<T> GetParameters<T>(bool excludeHidden) where T : INode;
        public abstract List<T> GetAllParameters<T>() where T : INode;

        public virtual T GetNodeByName<T>(string name) where T : INode
        {
            // Checks the node itself first, then its descendants in list order. The first node
            // whose Name matches wins. If nothing matches, the result is default(T), which is null
            // for reference types.
            if (this is T && Name == name)
                return (T)((object)this);
            foreach (T child in GetParameters<T>())
            {
                if (child.Name == name)
                    return child;
            }
            return default(T);
        }
        public virtual T GetNodeSourceByFunctionName<T>(string name, bool excludeRefs) where T : INode
        {
            // Searches GetAllParameters, which ignores Hidden and Valid. When excludeRefs is true,
            // ParameterRef nodes are skipped, so only a node that holds the value itself can
            // match.
            foreach (T param in GetAllParameters<T>())
            {
                if (param is ParameterRef && excludeRefs) continue;
                if (param.Function == name)
                    return param;
            }
            return default(T);
        }
        /// <summary>
        /// Makes two passes. The first matches on Function across the whole list. Only if that
        /// finds nothing does the second accept a DisplayName or serial-ID match. So a Function
        /// match late in the list beats a name match near the front.
        /// </summary>
        public ParameterNode GetParameter(ParameterFunction function)
        {
            foreach (ParameterNode child in GetParameters<ParameterNode>(false))
            {
                if (child.Function == function.FunctionName)
                    return child;
            }
            foreach (ParameterNode child in GetParameters<ParameterNode>(false))
            {
                if (child.Name == function.DisplayName || child.ID == function.TORLERIOSerialID)
                    return child;
            }
            return null;
        }
        public T GetParameter<T>(ParameterFunction function) where T : INode
        {
            foreach (T child in GetParameters<T>())
            {
                if (child.Function == function.FunctionName)
                    return child;
            }
            foreach (T child in GetParameters<T>())
            {
                // The ID is compared only for nodes that implement IParameterNode. Other node
                // types can match only by Name.
                if (child.Name == function.DisplayName || ((child is IParameterNode) && (child as IParameterNode).ID == function.TORLERIOSerialID))
                    return child;
            }
            return default(T);
        }

        public abstract bool Supported(Protocol protocol);

        public abstract double GetRealValue(Protocol protocol);
        public abstract void SetRealValue(Protocol protocol, double value);
    }
}
