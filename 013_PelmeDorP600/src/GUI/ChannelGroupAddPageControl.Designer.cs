      using Mimevan.Tools.UI.Local;

namespace PelmeDor.P600.GUI
{
    partial class ChannelGroupAddPageControl : IAppUIRender,
        IAppUICloser
    {
        /// <summary> 
        /// 必要的设计器变量。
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelGroupAddPageControl));
            positionCBB = new System.Windows.Forms.ComboBox();
            positionLB = new System.Windows.Forms.Label();
            channelCountTB = new System.Windows.Forms.TextBox();
            channelCountLB = new System.Windows.Forms.Label();
            moduleNameTB = new System.Windows.Forms.TextBox();
            moduleNameLB = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // positionCBB
            // 
            positionCBB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            positionCBB.FormattingEnabled = true;
            resources.ApplyResources(positionCBB, "positionCBB");
            positionCBB.Name = "positionCBB";
            positionCBB.SelectedIndexChanged += positionCBB_SelectedIndexChanged;
            // 
            // positionLB
            // 
            resources.ApplyResources(positionLB, "positionLB");
            positionLB.Name = "positionLB";
            // 
            // channelCountTB
            // 
            resources.ApplyResources(channelCountTB, "channelCountTB");
            channelCountTB.Name = "channelCountTB";
            channelCountTB.ReadOnly = true;
            // 
            // channelCountLB
            // 
            resources.ApplyResources(channelCountLB, "channelCountLB");
            channelCountLB.Name = "channelCountLB";
            // 
            // moduleNameTB
            // 
            resources.ApplyResources(moduleNameTB, "moduleNameTB");
            moduleNameTB.Name = "moduleNameTB";
            moduleNameTB.ReadOnly = true;
            // 
            // moduleNameLB
            // 
            resources.ApplyResources(moduleNameLB, "moduleNameLB");
            moduleNameLB.Name = "moduleNameLB";
            // 
            // ChannelGroupAddPageControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(positionCBB);
            Controls.Add(positionLB);
            Controls.Add(channelCountTB);
            Controls.Add(channelCountLB);
            Controls.Add(moduleNameTB);
            Controls.Add(moduleNameLB);
            Name = "ChannelGroupAddPageControl";
            ResumeLayout(false);
            PerformLayout();
        }
        private System.Windows.Forms.ComboBox positionCBB;
        private System.Windows.Forms.Label positionLB;
        private System.Windows.Forms.TextBox channelCountTB;
        private System.Windows.Forms.Label channelCountLB;
        private System.Windows.Forms.TextBox moduleNameTB;
        private System.Windows.Forms.Label moduleNameLB;

        #endregion
    }
}
