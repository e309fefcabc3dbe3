      using Mimevan.Tools.UI.Local;

namespace PelmeDor.P600.GUI
{
    partial class ChannelGroupAddPageForm : IAppUIRender,
        IAppUICloser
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelGroupAddPageForm));
            splitContainer = new System.Windows.Forms.SplitContainer();
            listBox = new System.Windows.Forms.ListBox();
            rightPanel = new System.Windows.Forms.Panel();
            rightTLP = new System.Windows.Forms.TableLayoutPanel();
            contentPanel = new System.Windows.Forms.Panel();
            okBtn = new System.Windows.Forms.Button();
            cancelBtn = new System.Windows.Forms.Button();
            contentTLP = new System.Windows.Forms.TableLayoutPanel();
            buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            rightPanel.SuspendLayout();
            rightTLP.SuspendLayout();
            contentTLP.SuspendLayout();
            buttonTLP.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(splitContainer, "splitContainer");
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(listBox);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(rightPanel);
            // 
            // listBox
            // 
            resources.ApplyResources(listBox, "listBox");
            listBox.FormattingEnabled = true;
            listBox.Items.AddRange(new object[] { resources.GetString("listBox.Items"), resources.GetString("listBox.Items1"), resources.GetString("listBox.Items2") });
            listBox.Name = "listBox";
            listBox.SelectedIndexChanged += listBox_SelectedIndexChanged;
            // 
            // rightPanel
            // 
            rightPanel.Controls.Add(rightTLP);
            resources.ApplyResources(rightPanel, "rightPanel");
            rightPanel.Name = "rightPanel";
            // 
            // rightTLP
            // 
            resources.ApplyResources(rightTLP, "rightTLP");
            rightTLP.Controls.Add(contentPanel, 1, 1);
            rightTLP.Name = "rightTLP";
            // 
            // contentPanel
            // 
            resources.ApplyResources(contentPanel, "contentPanel");
            contentPanel.Name = "contentPanel";
            // 
            // okBtn
            // 
            resources.ApplyResources(okBtn, "okBtn");
            okBtn.Name = "okBtn";
            okBtn.UseVisualStyleBackColor = true;
            okBtn.Click += okBtn_Click;
            // 
            // cancelBtn
            // 
            resources.ApplyResources(cancelBtn, "cancelBtn");
            cancelBtn.Name = "cancelBtn";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += cancelBtn_Click;
            // 
            // contentTLP
            // 
            resources.ApplyResources(contentTLP, "contentTLP");
            contentTLP.Controls.Add(buttonTLP, 0, 1);
            contentTLP.Controls.Add(splitContainer, 0, 0);
            contentTLP.Name = "contentTLP";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(buttonTLP, "buttonTLP");
            buttonTLP.Controls.Add(cancelBtn, 3, 0);
            buttonTLP.Controls.Add(okBtn, 1, 0);
            buttonTLP.Name = "buttonTLP";
            // 
            // ChannelGroupAddPageForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(contentTLP);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Name = "ChannelGroupAddPageForm";
            Load += ChannelGroupAddPageForm_Load;
            Shown += ChannelGroupAddPageForm_Shown;
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            rightPanel.ResumeLayout(false);
            rightTLP.ResumeLayout(false);
            contentTLP.ResumeLayout(false);
            buttonTLP.ResumeLayout(false);
            ResumeLayout(false);
        }
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.TableLayoutPanel contentTLP;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel rightPanel;
        private System.Windows.Forms.TableLayoutPanel rightTLP;
        private System.Windows.Forms.Panel contentPanel;
        #endregion
    }
}
