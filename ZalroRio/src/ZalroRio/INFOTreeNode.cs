/*
 * A tree entry wrapping an INode: it tracks modified state and icon, and exposes neighbouring
 * nodes and the first child.
 */
using ZenvoRia;

namespace ZalroRio
{
    public interface INFOTreeNode
    {
        bool Modified { get; set; }
        INode Node { get; set; }

	    INode NextNode { get; }
        INode PreviousNode { get; }
		INode FirstChild { get; }

        bool SetModifiedStatus(ModifiedStatus status);
        void UpdateIconStatus();
    }
}
