/*
 * States passed to INFOTreeNode.SetModifiedStatus, numbered explicitly 0 to 3.
 */
namespace ZalroRio
{
    public enum ModifiedStatus
    {
        NORMAL = 0,
        MODIFIED = 1,
        ERROR = 2,
        WRITTEN = 3,
    }
}
