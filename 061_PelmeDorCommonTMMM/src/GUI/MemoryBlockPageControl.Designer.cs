namespace PelmeDor.Common.TMMM.GUI
{
   partial class MemoryBlockPageControl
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

      #region 组件设计器生成的代码

      /// <summary> 
      /// 设计器支持所需的方法 - 不要修改
      /// 使用代码编辑器修改此方法的内容。
      /// </summary>
      private void InitializeComponent()
      {
         this.contentFLP = new System.Windows.Forms.FlowLayoutPanel();
         this.SuspendLayout();
         // 
         // contentFLP
         // 
         this.contentFLP.AutoScroll = true;
         this.contentFLP.Dock = System.Windows.Forms.DockStyle.Fill;
         this.contentFLP.Location = new System.Drawing.Point(0, 0);
         this.contentFLP.Name = "contentFLP";
         this.contentFLP.Size = new System.Drawing.Size(600, 450);
         this.contentFLP.TabIndex = 0;
         this.contentFLP.WrapContents = false;
         // 
         // MemoryBlockMapPageControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.Controls.Add(this.contentFLP);
         this.Name = "MemoryBlockMapPageControl";
         this.Size = new System.Drawing.Size(600, 450);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.FlowLayoutPanel contentFLP;
   }
}
