/*
 * Shows a start address and the end address implied by a data block whose bit size comes from the
 * JToken in Tag, with a short line drawn between the two boxes. RenderUI fills both boxes from
 * Address and Size and unlocks the start box. After that, every edit of the start box, including
 * one made through AddressText, recomputes the end address from the same Size. ShieldEvent stops
 * the TextChanged handler while RenderUI writes the box itself.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{

    /// <summary>
    /// PROFINET地址编辑对话框控件
    /// 父UI类型 : PROFINET地址编辑对话框控件
    /// 是否必要 : 必要
    /// 唯一类型 : 全局(Global)
    /// 作用范围 : PROFINET地址编辑对话框控件
    /// UI 名称 : ProfiNetAddressEditPageControl
    /// UI 类型 : ProfiNetAddressEditPageControl
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [AppUI(Name = "ProfiNetAddressEditPageControl", Type = typeof(ProfiNetAddressEditPageControl))]
    public class ProfiNetAddressEditPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        // 日志对象
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 地址文本
        /// </summary>
        public string AddressText
        {
            // Returns the raw text, which may be empty or not a number; setting it raises
            // TextChanged, so the end box is recomputed whenever Tag holds a JToken.
            get { return startAddressTB.Text; }
            set { startAddressTB.Text = value; }
        }

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        bool ShieldEvent = false;

        // 渲染本Ui
        public void RenderUI()
        {
            // Set before any box is written so startAddressTB_TextChanged returns at once; every
            // exit path, including the early return below, must clear it.
            ShieldEvent = true;

            JToken jToken = this.Tag as JToken;
            if (jToken == null)
            {
                // 如果没有值，那么直接退出
                ShieldEvent = false;
                return;
            }

            // 获取数据
            int linkAddress = jToken.Value<int>("Address");
            int datasize = jToken.Value<int>("Size");

            // 绑定到UI
            startAddressTB.Text = linkAddress.ToString();

            // Rounds bits up to whole bytes: Size 12 gives yu 4, so byteNeed is 1 + 1 = 2, and
            // Address 100 shows end 102; Size 16 gives exactly 2; Size 0 gives 0, so the end
            // equals the start.
            int yu = datasize % 8;
            int byteNeed;
            if (yu == 0)
            {
                byteNeed = (datasize / 8);
            }
            else
            {
                int shang = datasize / 8;
                byteNeed = shang + 1;
            }

            // 开始计算并显示结束地址
            int endAddress = linkAddress + byteNeed;
            // The start box is read-only from the designer and becomes editable only here, after a
            // Tag has been rendered.
            endAddressTB.Text = endAddress.ToString();

            // 设置起始地址文本框的读写性
            startAddressTB.ReadOnly = false;

            ShieldEvent = false;
        }

        public void CloseUI()
        {
            // With Tag cleared, RenderUI and the TextChanged handler both return early until a new
            // JToken is assigned.
            this.Tag = null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // At the designer size 326 by 32, h is 16, space is 286, start_x is 143 and end_x is
            // 183, which is exactly the 40-pixel middle column. If the control is narrower than 40
            // pixels, start_x is clamped to 0.
            int height = this.Height;
            int width = this.Width;

            // 中间线的纵坐标
            int h = height / 2;
            // 中间的那条小连线的长度
            int smallLineLength = 40;
            // 计算除去小线之后剩余的宽度
            int space = width - smallLineLength;
            // 通过计算得到开始点的横坐标
            int start_x = space;
            if (space > 0)
            {
                start_x = space / 2;
            }
            if (start_x < 0)
            {
                start_x = 0;
            }
            // 结束点X
            int end_x = start_x + smallLineLength;

            // 获取线条点
            int start_pointX = start_x;
            int start_pointY = h;
            int end_pointX = end_x;
            int end_pointY = h;

            // 线条点
            Point startPoint = new Point(start_pointX, start_pointY);
            Point endPoint = new Point(end_pointX, end_pointY);

            // 绘制中间线
            Pen pen = new Pen(Color.Black);
            e.Graphics.DrawLine(pen, startPoint, endPoint);
        }

        public ProfiNetAddressEditPageControl()
        {
            InitializeComponent();
        }

        private void startAddressTB_TextChanged(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            else
            {
                ShieldEvent = true;

                JToken jToken = this.Tag as JToken;
                if (jToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                // 获取当前的数据长度
                int bitNum = jToken.Value<int>("Size");

                string startAddressText = startAddressTB.Text.Trim();
                // Blank or whitespace-only input clears the end box instead of leaving a stale
                // value.
                if (string.IsNullOrEmpty(startAddressText))
                {
                    endAddressTB.Text = null;
                    ShieldEvent = false;
                    return;
                }

                int startLinkAddress = 0;
                try
                {
                    // Text that int cannot hold throws here; the catch logs it and blanks the end
                    // box, just as for empty input.
                    startLinkAddress = int.Parse(startAddressText);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法将字符串转化为数字");
                    endAddressTB.Text = null;
                    ShieldEvent = false;
                    return;
                }

                // 先计算要占用的字节数
                int yu = bitNum % 8;
                int byteNeed;
                if (yu == 0)
                {
                    byteNeed = (bitNum / 8);
                }
                else
                {
                    int shang = bitNum / 8;
                    byteNeed = shang + 1;
                }

                // 开始计算并显示结束地址
                int endAddress = startLinkAddress + byteNeed;
                endAddressTB.Text = endAddress.ToString();

                ShieldEvent = false;
            }
        }

        #region 组件设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel centerTLP;
        private Panel startAddressPanel;
        private Panel endAddressPanel;
        private UnsignedIntegerBox startAddressTB;
        private TextBox endAddressTB;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The columns are 50 %, 40 px and 50 %. The start and end panels sit in the outer columns,
        /// and the empty middle column is where OnPaint draws its line.
        /// </summary>
        private void InitializeComponent()
        {
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.startAddressPanel = new System.Windows.Forms.Panel();
            this.startAddressTB = new System.Windows.Forms.UnsignedIntegerBox();
            this.endAddressPanel = new System.Windows.Forms.Panel();
            this.endAddressTB = new System.Windows.Forms.TextBox();
            this.centerTLP.SuspendLayout();
            this.startAddressPanel.SuspendLayout();
            this.endAddressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // centerTLP
            // 
            this.centerTLP.BackColor = System.Drawing.Color.Transparent;
            this.centerTLP.ColumnCount = 3;
            this.centerTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.centerTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.centerTLP.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.centerTLP.Controls.Add(this.startAddressPanel, 0, 0);
            this.centerTLP.Controls.Add(this.endAddressPanel, 2, 0);
            this.centerTLP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerTLP.Location = new System.Drawing.Point(0, 0);
            this.centerTLP.Margin = new System.Windows.Forms.Padding(0);
            this.centerTLP.Name = "centerTLP";
            this.centerTLP.RowCount = 1;
            this.centerTLP.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.centerTLP.Size = new System.Drawing.Size(326, 32);
            this.centerTLP.TabIndex = 0;
            // 
            // startAddressPanel
            // 
            this.startAddressPanel.Controls.Add(this.startAddressTB);
            this.startAddressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.startAddressPanel.Location = new System.Drawing.Point(0, 0);
            this.startAddressPanel.Margin = new System.Windows.Forms.Padding(0);
            this.startAddressPanel.Name = "startAddressPanel";
            this.startAddressPanel.Size = new System.Drawing.Size(143, 32);
            this.startAddressPanel.TabIndex = 0;
            // 
            // startAddressTB
            // 
            this.startAddressTB.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.startAddressTB.Location = new System.Drawing.Point(3, 6);
            this.startAddressTB.Name = "startAddressTB";
            this.startAddressTB.ReadOnly = true;
            this.startAddressTB.Size = new System.Drawing.Size(137, 21);
            this.startAddressTB.TabIndex = 0;
            this.startAddressTB.TextChanged += new System.EventHandler(this.startAddressTB_TextChanged);
            // 
            // endAddressPanel
            // 
            this.endAddressPanel.Controls.Add(this.endAddressTB);
            this.endAddressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.endAddressPanel.Location = new System.Drawing.Point(183, 0);
            this.endAddressPanel.Margin = new System.Windows.Forms.Padding(0);
            this.endAddressPanel.Name = "endAddressPanel";
            this.endAddressPanel.Size = new System.Drawing.Size(143, 32);
            this.endAddressPanel.TabIndex = 2;
            // 
            // endAddressTB
            // 
            this.endAddressTB.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.endAddressTB.Location = new System.Drawing.Point(3, 6);
            this.endAddressTB.Name = "endAddressTB";
            this.endAddressTB.ReadOnly = true;
            this.endAddressTB.Size = new System.Drawing.Size(137, 21);
            this.endAddressTB.TabIndex = 0;
            // 
            // ProfiNetAddressEditPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "ProfiNetAddressEditPageControl";
            this.Size = new System.Drawing.Size(326, 32);
            this.centerTLP.ResumeLayout(false);
            this.startAddressPanel.ResumeLayout(false);
            this.startAddressPanel.PerformLayout();
            this.endAddressPanel.ResumeLayout(false);
            this.endAddressPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
