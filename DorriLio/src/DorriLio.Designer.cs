namespace DorriLio
{
    public partial class DorriLio : System.Windows.Forms.Form, ZalroRio.IUpdate
    {
        /// <summary>
        /// Inicializa os componentes.
        /// </summary>
        private void UserInitializeComponent()
        {
            #region Instanciate TaldeLix
            this.parameterTextBoxDigSetp = new TaldeLix.ParameterTextBox();
            #endregion

            // 
            // parameterTextBoxDigSetp
            // 
            this.parameterTextBoxDigSetp.Location = new System.Drawing.Point(288, 84);
            this.parameterTextBoxDigSetp.Name = "parameterTextBoxDigSetp";
            this.parameterTextBoxDigSetp.Size = new System.Drawing.Size(55, 20);
            this.parameterTextBoxDigSetp.TabIndex = 15;
            this.parameterTextBoxDigSetp.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.parameterTextBoxDigSetp.Visible = false;
            // 
            // groupBoxSendCommands
            // 
            this.groupBoxSendCommands.Controls.Add(this.parameterTextBoxDigSetp);

            #region Add this to the files

            labelXY = new System.Windows.Forms.Label();
            // 
            // com ports
            // 
            ComPorts = new System.Windows.Forms.TreeNode("COM Ports");
            ComPorts.NodeFont = NodeFont;
            #region Instanciate forms
            this.customCommandForm = new global::DorriLio.CustomCommand();
            this.customCommandModbusForm = new global::DorriLio.CustomCommandModbus();
            #endregion

            // 
            // inverters
            // 
            Inverters = new System.Windows.Forms.TreeNode("Opened files");
            Inverters.NodeFont = NodeFont;
            // 
            // monitors
            // 
            Monitors = new System.Windows.Forms.TreeNode("Monitors");
            Monitors.NodeFont = NodeFont;

            // 
            // network devices
            // 
            treeNodeNetwork = new System.Windows.Forms.TreeNode("Network devices");
            treeNodeNetwork.NodeFont = NodeFont;
            // 
            // textBoxParameterValue
            // 
            textBoxParameterValue = new TaldeLix.ParameterTextBox();
            // 
            // textBoxParameterAscii
            // 
            textBoxParameterAscii = new TaldeLix.ParameterAsciiBox();
            // 
            // comboBoxParameterValue
            // 
            comboBoxParameterValue = new TaldeLix.ParameterCombo();
            //
            // OptionForm
            // 
            OptionForm = new global::DorriLio.Options();
            // 
            // AboutBox
            // 
            AboutBox = new global::DorriLio.AboutBox1();
            #endregion
            // 
            // labelXY
            // 
            this.labelXY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelXY.Size = new System.Drawing.Size(100, 20);
            this.labelXY.Location = new System.Drawing.Point(50, 30);
            // 
            // ComPorts
            // 
            ComPorts.SelectedImageIndex = 1;
            ComPorts.ToolTipText = "Available system COM ports";
            // 
            // Inverters
            // 
            Inverters.SelectedImageIndex = 1;
            Inverters.ContextMenuStrip = this.contextMenuStripFolder;
            Inverters.ToolTipText = "Opened files";
            //
            // Monitors
            // 
            Monitors.ToolTipText = "Monitor settings";
            Monitors.SelectedImageIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.TabPages.Clear();
            this.tabControl.TabPages.Add(this.tabPageCOMStatus);
            // 
            // textBoxParameterValue
            // 
            textBoxParameterValue.Location = new System.Drawing.Point(20, 30);
            textBoxParameterValue.Size = new System.Drawing.Size(150, 20);
            // 
            // textBoxParameterAscii
            // 
            textBoxParameterAscii.Location = new System.Drawing.Point(20, 30);
            // 
            // comboBoxParameterValue
            // 
            comboBoxParameterValue.Location = new System.Drawing.Point(20, 30);
            // 
            // grpBoxEditParameterValue
            // 
            this.grpBoxEditParameterValue.Controls.Add(textBoxParameterValue);
            this.grpBoxEditParameterValue.Controls.Add(textBoxParameterAscii);
            this.grpBoxEditParameterValue.Controls.Add(comboBoxParameterValue);

            textBoxParameterValue.Hide();
            textBoxParameterAscii.Hide();
            comboBoxParameterValue.Hide();

            // 
            // treeView
            // 
            treeView.Nodes.Clear();
            treeView.Nodes.Add(global::DorriLio.DorriLio.ComPorts);
            treeView.Nodes.Add(Inverters);
            treeView.Nodes.Add(treeNodeNetwork);
            if(Properties.Settings.Default.EnableMonitor)
            treeView.Nodes.Add(Monitors);
        }

        /// <summary>
        /// Varre o diretório de hex files e preenche menu flash
        /// </summary>
        private void ScanForHexFiles()
        {
            flashToolStripMenuItem.DropDownItems.Clear();
            flashToolStripMenuItem.DropDownItems.Add(this.fromFileToolStripMenuItem);
            flashToolStripMenuItem.DropDownItems.Add(this.toolStripSeparator2);
            foreach (string fileName in System.IO.Directory.GetFiles(System.Windows.Forms.Application.StartupPath + "/hex/dsp"))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(fileName);
                if (file.Extension.Equals(".hex"))
                {
                    System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(file.Name);
                    item.Click += new System.EventHandler(this.flashToolStripMenuItem_Click);
                    flashToolStripMenuItem.DropDownItems.Add(item);
                }
            }
        }

        private void ScanForCOPHexFiles()
        {
            // Clear menu Flash Coprocessor
            flashCoProcessorToolStripMenuItem.DropDownItems.Clear();
            flashCoProcessorToolStripMenuItem.DropDownItems.Add(this.fromFileToolStripMenuItem1);
            flashCoProcessorToolStripMenuItem.DropDownItems.Add(this.toolStripSeparator1);

            // Clear menu Verify Coprocessor
            verifyCoProcessorToolStripMenuItem.DropDownItems.Clear();
            verifyCoProcessorToolStripMenuItem.DropDownItems.Add(this.fromFileToolStripMenuItem2);
            verifyCoProcessorToolStripMenuItem.DropDownItems.Add(this.toolStripSeparator11);

            // Find files in COP folder
            foreach (string fileName in System.IO.Directory.GetFiles(System.Windows.Forms.Application.StartupPath + "/hex/cop"))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(fileName);
                if (file.Extension.Equals(".hex"))
                {
                    // Fill menu Flash Coprocessor
                    System.Windows.Forms.ToolStripMenuItem itemFlashCop = new System.Windows.Forms.ToolStripMenuItem(file.Name);
                    itemFlashCop.Click += new System.EventHandler(this.flashCOPToolStripMenuItem_Click);
                    flashCoProcessorToolStripMenuItem.DropDownItems.Add(itemFlashCop);

                    // Fill menu Verify Coprocessor
                    System.Windows.Forms.ToolStripMenuItem itemVerifyCop = new System.Windows.Forms.ToolStripMenuItem(file.Name);
                    itemVerifyCop.Click += new System.EventHandler(this.verifyCOPToolStripMenuItem_Click);
                    verifyCoProcessorToolStripMenuItem.DropDownItems.Add(itemVerifyCop);
                }
            }
            
        }

        /// <summary>
        /// Finds xml files in a folder and puts into tree
        /// </summary>
        /// <param name="path">Folder to find xml files</param>
        /// <param name="node">Node to put</param>
        private void ScanForXMLFiles(string path, System.Windows.Forms.TreeNode node)
        {
            try
            {
                foreach (ZenvoRia.TORLERIOSinus torlerio in ZenvoRia.TORLERIOSinus.ScanForXMLFiles(path))
                    node.Nodes.Add(TaldeLix.TreeBuilder.FromSource(this.NFOcontextMenuStrip, torlerio));
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "XML error");
            }
        }

        private void OpenInverterFile(string filename)
        {
                //search for already opened file
                foreach (TaldeLix.TORLERIOTreeNode node in Inverters.Nodes)
                {
                    if (node.Inverter.FileName == filename)
                    {
                        if (this.CloseFile(node.Inverter))
                        {
                            node.Inverter.AutoRefresh = false;
                            Inverters.Nodes.Remove(node.Inverter.TreeNode as System.Windows.Forms.TreeNode);
                        }
                        else return;
                        break;
                    }
                }
                //read from file
                ZenvoRia.TORLERIOSinus template = ZenvoRia.ObjectXMLSerializer<ZenvoRia.TORLERIOSinus>.Load(filename);
                template.FileName = filename;
                template.Name = System.IO.Path.GetFileNameWithoutExtension(filename);
                template.InverterID = template.InverterID;

                System.Windows.Forms.TreeNode inverterNode = TaldeLix.TreeBuilder.FromSource(this.NFOcontextMenuStrip, template);
                inverterNode.Text = template.Name;
                inverterNode.NodeFont = NodeFont;
                template.Saved();
                Inverters.Nodes.Add(inverterNode);
                inverterNode.EnsureVisible();
                treeView.SelectedNode = inverterNode;
        }

        private bool CloseFile(ZenvoRia.TORLERIOSinus inverter)
        {
            if (inverter.Modified)
            {
                switch (System.Windows.Forms.MessageBox.Show(this, "Save file " + inverter.Name + "?", "Save", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question))
                {
                    case System.Windows.Forms.DialogResult.Yes:
                        if (System.IO.File.Exists(inverter.FileName))
                        {
                            ZenvoRia.ObjectXMLSerializer<ZenvoRia.TORLERIOSinus>.Save(inverter, inverter.FileName);
                            inverter.Saved();
                        }
                        else
                        {
                            this.saveFileDialogInv.FileName = inverter.Name;
                            if (Properties.Settings.Default.fileOpen != null)
                                if (System.IO.Directory.Exists(Properties.Settings.Default.fileOpen))
                                    this.saveFileDialogInv.InitialDirectory = Properties.Settings.Default.fileOpen;
                            switch (this.saveFileDialogInv.ShowDialog())
                            {
                                case System.Windows.Forms.DialogResult.OK:
                                    ZenvoRia.ObjectXMLSerializer<ZenvoRia.TORLERIOSinus>.Save(inverter, this.saveFileDialogInv.FileName);
                                    inverter.FileName = this.saveFileDialogInv.FileName;
                                    inverter.Name = System.IO.Path.GetFileNameWithoutExtension(inverter.FileName);
                                    (inverter.TreeNode as System.Windows.Forms.TreeNode).Text = inverter.Name;
                                    inverter.Saved();

                                    Properties.Settings.Default.fileOpen = System.IO.Path.GetDirectoryName(saveFileDialogInv.FileName);
                                    break;
                                case System.Windows.Forms.DialogResult.Cancel:
                                    return false;
                            }
                        }
                        break;
                    case System.Windows.Forms.DialogResult.No:
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        private bool CloseFiles()
        {
            foreach (TaldeLix.TORLERIOTreeNode node in Inverters.Nodes)
            {
                if (!this.CloseFile(node.Inverter)) return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts the adapters that connect to the listener given by Autodetect and reports each one.
        /// </summary>
        private void serverThread_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.Net.Sockets.TcpListener listener = (System.Net.Sockets.TcpListener)e.Argument;
            while (true)
                serverThread.ReportProgress(0, listener.AcceptTcpClient());
        }

        private void serverThread_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            WelreLor.NFOConnection connection = new WelreLor.NFOConnection((System.Net.Sockets.TcpClient)e.UserState);
            foreach (TaldeLix.TORLERIOTreeNode n in treeNodeNetwork.Nodes)
            {
                if (((WelreLor.NFOConnection)n.Node).Dupe(connection))
                {
                    connection.Disconnect();
                    return;
                }
            }
            TaldeLix.TORLERIOTreeNode node = new TaldeLix.TORLERIOTreeNode(connection);
            node.ContextMenuStrip = COMcontextMenuStrip;
            node.NodeFont = NodeFont;
            treeNodeNetwork.Nodes.Add(node);
            treeNodeNetwork.Expand();
            connection.Connect(node, new System.ComponentModel.RunWorkerCompletedEventHandler(networkDevice_Connected));
        }

        /// <summary>
        /// Shows the name the adapter sent; an adapter that sent none was disconnected and leaves the tree.
        /// </summary>
        private void networkDevice_Connected(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            TaldeLix.TORLERIOTreeNode node = (TaldeLix.TORLERIOTreeNode)e.Result;
            if (((WelreLor.NFOConnection)node.Node).Remove)
                treeNodeNetwork.Nodes.Remove(node);
            else
                node.Text = node.Node.Name;
        }

        private void autodetectDevicesToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (!serverThread.IsBusy)
            {
                System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, Properties.Settings.Default.NetworkServerPort);
                listener.Start();
                serverThread.RunWorkerAsync(listener);
            }
            using (System.Net.Sockets.UdpClient udp = new System.Net.Sockets.UdpClient())
            {
                udp.EnableBroadcast = true;
                udp.Connect(Properties.Settings.Default.NetworkDiscoverAddress, Properties.Settings.Default.NetworkDiscoverPort);
                // The address of this machine on the way to the adapters goes into the packet.
                System.Net.IPAddress ip = ((System.Net.IPEndPoint)udp.Client.LocalEndPoint).Address;
                byte[] discover = WelreLor.NFOTCP.TORLERIO_Discover(ip, Properties.Settings.Default.NetworkServerPort);
                udp.Send(discover, discover.Length);
            }
        }

        #region public utils
        /// <summary>
        /// Calcula número de quebras de linha numa string
        /// </summary>
        /// <param name="s">string em questão</param>
        /// <returns>número de linhas</returns>
        public static long CountLinesInString(string s)
        {
            long count = 1;
            int start = 0;
            while ((start = s.IndexOf('\n', start)) != -1)
            {
                count++; // Count the line.
                start++; // Increment so we don't find the same newline again.
            }
            return count;
        }

        public static WelreLor.IWelreLor FindPort(string name)
        {
            if (DorriLio.ComPorts.Nodes.Count == 0 && DorriLio.treeNodeNetwork.Nodes.Count == 0)
                return null;
            foreach (TaldeLix.TORLERIOTreeNode n in DorriLio.ComPorts.Nodes)
            {
                if (name == n.Node.Name)
                    return n.Node as WelreLor.IWelreLor;
            }
            foreach (TaldeLix.TORLERIOTreeNode n in DorriLio.treeNodeNetwork.Nodes)
            {
                if (name == n.Node.Name)
                    return n.Node as WelreLor.IWelreLor;
            }
            return null;
        }

        public static System.Collections.Generic.List<ZenvoRia.TORLERIOSinus> FindDefaultSettings()
        {
            System.Collections.Generic.List<ZenvoRia.TORLERIOSinus> list = new System.Collections.Generic.List<ZenvoRia.TORLERIOSinus>();
            foreach (string fileName in System.IO.Directory.GetFiles(System.Windows.Forms.Application.StartupPath + "/default"))
            {
                System.IO.FileInfo file = new System.IO.FileInfo(fileName);
                if (file.Extension.Equals(".xml"))
                {
                    try
                    {
                        ZenvoRia.TORLERIOSinus template = ZenvoRia.ObjectXMLSerializer<ZenvoRia.TORLERIOSinus>.Load(file.FullName);
                        template.TemplateName = file.FullName;
                        list.Add(template);
                    }
                    catch (System.Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message, "XML error");
                    }
                }
            }
            list.Sort();
            return list;
        }
        #endregion
    }
}
