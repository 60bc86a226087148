/*
 * A check box tying one parameter node to one plot channel: each toggle writes the same checked
 * state to the node's monitor flag and to the channel's enabled flag.
 */
using System.Windows.Forms;
using ZenvoRia;
using GraphComponents;
using ZalroRio;

namespace TaldeLix
{
    class ParameterCheckBox : CheckBox
    {
        private ParameterNode targetNode;
        private Channel targetChannel;

        public ParameterCheckBox(ParameterNode targetNode, Channel targetChannel)
        {
            this.targetChannel = targetChannel;
            this.targetNode = targetNode;
            this.Text = targetNode.Name;
            this.CheckedChanged += new System.EventHandler(this.ParameterCheckBox_CheckedChanged);
            // Set after the handler is attached, so a true MonitorEnabled raises CheckedChanged
            // and enables the channel as well.
            this.Checked = targetNode.MonitorEnabled;
        }

        private void ParameterCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (targetNode == null)
                return;
            targetNode.MonitorEnabled = this.Checked;
            targetChannel.Enabled = this.Checked;
        }
    }
}
