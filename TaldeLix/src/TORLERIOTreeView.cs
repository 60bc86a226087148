/*
 * A tree view that adds nothing to the base control beyond its own type.
 */
using System.Windows.Forms;
using ZenvoRia;
using System.Xml.Serialization;
using ZalroRio;
using System.Management;

namespace TaldeLix
{
    public class TORLERIOTreeView : TreeView
    {
        public TORLERIOTreeView()
        {
        }
    }
}
