/*
 * Prints the selected inverter's parameter report across as many pages as needed, loads inverter
 * files dropped onto the form, and writes the current time into a clock parameter. OnPrintPage is
 * called once per page and keeps its place between calls in printGroups, printParameters and
 * printLastGroup. A print job must start with the first two at zero and printLastGroup at a value
 * no group index takes. Otherwise the header is skipped, or the first group's title and column
 * headings are never drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ZalroRio;
using System.IO;
using ZenvoRia;
using TaldeLix;
using System.Drawing.Printing;
using System.Drawing;

namespace DorriLio
{
    public partial class DorriLio : Form, IUpdate
    {
        private void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            if (treeView.SelectedNode == null) return;
            if (!(treeView.SelectedNode is TORLERIOTreeNode)) return;
            // The report is built from lastSelectedInverter; the tree's current selection only
            // decides whether printing goes ahead.
            TORLERIOTreeNode tn = lastSelectedInverter;

            TORLERIOSinus sInverter = tn.Inverter;
            ParameterNode status = sInverter.GetParameter(ParameterFunction.Status);

            // libgdiplus's printer page (not the preview's) places and sizes text in points through
            // the world transform alone, ignoring the page unit that lines follow. Points scaled to
            // hundredths of an inch (set, as every page shares the graphics) put both in one unit; the
            // fonts grow to make up for the scale.
            float scale = 1;
            if (Environment.OSVersion.Platform == PlatformID.Unix && sender is PrintDocument document && !document.PrintController.IsPreview)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
                scale = 1 / 0.72f;
            }
            Font fontParameterNormal = new Font("Verdana", 8 * scale);
            Font fontInverterTitle = new Font("Verdana", 16.0f * scale);
            Font fontGroup = new Font("Verdana", 10.0f * scale);
            Font fontHeader = new Font("Verdana", 8.0f * scale, FontStyle.Bold);

            int x = e.MarginBounds.Left;
            int y = e.MarginBounds.Top;
  

            // printParameters is zero only on the first page, because page breaks happen after it
            // has been incremented. So the logo, name, type and firmware header appears once per
            // report. A parameter missing from the inverter prints as on the inverter page.
            if (printParameters == 0)
            {
                e.Graphics.DrawImage(Properties.Resources.background, e.MarginBounds.Right - 428, e.MarginBounds.Top - 30, 428.25f, 104.25f);

                e.Graphics.DrawString(sInverter.Name, fontInverterTitle, Brushes.Black, new PointF(x, y));
                y += 30;

                e.Graphics.DrawString("Type:", fontGroup, Brushes.Black, new PointF(x, y));
                e.Graphics.DrawString(sInverter.GetParameter(ParameterFunction.HWConfig) == null ? "unknown" : sInverter.GetParameter(ParameterFunction.HWConfig).ToString(), fontGroup, Brushes.Black, new PointF(x + 90, y));
                y += 20;

                e.Graphics.DrawString("Cop FW:", fontGroup, Brushes.Black, new PointF(x, y));
                e.Graphics.DrawString(sInverter.GetParameter(ParameterFunction.FWCop) == null ? "0" : sInverter.GetParameter(ParameterFunction.FWCop).Value.ToString(), fontGroup, Brushes.Black, new PointF(x + 90, y));
                y += 20;

                e.Graphics.DrawString("DSP FW:", fontGroup, Brushes.Black, new PointF(x, y));
                e.Graphics.DrawString(sInverter.GetParameter(ParameterFunction.FWDsp) == null ? "0" : sInverter.GetParameter(ParameterFunction.FWDsp).Value.ToString(), fontGroup, Brushes.Black, new PointF(x + 90, y));
                y += 30;
            }

            // Groups are walked by child index. Children that are not ParameterGroup are skipped
            // without drawing anything.
            while (printGroups < tn.Nodes.Count)
            {
                TORLERIOTreeNode tnGroup = (TORLERIOTreeNode)tn.Nodes[printGroups];

                if (!(tnGroup.Node is ParameterGroup)) { printGroups++; continue; }

                // When a group continues onto a new page, printLastGroup already equals
                // printGroups. Its title and headings are not repeated, and printParameters keeps
                // the index where the previous page stopped.
                if (printLastGroup != printGroups)
                {
                    e.Graphics.DrawString(tnGroup.Node.Name, fontGroup, Brushes.Black, new PointF(x + 5, y));
                    y += 30;

                    printLastGroup = printGroups;
                    printParameters = 0;

                    e.Graphics.DrawString("Name", fontHeader, Brushes.Black, new PointF(x + 20, y));
                    e.Graphics.DrawString("Description", fontHeader, Brushes.Black, new PointF(x + 140, y));
                    e.Graphics.DrawString("Setting", fontHeader, Brushes.Black, new PointF(x + 485, y));
                    using (Pen penHeader = new Pen(Brushes.Black, 2))
                    {
                        e.Graphics.DrawRectangle(penHeader, new Rectangle(x, y-3, 120, 20));
                        e.Graphics.DrawRectangle(penHeader, new Rectangle(x+120, y - 3, 350, 20));
                        e.Graphics.DrawRectangle(penHeader, new Rectangle(x+470, y - 3, e.MarginBounds.Right - x - 460, 20));
                    }
                
                    y += 20;
                }

                List<ParameterNode> sParameters = tnGroup.Node.GetParameters<ParameterNode>();

                // skipE02 is local, so it resets at every new page and every new group.
                bool skipE02 = false;
                while (printParameters < sParameters.Count)
                {
                    ParameterNode parameter = sParameters[printParameters];

                    if (!string.IsNullOrEmpty(parameter.ID))
                    {
                        // Entries whose ID starts with E02 hold error-log codes. The first entry
                        // with a HighValue of zero hides that entry and every later E02 entry in
                        // the group.
                        if (parameter.ID.Substring(0, 3) == "E02")
                        {
                            if (parameter.HighValue == 0 || skipE02)
                            {
                                skipE02 = true;
                                printParameters++; continue;
                            }
                        }
                    }
                    // Once skipping has begun, the matching E-logg...-info rows are hidden as
                    // well.
                    if (parameter.Name.StartsWith("E-logg") && parameter.Name.EndsWith("-info"))
                    {
                        if (skipE02)
                        {
                            printParameters++; continue;
                        }
                    }
                    int lines = (int)CountLinesInString(parameter.Description.Trim());
                    // The row height is trimmed by a quarter, rounded down, with each line taking
                    // 20 units. For example, 4 counted lines become 4 - 1 = 3, 8 become 6, and 1
                    // stays 1.
                    lines -= (int)((lines * (5.0 / 20.0)));

                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(x, y - 3, 120, 20 * lines));
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(x + 120, y - 3, 350, 20 * lines));
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(x + 470, y - 3, e.MarginBounds.Right - x - 460, 20 * lines));

                    e.Graphics.DrawString(parameter.Name, fontParameterNormal, Brushes.Black, new PointF(x + 15, y));

                    // For error-log entries, the description column shows the Status parameter's
                    // option matching HighValue. It stays blank when no option matches or the
                    // inverter has no Status parameter.
                    if (!string.IsNullOrEmpty(parameter.ID) && parameter.ID.Substring(0, 3) == "E02")
                    {
                        string errorMeaning = "";
                        if (status != null && status.FindOption(parameter.HighValue) != null)
                            errorMeaning = status.FindOption(parameter.HighValue).ToString();
                        if (parameter.HighValue == 0) skipE02 = true;
                        e.Graphics.DrawString(errorMeaning, fontParameterNormal, Brushes.Black, new Point(x + 135, y));
                    }
                    else
                    {
                        e.Graphics.DrawString(parameter.Description, fontParameterNormal, Brushes.Black, new Point(x + 135, y));
                    }

                    string ParameterValue = "";
                    // Parameters with options print their ToString text. Others print RealValue
                    // followed by the unit.
                    if(parameter.ParameterOptions.Count > 0) ParameterValue = parameter.ToString();
                    else
                    {
                        ParameterNode unitValue = null;
                        // A unit beginning with "?" is resolved through the linked Unit parameter,
                        // using the Info of its currently selected option. If no such parameter is
                        // found, the raw unit text is printed.
                        if (parameter.Unit.StartsWith("?"))
                        {
                            unitValue = parameter.GetParameter(ParameterFunction.Unit);
                        }

                        if(unitValue == null)
                            ParameterValue = parameter.RealValue + " " + parameter.Unit;
                        else
                            ParameterValue = parameter.RealValue + " " + unitValue.ParameterOptions[unitValue.Value].Info;

                    }

                    e.Graphics.DrawString(ParameterValue, fontParameterNormal, Brushes.Black, new Point(x + 485, y));
                    y += 20 * lines;

                    printParameters++;

                    // A 60-unit reserve is kept above the bottom margin. When it would be crossed,
                    // the method asks for another page and returns, and the next call resumes at
                    // the following parameter.
                    if (y + 60 < e.MarginBounds.Bottom)
                    {
                        e.HasMorePages = false;
                    }
                    else
                    {
                        e.HasMorePages = true;
                        return;
                    }
                }

                // Each finished group moves on to the next one and adds a 10-unit gap.
                printGroups++;

                y += 10;
            }
        }

        private void Form1_DragEnter(object sender, DragEventArgs e)
        {

            // Only file-system drops are accepted, shown with the copy cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private void Form1_DragDrop(object sender, DragEventArgs e)
        {
            string[] droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            foreach (string file in droppedFiles)
            {
                if (File.Exists(file))
                {
                    LoadDragAndDropFile(file);
                }
                else if (Directory.Exists(file))
                {
                    // Dropped folders are searched recursively for .inv files. Dropped files are
                    // passed on as they are and filtered by extension later.
                    foreach (string f in Directory.GetFiles(file, "*.inv", System.IO.SearchOption.AllDirectories))
                    {
                        LoadDragAndDropFile(f);
                    }
                }

            }
        }

        /// <summary>
        /// Opens one dropped file if it ends in .inv, ignoring case.
        /// </summary>
        private void LoadDragAndDropFile(string file)
        {
            if (!file.ToLower().EndsWith(".inv")) return;
            try
            {
                OpenInverterFile(file);
            }
            catch (Exception ex)
            {
                // Each failure is reported on its own, so one bad file does not stop the rest of
                // the drop from loading.
                MessageBox.Show(this, ex.Message, "File open error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the current UTC time, as whole seconds since the 1970 epoch, into the selected
        /// parameter. One day after the epoch, for example, gives 86400.
        /// </summary>
        private void btnSetCurrentDateTime_Click(object sender, EventArgs e)
        {
            ParameterNode param;
            if ((param = lastSelectedParameter.Node as ParameterNode) != null)
            {
                TimeSpan epochTicks = new TimeSpan(new DateTime(1970, 1, 1).Ticks);
                TimeSpan unixTicks = new TimeSpan(DateTime.UtcNow.Ticks) - epochTicks;
                int unixSeconds = (int)unixTicks.TotalSeconds;

                param.RealValue = unixSeconds;
                // Marking the node modified and re-running the selection handler refreshes the
                // displayed value.
                lastSelectedParameter.Modified = true;
                treeView_AfterSelect(null, null);
            }
        }


        protected override void Dispose(bool disposing)
        {
            // Follows the standard Windows Forms pattern: designer components are released only on
            // explicit disposal, then the base form is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
