/*
 * A tree node that shows an inverter's name and keeps the inverter object.
 */
using System.Windows.Forms;
using ZenvoRia;

namespace DorriLio
{
    public class NewInverterTreeNode : TreeNode
    {
        public TORLERIOSinus Inverter = null;

        public NewInverterTreeNode(TORLERIOSinus Inverter)
            : base(Inverter.Name)
        {
            this.Inverter = Inverter;
        }
    }
}
