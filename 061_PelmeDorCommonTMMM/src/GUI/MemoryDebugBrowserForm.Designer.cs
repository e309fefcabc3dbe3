namespace PelmeDor.Common.TMMM.GUI
{
   partial class MemoryDebugBrowserForm
   {
      /// <summary>
      /// 必需的设计器变量。
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// 清理所有正在使用的资源。
      /// </summary>
      /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows 窗体设计器生成的代码

      /// <summary>
      /// 设计器支持所需的方法 - 不要修改
      /// 使用代码编辑器修改此方法的内容。
      /// </summary>
      private void InitializeComponent()
      {
         this.splitContainer = new System.Windows.Forms.SplitContainer();
         this.treeView = new System.Windows.Forms.TreeView();
         this.tabControl = new System.Windows.Forms.TabControl();
         this.infoTP = new System.Windows.Forms.TabPage();
         this.blockTP = new System.Windows.Forms.TabPage();
         this.usedTP = new System.Windows.Forms.TabPage();
         ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
         this.splitContainer.Panel1.SuspendLayout();
         this.splitContainer.Panel2.SuspendLayout();
         this.splitContainer.SuspendLayout();
         this.tabControl.SuspendLayout();
         this.SuspendLayout();
         // 
         // splitContainer
         // 
         this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.splitContainer.Location = new System.Drawing.Point(0, 0);
         this.splitContainer.Name = "splitContainer";
         // 
         // splitContainer.Panel1
         // 
         this.splitContainer.Panel1.Controls.Add(this.treeView);
         // 
         // splitContainer.Panel2
         // 
         this.splitContainer.Panel2.Controls.Add(this.tabControl);
         this.splitContainer.Size = new System.Drawing.Size(806, 513);
         this.splitContainer.SplitterDistance = 158;
         this.splitContainer.TabIndex = 0;
         // 
         // treeView
         // 
         this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
         this.treeView.Location = new System.Drawing.Point(0, 0);
         this.treeView.Name = "treeView";
         this.treeView.Size = new System.Drawing.Size(158, 513);
         this.treeView.TabIndex = 0;
         this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
         // 
         // tabControl
         // 
         this.tabControl.Controls.Add(this.infoTP);
         this.tabControl.Controls.Add(this.blockTP);
         this.tabControl.Controls.Add(this.usedTP);
         this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tabControl.Location = new System.Drawing.Point(0, 0);
         this.tabControl.Name = "tabControl";
         this.tabControl.SelectedIndex = 0;
         this.tabControl.Size = new System.Drawing.Size(644, 513);
         this.tabControl.TabIndex = 0;
         // 
         // infoTP
         // 
         this.infoTP.Location = new System.Drawing.Point(4, 22);
         this.infoTP.Name = "infoTP";
         this.infoTP.Padding = new System.Windows.Forms.Padding(3);
         this.infoTP.Size = new System.Drawing.Size(636, 487);
         this.infoTP.TabIndex = 0;
         this.infoTP.Text = "信息";
         this.infoTP.UseVisualStyleBackColor = true;
         // 
         // blockTP
         // 
         this.blockTP.Location = new System.Drawing.Point(4, 22);
         this.blockTP.Name = "blockTP";
         this.blockTP.Padding = new System.Windows.Forms.Padding(3);
         this.blockTP.Size = new System.Drawing.Size(636, 487);
         this.blockTP.TabIndex = 1;
         this.blockTP.Text = "示意图";
         this.blockTP.UseVisualStyleBackColor = true;
         // 
         // usedTP
         // 
         this.usedTP.Location = new System.Drawing.Point(4, 22);
         this.usedTP.Name = "usedTP";
         this.usedTP.Padding = new System.Windows.Forms.Padding(3);
         this.usedTP.Size = new System.Drawing.Size(636, 487);
         this.usedTP.TabIndex = 2;
         this.usedTP.Text = "已使用";
         this.usedTP.UseVisualStyleBackColor = true;
         // 
         // MemoryDebugBrowserForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size(806, 513);
         this.Controls.Add(this.splitContainer);
         this.Name = "MemoryDebugBrowserForm";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "内存调试浏览";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MemoryDebugBrowserForm_FormClosing);
         this.Load += new System.EventHandler(this.MemoryDebugBrowserForm_Load);
         this.splitContainer.Panel1.ResumeLayout(false);
         this.splitContainer.Panel2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
         this.splitContainer.ResumeLayout(false);
         this.tabControl.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.SplitContainer splitContainer;
      private System.Windows.Forms.TreeView treeView;
      private System.Windows.Forms.TabControl tabControl;
      private System.Windows.Forms.TabPage infoTP;
      private System.Windows.Forms.TabPage blockTP;
      private System.Windows.Forms.TabPage usedTP;
   }
}
