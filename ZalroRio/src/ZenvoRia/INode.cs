/*
 * A node in the parameter tree: links to parent, root and siblings, display state, the owning
 * inverter's info, and generic lookups of related nodes by type, name or function.
 */
using System.Collections.Generic;
using ZalroRio;
using DorteVik;

namespace ZenvoRia
{
    public interface INode
    {
        INode Parent { set; get; }
        INode RootNode { get; }
        INode NextNode { get; }
        INode PreviousNode { get; }
        /// <summary>
        /// Read-only here, while IParameterNode declares a setter as well; a class implementing
        /// both must also supply that setter.
        /// </summary>
        IInverterInfo Inverterinfo { get; }
        bool Valid { get; }
        string Name { set; get; }
        string Description { set; get; }
        int SelectedImageIndex { get; }
        int ImageIndex { get; }
        bool Modified { set; get; }
        bool Error { set; get; }
        string Function { set; get; }
        INFOTreeNode TreeNode { set; get; }

        List<T> GetParameters<T>() where T : INode;
        List<T> GetParameters<T>(bool excludeHidden) where T : INode;
        T GetNodeSourceByFunctionName<T>(string name, bool excludeRefs) where T : INode;
        T GetNodeByName<T>(string name) where T : INode;
        List<T> GetAllParameters<T>() where T : INode;
        bool Supported(Protocol protocol);
        double GetRealValue(Protocol protocol);
        void SetRealValue(Protocol protocol, double value);
    }
}
