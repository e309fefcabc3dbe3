/*
 * A table layout panel that paints its own background in BackColor at an adjustable alpha, so that
 * whatever lies beneath it shows through. The window gets the WS_EX_TRANSPARENT extended style and
 * the Opaque control style, and OnPaint fills the client area before the base painting runs.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{

    public class ExtenedTableLayoutPanel : TableLayoutPanel
    {

        // ---------- 常量定义 ----------

        // 窗体透明属性
        private const int WS_EX_TRANSPARENT = 0x20; // 窗口穿透

        // ---------- 字段定义 ----------

        // 透明度 0 -- 100
        private int opacity = 50;

        // ---------- 属性定义 ----------

        // 透明度
        [DefaultValue(50)]
        public int Opacity
        {
            get { return opacity; }
            set
            {
                // Values outside 0 to 100 throw ArgumentException and leave the stored opacity
                // unchanged.
                if (value < 0 || value > 100) throw new System.ArgumentException("value must be between 0 and 100");
                opacity = value;
            }
        }

        // 创建窗体参数
        protected override CreateParams CreateParams
        {
            get
            {
                // 获取窗体参数
                CreateParams createParams = base.CreateParams;
                // 配置窗口穿透样式
                createParams.ExStyle |= WS_EX_TRANSPARENT;
                // 返回窗体参数
                return createParams;
            }
        }

        // ---------- 方法定义 ----------

        // 构造方法
        public ExtenedTableLayoutPanel()
        {
            // 配置窗体不透明样式
            this.SetStyle(ControlStyles.Opaque, true);
        }
        
        // 重绘窗体
        protected override void OnPaint(PaintEventArgs e)
        {           
            // 利用 BackColor 配置窗体背景
            using (SolidBrush brush =
                new SolidBrush(Color.FromArgb(opacity * 255 / 100, this.BackColor))) // 模拟透明度
            {
                // Alpha is opacity * 255 / 100 with integer division: 50 gives 127, 100 gives 255,
                // and 0 gives a fully clear fill.
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }            
            // 调用父类方法
            base.OnPaint(e);
        }

    }

}
