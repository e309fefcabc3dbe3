namespace CysaZo
{
    partial class Frm_Launcher
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_Launcher));
            this.lbl_head = new System.Windows.Forms.Label();
            this.btn_UDP = new System.Windows.Forms.Button();
            this.btn_DCP = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lbl_Start = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbl_head
            // 
            this.lbl_head.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_head.Location = new System.Drawing.Point(1, 117);
            this.lbl_head.Name = "lbl_head";
            this.lbl_head.Size = new System.Drawing.Size(638, 103);
            this.lbl_head.TabIndex = 0;
            this.lbl_head.Text = "请选择扫描协议";
            this.lbl_head.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn_UDP
            // 
            this.btn_UDP.BackColor = System.Drawing.Color.White;
            this.btn_UDP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btn_UDP.FlatAppearance.BorderSize = 0;
            this.btn_UDP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btn_UDP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btn_UDP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_UDP.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_UDP.Location = new System.Drawing.Point(100, 254);
            this.btn_UDP.Name = "btn_UDP";
            this.btn_UDP.Size = new System.Drawing.Size(182, 88);
            this.btn_UDP.TabIndex = 1;
            this.btn_UDP.Text = "UDP";
            this.btn_UDP.UseVisualStyleBackColor = false;
            this.btn_UDP.Click += new System.EventHandler(this.btn_UDP_Click);
            // 
            // btn_DCP
            // 
            this.btn_DCP.BackColor = System.Drawing.Color.White;
            this.btn_DCP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btn_DCP.FlatAppearance.BorderSize = 0;
            this.btn_DCP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.btn_DCP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btn_DCP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_DCP.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_DCP.Location = new System.Drawing.Point(358, 254);
            this.btn_DCP.Name = "btn_DCP";
            this.btn_DCP.Size = new System.Drawing.Size(182, 88);
            this.btn_DCP.TabIndex = 2;
            this.btn_DCP.Text = "DCP";
            this.btn_DCP.UseVisualStyleBackColor = false;
            this.btn_DCP.Click += new System.EventHandler(this.btn_DCP_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Image = global::MiveNix.Properties.Resources.SytavikPurpose;
            this.pictureBox1.Location = new System.Drawing.Point(1, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(637, 82);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // lbl_Start
            // 
            this.lbl_Start.Font = new System.Drawing.Font("微软雅黑", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_Start.Location = new System.Drawing.Point(1, 402);
            this.lbl_Start.Name = "lbl_Start";
            this.lbl_Start.Size = new System.Drawing.Size(638, 39);
            this.lbl_Start.TabIndex = 4;
            this.lbl_Start.Text = "正在启动";
            this.lbl_Start.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl_Start.Visible = false;
            // 
            // Frm_Launcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(639, 450);
            this.Controls.Add(this.lbl_Start);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btn_DCP);
            this.Controls.Add(this.btn_UDP);
            this.Controls.Add(this.lbl_head);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(655, 489);
            this.MinimumSize = new System.Drawing.Size(655, 489);
            this.Name = "Frm_Launcher";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "创恒管理工具启动器";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_Launcher_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label lbl_head;
        private System.Windows.Forms.Button btn_UDP;
        private System.Windows.Forms.Button btn_DCP;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbl_Start;
    }
}
