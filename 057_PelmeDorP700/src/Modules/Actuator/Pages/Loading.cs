/*
 * Overlay control that blocks a parent control while long work runs. Construction attaches it to
 * the parent, disables the parent and hides the overlay, and Start brings it to the front and
 * shows it. Close re-enables the parent and disposes the overlay, marshalling to the UI thread
 * when called from another thread. Each layout pass recentres it within the parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.Modules.Actuator.Pages
{
    public class Loading : UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;
        public Loading(Control contorl)
        {
            this.InitializeComponent();
            this.Parent = contorl;
            this.Parent.Enabled = false;
            this.Visible = false;
        }

        public void Close()
        {
            this.Dispose();
        }

        public void Start()
        {
            // Placed at the front of the z-order.
            this.BringToFront();
            this.Visible = true;
        }

        private void Loading_Layout(object sender, LayoutEventArgs e)
        {
            this.ReLocation();
        }

        private void ReLocation()
        {
            // For example, a 1000x700 parent and the 333x122 control give left 333 and top 289; a
            // parent smaller than the control gives negative offsets.
            int left = (int)(0.5 * (this.Parent.Width - this.Width));
            int top = (int)(0.5 * (this.Parent.Height - this.Height));
            this.Location = new Point(left, top);
        }

        /// <summary>
        /// The new keyword hides Control.Dispose(), so only calls made through this class, such as
        /// Close, get the parent re-enabling step.
        /// </summary>
        new private void Dispose()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    if (this.Parent != null)
                    {
                        this.Parent.Enabled = true;
                    }
                    Dispose(true);
                }));
            }
            else
            {
                if (this.Parent != null)
                {
                    this.Parent.Enabled = true;
                }
                Dispose(true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.LightPink;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(333, 122);
            this.label1.TabIndex = 1;
            this.label1.Text = "正在进行资源升级。。。\r\n请不要进行任何操作！";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Loading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.label1);
            this.Name = "Loading";
            this.Size = new System.Drawing.Size(333, 122);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.Loading_Layout);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
