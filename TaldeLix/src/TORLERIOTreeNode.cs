/*
 * A tree node that wraps a program node, links the two both ways, and builds the parameter editing
 * page for a parameter group. BuildGUI walks the child tree nodes and lays out one row per
 * distinct parameter, with a label and an editor chosen by the parameter's kind. It also decodes
 * packed error-log values into read-only boxes. SetModifiedStatus sets a node's icon for its
 * modified state; when a parameter icon changes, UpdateIconStatus recolours every group under the
 * inverter's tree node by whether any of its parameters is in error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenvoRia;
using ZalroRio;
using WelreLor;

namespace TaldeLix
{
    public class TORLERIOTreeNode : TreeNode, INFOTreeNode
    {
        private INode node = null;
        /// <summary>
        /// Setting Node also points the node's TreeNode back at this tree node, so the value must
        /// be non-null.
        /// </summary>
        public INode Node
        {
            get
            {
                return node;
            }
            set
            {
                node = value;
                node.TreeNode = this;
            }
        }

        public List<TORLERIOTreeNode> HiddenNodes = new List<TORLERIOTreeNode>();

        /// <summary>
        /// Shared fonts: bold marks a modified inverter node, and normal restores it.
        /// </summary>
        private static System.Drawing.Font boldFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        private static System.Drawing.Font normalFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);

        public TORLERIOTreeNode(INode node)
            : base(node.Name)
        {
            this.ImageIndex = node.ImageIndex;
            this.SelectedImageIndex = node.SelectedImageIndex;
            this.Node = node;

            this.ToolTipText = node.Description;
        }

        public TORLERIOSinus Inverter
        {
            // Null when there is no inverter info or when it is not a TORLERIOSinus.
            get { return Node.Inverterinfo != null ? Node.Inverterinfo as TORLERIOSinus : null; }
        }

        public List<ParameterNode> GetParameters()
        {
            // Passes true as the exclude-hidden flag; GetAllParameters uses the overload that
            // takes no flag.
            return Node.GetParameters<ParameterNode>(true);
        }

        public List<ParameterNode> GetParameters(bool excludeHidden)
        {
            return Node.GetParameters<ParameterNode>(excludeHidden);
        }

        public List<ParameterNode> GetAllParameters()
        {
            return Node.GetParameters<ParameterNode>();
        }

        public List<ParameterGroup> GetAllParameterGroups()
        {
            return Node.GetParameters<ParameterGroup>();
        }

        public ParameterNode GetParameter(ParameterFunction function)
        {
            // Requires Node to be a BaseNode.
            return (this.Node as BaseNode).GetParameter(function);
        }

        public bool Modified 
        { 
            get
            {
                return this.Node.Modified;
            } 
            set
            {
                Node.Modified = value;
            } 
        }

        public INode FirstChild
        {
            get
            {
                return FirstNode == null ? null : (FirstNode as TORLERIOTreeNode).Node;
            }
        }

        public INode NextNode
        {
            get
            {
                // Wraps around: past the last sibling it returns the parent's first child, so with
                // siblings A, B and C the node after C is A; a parent node is required.
                return base.NextNode != null ? (base.NextNode as TORLERIOTreeNode).Node : ((Parent.FirstNode) as TORLERIOTreeNode).Node;
            }
        }

        public INode PreviousNode
        {
            get
            {
                // Wraps around the same way going backwards: before the first sibling it returns
                // the parent's last child.
                return PrevNode != null ? (PrevNode as TORLERIOTreeNode).Node : ((Parent.LastNode) as TORLERIOTreeNode).Node;
            }
        }

        public void BuildGUI(TabPage target, IUpdate owner)
        {
            // Only parameter groups get a page.
            if (!(Node is ZenvoRia.ParameterGroup)) return;

            // Rows start at y 66 and advance 24 pixels; the columns are label at x 20, format at x
            // 130, editor at x 170, unit at x 295 and status image at x 325.
            int y = 66; // yPos.

            // State for the E02 error-log entries: once an E02 entry with HighValue 0 is shown,
            // every later E02 entry and every later E-logg ... -info entry is skipped, so
            // HighValues 5, 3, 0 and 7 show only the first three.
            bool foundDriveUnit = false, readErrors = false;
            ZenvoRia.ParameterNode statusNode = Inverter.GetParameter(ZalroRio.ParameterFunction.Status);

            HashSet<ParameterNode> exists = new HashSet<ParameterNode>();

            foreach (TORLERIOTreeNode node in Nodes)
            {
                // Hidden parameters are fetched too and filtered below, and the set drops a
                // parameter met under more than one child.
                List<ZenvoRia.ParameterNode> parameters = node.GetParameters(false);
                foreach (ZenvoRia.ParameterNode p in parameters)
                {
                    if (exists.Contains(p) || (p.Hidden && !Globals.ShowHiddenParameters))
                        continue;
                    else
                        exists.Add(p);

                    Label pLabel = new Label();

                    Label formatLabel = new Label() { Text = "("+p.Format+")", Size = new System.Drawing.Size(40, 15) };
                    if (p.Name.StartsWith("E-logg")
                                && p.Name.EndsWith("-info"))
                        if (readErrors)
                            continue;

                    PictureBox cube;

                    // E02 entries are labelled with the status text for their HighValue instead of
                    // with their name.
                    if (!string.IsNullOrEmpty(p.ID) && p.ID.Substring(0, 3) == "E02")
                    {
                        if (readErrors)
                        {
                            foundDriveUnit = true;
                            continue;
                        }

                        if (p.HighValue == 0 | foundDriveUnit)
                            readErrors = true;

                        string er = "";

                        // The status parameter's option for HighValue supplies the text; with no
                        // matching option the text stays empty.
                        if (statusNode.FindOption(p.HighValue) != null) er = statusNode.FindOption(p.HighValue).ToString();

                        // A parameter from a group other than this node's text is prefixed with
                        // its group name, giving "Group / Name".
                        if (Text != p.Parent.Name)
                            pLabel.Text = p.Parent.Name+" / "+er;
                        else
                            pLabel.Text = er;

                        if (p.HighValue == 0)
                            foundDriveUnit = true;
                    }
                    else
                    {
                        if (Text != p.Parent.Name)
                            pLabel.Text = p.Parent.Name + " / " + p.Name;
                        else
                            pLabel.Text = p.Name;
                    }

                    pLabel.Size = new System.Drawing.Size(150, 15);
                    pLabel.Location = new System.Drawing.Point(20, y - 2);
                    formatLabel.Location = new System.Drawing.Point(130, y - 2);

                    // The format label appears only for formats other than DECIMAL and ASCII.
                    if (p.Format != NumberFormat.DECIMAL && p.Format != NumberFormat.ASCII)
                    target.Controls.Add(formatLabel);
                    target.Controls.Add(pLabel);

                    cube = new PictureBox();
                    cube.Size = new System.Drawing.Size(16, 16);
                    cube.Location = new System.Drawing.Point(325, y - 2);

                    // Editors are chosen in order: options give a combo, ASCII a text box, an
                    // E-logg ... -info name the decoded alarm boxes, and anything else a numeric
                    // text box with a unit label.
                    if (p.ParameterOptions.Count > 0)
                    {
                        // Unresolved selections should be populated with unresolved field.
                        ParameterCombo combo = new ParameterCombo(p, cube);

                        combo.Location = new System.Drawing.Point(170, y - 5);

                        if (p.Name == "Unit")
                            combo.SelectedIndexChanged += owner.UpdateTreeView;

                        target.Controls.Add(combo);
                        target.Controls.Add(cube);
                    }
                    else if (p.Format == NumberFormat.ASCII)
                    {
                        ParameterAsciiBox text = new ParameterAsciiBox(p, cube);
                        // Editable only while hidden parameters are shown.
                        text.ReadOnly = !Globals.ShowHiddenParameters;
                        text.Location = new System.Drawing.Point(170, y - 5);
                        text.Size = new System.Drawing.Size(120, 20);
                        target.Controls.Add(text);
                        target.Controls.Add(cube);
                    }
                    else if (p.Name.StartsWith("E-logg")
                                && p.Name.EndsWith("-info"))
                    {
                        // Show e-log alarm information
                        y = y - 24;
                        // The row moves up onto the previous row, and this entry's label, already
                        // added, is removed; the closing y += 24 undoes the shift, so the info
                        // takes no row of its own.
                        target.Controls.Remove(pLabel);
                        // An offset of 180 places the four boxes at x 350, 430, 510 and 590, each
                        // with its unit label 60 pixels to its right.
                        int c = 180;
                        TextBox fa = new TextBox()
                        {
                            ReadOnly = true,
                            Size = new System.Drawing.Size(60, 20),
                            Location = new System.Drawing.Point(170 + c, y - 5)
                        };

                        TextBox i = new TextBox() 
                        { 
                            ReadOnly = true, 
                            Size = new System.Drawing.Size(60, 20), 
                            Location = new System.Drawing.Point(250 + c, y - 5)
                        };

                        TextBox idc = new TextBox() 
                        { 
                            ReadOnly = true, 
                            Size= new System.Drawing.Size(60, 20), 
                            Location = new System.Drawing.Point(330 + c, y - 5) 
                        };

                        TextBox udc = new TextBox() 
                        { 
                            ReadOnly = true,
                            Size = new System.Drawing.Size(60, 20), 
                            Location = new System.Drawing.Point(410 + c, y - 5) 
                        };

                        Label fl = new Label()
                        {
                            Text = "Hz",
                            Location = new System.Drawing.Point(230 + c, y),
                            Size = new System.Drawing.Size(16, 12)
                        };

                        Label il = new Label()
                        {
                            Text = "A",
                            Location = new System.Drawing.Point(310 + c, y),
                            Size = new System.Drawing.Size(16, 12)
                        };

                        Label idcl = new Label()
                        {
                            Text = "W",
                            Location = new System.Drawing.Point(390 + c, y),
                            Size = new System.Drawing.Size(16, 12)
                        };

                        Label udcl = new Label()
                        {
                            Text = "V",
                            Location = new System.Drawing.Point(470 + c, y),
                            Size = new System.Drawing.Size(16, 12)
                        };

                        ZenvoRia.ParameterNode fRef = Inverter.GetParameter(ZalroRio.ParameterFunction.Fref);
                        ZenvoRia.ParameterNode iPar = Inverter.GetParameter(ZalroRio.ParameterFunction.Iref);
                        ZenvoRia.ParameterNode uRef = Inverter.GetParameter(ZalroRio.ParameterFunction.Uref);

                        // The value is split into four bytes, high to low: frequency, current,
                        // power as a signed byte, and voltage. Shift binds tighter than &, so each
                        // part is (v >> n) & 0xFF; for example 0x4080FF20 gives 64, 128, -1 and
                        // 32.
                        int fout = ((int)p.RealValue) >> 24 & 0xFF;
                        int iout = (int)(p.RealValue) >> 16 & 0xFF;
                        int idcout = (int)(p.RealValue) >> 8 & 0xFF;
                        if (idcout > 127)
                        {
                            idcout = idcout - 256;
                        }

                        int udcout = ((int)p.RealValue) & 0xFF;

                        // With fout 64 and a frequency reference of 50, fresult is 64 * 50 * 10 /
                        // 640 = 50.0.
                        double fresult = fout * fRef.RealValue * 10.0 / 640.0;           // Calculate frequency. Unit: Hz
                        double iresult = iout * iPar.RealValue * 10.0 / 2560.0;           // Calculate current. Unit: A
                        double ireduc = uRef.RealValue 
                                                * 10.0 * iPar.RealValue
                                                * 10.0 / 100.0;     // Calculate reduced current.
                        double idcresult = idcout * ireduc / 512.0;                         // Calculate idc. Unit: W
                        double udcresult = udcout * (uRef.RealValue * 10.0 * 2) / 2560.0;      // Calculate udc. Unit: V


                        // Output calculations

                        fa.Text = fresult.ToString("0.0");
                        i.Text = iresult.ToString("0.0");
                        idc.Text = idcresult.ToString("0.0");
                        udc.Text = udcresult.ToString("0.0");
                        // Without the extra-info flag, the entry adds no controls.
                        if (Globals.ShowExtraErrorInfo)
                        {
                        target.Controls.AddRange(new System.Windows.Forms.Control[] {fa, i, idc, udc});
                        target.Controls.AddRange(new System.Windows.Forms.Control[]
                        {
                            fl, il, idcl, udcl 
                        });
                        }
                            
                    }
                    else
                    {
                        ParameterTextBox text = new ParameterTextBox(p, cube);
                        text.Location = new System.Drawing.Point(170, y - 5);
                        text.Size = new System.Drawing.Size(120, 20);
                        target.Controls.Add(text);
                        target.Controls.Add(cube);

                        Label unit = new Label();
                        ParameterNode unitNode = null;

                        // A unit starting with '?' is replaced by the Info text of the inverter's
                        // Unit option at the index given by its Value; without that parameter, the
                        // raw unit is shown.
                        if (p.Unit.StartsWith("?"))
                        {
                            unitNode = Inverter.GetParameter(ZalroRio.ParameterFunction.Unit);
                        }

                        if (unitNode == null)
                            unit.Text = p.Unit;
                        else
                            unit.Text = unitNode.ParameterOptions[unitNode.Value].Info;


                        unit.Size = new System.Drawing.Size(40, 15);
                        unit.Location = new System.Drawing.Point(295, y);
                        target.Controls.Add(unit);
                    }

                    // Reached only for shown entries; skipped ones continue before this line and
                    // leave the row free.
                    y += 24;
                }
            }
        }

        /// <summary>
        /// Starts from the inverter's tree node, so every group under that inverter is refreshed,
        /// not just this node's subtree.
        /// </summary>
        public void UpdateIconStatus()
        {
            if (Inverter == null || Inverter.TreeNode == null)
                return;

            TORLERIOTreeNode inverter = Inverter.TreeNode as TORLERIOTreeNode;
            UpdateGroupNode(inverter);
        }

        private void UpdateGroupNode(TORLERIOTreeNode root)
        {
            // Only group nodes are recursed into; other children and their subtrees are left as
            // they are.
            foreach (object o in root.Nodes)
            {
                TORLERIOTreeNode n = o as TORLERIOTreeNode;
                if (n != null)
                {
                    if (n.Node is ParameterGroup)
                    {
                        ParameterGroup group = n.Node as ParameterGroup;
                        bool foundError = false;
                        // Only visible parameters count: icons 11 and 12 when any is in error,
                        // otherwise 0 and 1.
                        foreach (ParameterNode p in group.GetParameters<ParameterNode>(true))
                        {
                            if (p.Error)
                            {
                                foundError = true;
                                break;
                            }
                        }
                        n.SelectedImageIndex = foundError ? 12 : 1;
                        n.ImageIndex = foundError ? 11 : 0;
                        UpdateGroupNode(n);
                    }
                }
            }
        }

        /// <summary>
        /// Parameter nodes get icons 5, 4 or 6 for MODIFIED, NORMAL or WRITTEN; inverter nodes get
        /// icon 10 with bold text, or icon 2 with normal text. Only a changed parameter icon
        /// returns true and triggers the group refresh, and WRITTEN leaves inverter nodes as they
        /// are.
        /// </summary>
        public bool SetModifiedStatus(ModifiedStatus status)
        {
            bool changed = false;

            switch (status)
            {
                case ModifiedStatus.MODIFIED:
                    if (Node is ParameterNode)
                    {
                        changed = ImageIndex != 5;
                        SelectedImageIndex = 5;
                        ImageIndex = 5;
                    }
                    else 
                    if (Node is TORLERIOSinus)
                    {
                        SelectedImageIndex = 10;
                        ImageIndex = 10;
                        this.NodeFont = boldFont;
                        // Text is reassigned after the font change so the label is laid out again.
                        Text += "";
                    }
                    break;
                case ModifiedStatus.NORMAL:
                    if (Node is TORLERIOSinus)
                    {
                        ImageIndex = 2;
                        SelectedImageIndex = 2;
                        this.NodeFont = normalFont;
                        Text += "";
                    }
                    else if (Node is ParameterNode)
                    {
                        changed = ImageIndex != 4;
                        ImageIndex = 4;
                        SelectedImageIndex = 4;
                    }
                    break;
                case ModifiedStatus.WRITTEN:
                    if (Node is ParameterNode)
                    {
                        changed = ImageIndex != 6;
                        ImageIndex = 6;
                        SelectedImageIndex = 6;
                    }
                    break;
            }

            if (changed)
                UpdateIconStatus();

            return changed;
        }
    }
}
