/*
 * Builds the tree nodes of an inverter: the inverter node, a node for each group and subgroup and
 * one for each parameter, all with the given context menu. A parameter file does not store Parent,
 * so the links are set here for every group and parameter, also those that get no node; Valid
 * (firmware and protocol) needs them. Nodes that are not Valid get no tree node, nor do hidden ones
 * unless Globals.ShowHiddenParameters. Parameter icons follow the node state (modified, error) and
 * group icons the errors below them.
 */
using System.Windows.Forms;
using WelreLor;
using ZenvoRia;

namespace TaldeLix
{
    public static class TreeBuilder
    {
        public static TORLERIOTreeNode FromSource(ContextMenuStrip menu, TORLERIOSinus source)
        {
            foreach (ParameterGroup group in source.Groups)
            {
                group.Parent = source;
                SetParents(group);
            }

            TORLERIOTreeNode root = new TORLERIOTreeNode(source);
            root.ContextMenuStrip = menu;
            foreach (ParameterGroup group in source.Groups)
                FromSource(menu, root.Nodes, group);

            root.UpdateIconStatus();
            return root;
        }

        public static TORLERIOTreeNode FromSource(ContextMenuStrip menu, TreeNodeCollection target, ParameterNode source)
        {
            if (!source.Valid || (source.Hidden && !Globals.ShowHiddenParameters))
                return null;

            TORLERIOTreeNode node = new TORLERIOTreeNode(source);
            node.ContextMenuStrip = menu;
            target.Add(node);
            source.UpdateTreeNodeStatus();
            return node;
        }

        private static void FromSource(ContextMenuStrip menu, TreeNodeCollection target, ParameterGroup source)
        {
            if (!source.Valid || (source.Hidden && !Globals.ShowHiddenParameters))
                return;

            TORLERIOTreeNode node = new TORLERIOTreeNode(source);
            node.ContextMenuStrip = menu;
            target.Add(node);

            foreach (ParameterGroup group in source.Groups)
                FromSource(menu, node.Nodes, group);
            foreach (ParameterNode child in source.Childs)
                FromSource(menu, node.Nodes, child);
        }

        /// <summary>
        /// Links everything below the group and drops the tree nodes of an earlier build, so
        /// nodes that get no tree node now point at none.
        /// </summary>
        private static void SetParents(ParameterGroup source)
        {
            source.TreeNode = null;
            foreach (ParameterGroup group in source.Groups)
            {
                group.Parent = source;
                SetParents(group);
            }
            foreach (ParameterNode child in source.Childs)
            {
                child.Parent = source;
                child.TreeNode = null;
            }
        }
    }
}
