namespace ValriNia.P500.GUI
{
    partial class DeviceDetailForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceDetailForm));
            this.treeView = new System.Windows.Forms.TreeView();
            this.panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // treeView
            // 
            resources.ApplyResources(this.treeView, "treeView");
            this.treeView.Name = "treeView";
            this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("Device information", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("PLC") { Name = "plcInfoNode" }, new System.Windows.Forms.TreeNode("Ethernet") { Name = "ethInfoNode" }, new System.Windows.Forms.TreeNode("SIM card") { Name = "simInfoNode" }, new System.Windows.Forms.TreeNode("GPS") { Name = "gpsInfoNode" } }) { Name = "deviceInfoRootNode" },
            new System.Windows.Forms.TreeNode("Configuration", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("Language and time zone") { Name = "languageConfigNode" }, new System.Windows.Forms.TreeNode("Display") { Name = "displayConfigNode" }, new System.Windows.Forms.TreeNode("Network ports") { Name = "networkCardConfigNode" }, new System.Windows.Forms.TreeNode("Password") { Name = "passwordConfigNode" }, new System.Windows.Forms.TreeNode("Database") { Name = "databaseConfigNode" } }) { Name = "deviceConfigRootNode" },
            new System.Windows.Forms.TreeNode("Management", new System.Windows.Forms.TreeNode[] { new System.Windows.Forms.TreeNode("VPN") { Name = "vpnActNode" }, new System.Windows.Forms.TreeNode("Activation") { Name = "productActNode" }, new System.Windows.Forms.TreeNode("Firmware") { Name = "firmwareUpdateNode" }, new System.Windows.Forms.TreeNode("Reset and restart") { Name = "deviceResetNode" }, new System.Windows.Forms.TreeNode("Log") { Name = "deviceLogNode" } }) { Name = "deviceManageRootNode" }});
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // DeviceDetailForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel);
            this.Controls.Add(this.treeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DeviceDetailForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DeviceDetailForm_FormClosing);
            this.Load += new System.EventHandler(this.DeviceDetailForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.Panel panel;
    }
}
