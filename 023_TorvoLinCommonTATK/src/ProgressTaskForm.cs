/*
 * Borderless progress window for a running task, showing a prompt line, a progress bar with a
 * percent label at its right, and a picture used as a cancel button. Task callbacks change the
 * text fields and then invalidate only the rectangle they affect, and OnPaint redraws the inner
 * panel and both texts from those fields. Load and Resize compute the inner panel, prompt, percent
 * label and bar positions from the form size and font heights. Prompt, CanCancel and ShowMessage
 * post their changes through the root GUI's BeginInvoke, and a cancel click asks OnCancel before
 * cancelling the stored task.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 进度任务窗口
    /// </summary>
    [ToolboxItem(false)]
    public partial class ProgressTaskForm : Form
    {
        /// <summary>
        /// Task this window reports for; the cancel click acts only when it is an ITTInstance, and
        /// it stays null until assigned.
        /// </summary>
        private Object __Task=null;

        /// <summary>
        /// Fill color of the inner panel; RandColor makes it 5 lower per channel than the form's
        /// BackColor, which shows as a frame around the panel.
        /// </summary>
        private Color InnerBackColor;
        /// <summary>
        /// Inner panel bounds, inset 7 px on each side, set by Load and Resize and filled in
        /// OnPaint.
        /// </summary>
        private Rectangle InnerBackRectangle;

        /// <summary>
        /// Prompt text drawn in PromptRectangle; the setter and ShowMessage replace it only inside
        /// delegates run on the root GUI thread.
        /// </summary>
        private String __Prompt;
        private Font PromptFont;
        private Rectangle PromptRectangle;

        /// <summary>
        /// Percent label such as "50%", drawn right-aligned in ProgressRectangle.
        /// </summary>
        private string Progress;
        private Font ProgressFont;
        private Rectangle ProgressRectangle;

        /// <summary>
        /// Re-entry guard for cancelBtn_Click: true while a click is being handled, so a second
        /// click arriving meanwhile (for example while a dialog from OnCancel pumps messages) is
        /// ignored.
        /// </summary>
        private Boolean ShieldEvent=false;

        /// <summary>
        /// 对应的任务对象
        /// </summary>
        public Object Task
        {
            get
            {
                return __Task;
            }
            set
            {
                __Task = value;
            }
        }

        /// <summary>
        /// 获得或者设置要显示的进度提示信息
        /// </summary>
        public String Prompt
        {
            get
            {
                return __Prompt;
            }
            set
            {
                // The new prompt is posted to the root GUI thread and applied later, so reading
                // Prompt right after setting it can still return the old text; only the prompt
                // area is repainted.
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                    new MethodInvoker(() =>
                    {
                        __Prompt = value;
                        this.Invalidate(PromptRectangle); ;
                    })
                 );
            }
        }

        /// <summary>
        /// 进度条高度
        /// </summary>
        public int ProgressBarHeight
        {
            get
            {
                return progressBar.Height;
            }
            set
            {
                progressBar.Height = value;
            }
        }

        /// <summary>
        /// 可以取消
        /// </summary>
        public Boolean CanCancel
        {
            get
            {
                // Read straight from the button while the setter posts its change, so a read right
                // after a set can still see the old value.
                return cancelBtn.Enabled;
            }
            set
            {
                // Posted to the root GUI thread so task code on a worker thread can toggle
                // cancellation without touching the control directly.
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                    new MethodInvoker(() =>
                    {
                        cancelBtn.Enabled = value;
                    })
                );
            }
        }

        /// <summary>
        /// 渲染界面，由框架对已设置的色调进行渲染
        /// </summary>
        public virtual void RenderUI()
        {
        }

        /// <summary>
        /// 示关闭任务UI
        /// </summary>
        public virtual void CloseUI()
        {
        }

        /// <summary>
        /// <see cref="ITTReporter.ShowMessage(String)"/>
        /// </summary>
        /// <param name="message"></param>
        public virtual void ShowMessage(String message)
        {
            // Same path as the Prompt setter: the text is replaced on the root GUI thread and only
            // PromptRectangle is invalidated.
            TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                new MethodInvoker(() =>
                {
                    __Prompt = message;
                    this.Invalidate(PromptRectangle); ;
                })
            );
        }

        /// <summary>
        /// <see cref="ITime.OnTime(int)"/>的视图实现     
        /// </summary>
        /// <param name="time"></param>
        public virtual void OnTime(int time)
        {
        }

        /// <summary>
        /// <see cref="IProgress.OnProgress(float)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual void OnProgress(float param)
        {
            // param is a fraction of the whole: 0.375 gives 37.5, which Convert.ToInt32 rounds to
            // the even 38, so the bar shows 38 and the label "38%".
            double w = param * 100d;
            int progress = Convert.ToInt32(w);
            // Unlike the setters this touches the control directly; TTUIHelper.UpdateProgress
            // posts this call to the root GUI thread before it runs.
            progressBar.Value = progress;
            Progress = progress.ToString() + "%";
            this.Invalidate(ProgressRectangle);
        }

        /// <summary>
        /// <see cref="ITTCancelReporter.OnCancel(Object)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnCancel(Object param)
        {
            // Returning true lets cancelBtn_Click go on to cancel the task; an override can return
            // false to keep it running.
            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnError(Object)"/>的视图实现 
        /// </summary>
        /// <param name="task"></param>
        public virtual Boolean OnError(Object task)
        {
            //如果所有的任务出错都有统一的提示，不需要为每个任务单独指定提示信息，那么该代码适用
            //否则建议任务的framework的实现中设置自己的提示信息

            //默认提示：
            //任务处理过程中发生异常错误，处理失败!!
            String message = TATKConfiguration.LanguageHelper.Translate("${Common.TaskPage.DefaultTaskError}");
            String title = TATKConfiguration.LanguageHelper.Translate("${Common.MessageType.Error}");
            // Modal box owned by this form, with message and title translated from language keys;
            // the method returns true only after it is dismissed.
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnFailed(Object)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnFailed(Object param)
        {
            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnTimeout(Object)"/>的视图实现
        /// </summary>
        /// <param name="task"></param>
        public virtual Boolean OnTimeout(Object task)
        {
            //如果所有的任务超时都有统一的提示，不需要为每个任务单独指定提示信息，那么该代码适用
            //否则建议任务的framework的实现中设置自己的提示信息

            String message = TATKConfiguration.LanguageHelper.Translate("${Common.TaskPage.DefaultTaskTimeout}");
            String title = TATKConfiguration.LanguageHelper.Translate("${Common.MessageType.Error}");
            // Same as OnError but with the timeout text; the title still uses the error key.
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnSucceed(Object)"/>的视图实现 
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnSucceed(Object param)
        {
            // Forces the bar and label to 100% on success, whatever fraction was last reported.
            int progress = 100;
            progressBar.Value = progress;
            Progress = progress.ToString() + "%";
            this.Invalidate(ProgressRectangle);
            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnShutdown(Object)" />的视图实现 
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnShutdown(Object param)
        {
            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnStatus(String)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnStatus(String param)
        {
            return true;
        }


        /// <summary>
        /// The random colors are set after InitializeComponent, so they replace the designer's
        /// PaleTurquoise background; the texts start as placeholders until ShowMessage or
        /// OnProgress change them.
        /// </summary>
        public ProgressTaskForm()
        {
            InitializeComponent();
            RandColor();

            __Prompt = "The progress of the operation being processed...";
            Progress = "0%";
            // Both fonts start as copies of the form font; Resize later replaces them with
            // DPI-scaled ones.
            PromptFont = new Font(this.Font, FontStyle.Regular);
            ProgressFont = new Font(this.Font, FontStyle.Regular);
        }

        /// <summary>
        /// 产生背景图案颜色
        /// </summary>
        private void RandColor()
        {
            // Next's upper bound is exclusive, so R falls in 204..247, G in 215..249 and B in
            // 240..249; adding 5 for the border keeps every channel at most 254, inside FromArgb's
            // 0..255.
            int max_R = 248;
            int min_R = 204;
            int max_G = 250;
            int min_G = 215;
            int max_B = 250;
            int min_B = 240;

            // Seeded from the current millisecond, so forms created within the same millisecond
            // get the same colors.
            Random rd = new Random(DateTime.Now.Millisecond);
            int color_R = rd.Next(min_R, max_R);
            int color_R1 = color_R + 5;
            int color_G = rd.Next(min_G, max_G);
            int color_G1 = color_G + 5;
            int color_B = rd.Next(min_B, max_B);
            int color_B1 = color_B + 5;

            InnerBackColor = Color.FromArgb(color_R, color_G, color_B);
            this.BackColor = Color.FromArgb(color_R1, color_G1, color_B1);
        }

        protected virtual void cancelBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }

            ShieldEvent = true;
            // A click with no ITTInstance task does nothing; the guard is released before
            // returning so later clicks still work.
            ITTInstance ins = __Task as ITTInstance;
            if (ins == null)
            {
                ShieldEvent = false;
                return;
            }

            // OnCancel is asked first, and only a true answer cancels the task.
            if (OnCancel(__Task))
            {
                ins.Cancel();
            }

            // Reset after Cancel returns, so the guard covers the whole cancellation call.
            ShieldEvent = false;
        }

        private void ProgressTaskForm_Load(object sender, EventArgs e)
        {
            // Enforces a 400 x 150 minimum; assigning Height or Width raises Resize, so the fonts
            // read below may already be the DPI-scaled ones set there.
            int innerHeight = this.Height;
            if (innerHeight < 150)
            {
                innerHeight = 150;
                this.Height = 150;
            }
            int innerWidth = this.Width;
            if (innerWidth < 400)
            {
                innerWidth = 400;
                this.Width = 400;
            }

            // The inner panel leaves a 7 px border: a 400 x 150 form gives a 386 x 136 panel at
            // (7, 7).
            Point innerLocation = new Point(7, 7);
            int innerW = innerWidth - 14;
            int innerH = innerHeight - 14;
            Size innerSize = new Size(innerW, innerH);
            InnerBackRectangle = new Rectangle();
            InnerBackRectangle.Location = innerLocation;
            InnerBackRectangle.Size = innerSize;

            // The prompt line, a 5 px gap and the bar are centered in the height less 50 px; e.g.
            // height 150, font height 12 and bar height 23 give h = 40 and itemTop = (100 - 40) /
            // 2 = 30.
            int blockHeight = innerHeight - 50;
            int h1 = ProgressFont.Height;
            int h2 = progressBar.Height;
            int h = h1 + h2 + 5;
            int itemTop = (blockHeight - h) / 2;
            if (itemTop < 0)
            {
                itemTop = 0;
            }

            Graphics useGraphics = this.CreateGraphics();
            // The width of "100%" is measured so the label area fits the widest percent text.
            SizeF useSize = useGraphics.MeasureString("100%", ProgressFont);
            int progressWidth = Convert.ToInt32(Math.Ceiling(useSize.Width));
            int progressHeight = ProgressFont.Height;
            // Centers the percent text against the bar: with bar height 23 and font height 12, h3
            // = 5, so the label top is 30 + 12 + 5 + 6 = 53 while the bar top is 47.
            int h3 = (h2 - progressHeight) / 2;
            if (h3 < 0)
            {
                h3 = 0;
            }
            int progressTop = itemTop + h1 + h3 + 6;

            // The percent label ends 15 px from the right and the bar fills from x = 20 up to it:
            // width 400 and a 30 px label give left_1 = 355 and a bar width of 335; negative
            // widths are clamped to 0.
            int left_1 = innerWidth - 15 - progressWidth;
            int promptWidth = innerWidth - 50;
            if (promptWidth < 0)
            {
                promptWidth = 0;
            }
            int promptLeft = 20;
            int barWidth = left_1 - 20;
            if (barWidth < 0)
            {
                barWidth = 0;
            }
            int barLeft = 20;
            int barTop = itemTop + h1 + 5;

            // The prompt spans from x = 20 to 30 px short of the right edge, one font height tall,
            // at itemTop.
            PromptRectangle = new Rectangle();
            Size promptSize = new Size(promptWidth, h1);
            Point promptPoint = new Point(promptLeft, itemTop);
            PromptRectangle.Location = promptPoint;
            PromptRectangle.Size = promptSize;

            ProgressRectangle = new Rectangle();
            Size progressSize = new Size(progressWidth, progressHeight);
            Point progressPoint = new Point(left_1, progressTop);
            ProgressRectangle.Location = progressPoint;
            ProgressRectangle.Size = progressSize;

            progressBar.Left = barLeft;
            progressBar.Top = barTop;
            progressBar.Width = barWidth;
        }

        private void ProgressTaskForm_Resize(object sender, EventArgs e)
        {
            // Scales the font by the screen DPI relative to 96: at 144 DPI a 9 pt font becomes
            // ceil(13.5) = 14.
            Graphics g = Graphics.FromHwnd(this.Handle);
            double dpi = g.DpiX / 96;
            g.Dispose();
            int fontSize = Convert.ToInt32(Math.Ceiling(this.Font.Size * dpi));
            PromptFont = new Font(this.Font.FontFamily, fontSize);
            ProgressFont = new Font(this.Font.FontFamily, fontSize);

            // Unlike Load, no minimum size is enforced here; negative inner sizes are clamped to 0
            // instead.
            int innerHeight = this.Height;
            int innerWidth = this.Width;

            Point innerLocation = new Point(7, 7);
            int innerW = innerWidth - 14;
            int innerH = innerHeight - 14;
            if (innerW < 0)
            {
                innerW = 0;
            }
            if (innerH < 0)
            {
                innerH = 0;
            }
            Size innerSize = new Size(innerW, innerH);
            InnerBackRectangle = new Rectangle();
            InnerBackRectangle.Location = innerLocation;
            InnerBackRectangle.Size = innerSize;

            // From here the layout mirrors Load, so a layout change must be made in both methods.
            int blockHeight = innerHeight - 50;
            int h1 = ProgressFont.Height;
            int h2 = progressBar.Height;
            int h = h1 + h2 + 5;
            int itemTop = (blockHeight - h) / 2;
            if (itemTop < 0)
            {
                itemTop = 0;
            }

            Graphics useGraphics = this.CreateGraphics();
            SizeF useSize = useGraphics.MeasureString("100%", ProgressFont);
            int progressWidth = Convert.ToInt32(Math.Ceiling(useSize.Width));
            int progressHeight = ProgressFont.Height;
            int h3 = (h2 - progressHeight) / 2;
            if (h3 < 0)
            {
                h3 = 0;
            }
            int progressTop = itemTop + h1 + h3 + 6;

            int left_1 = innerWidth - 15 - progressWidth;
            int promptWidth = innerWidth - 50;
            if (promptWidth < 0)
            {
                promptWidth = 0;
            }
            int promptLeft = 20;
            int barWidth = left_1 - 20;
            if (barWidth < 0)
            {
                barWidth = 0;
            }
            int barLeft = 20;
            int barTop = itemTop + h1 + 5;

            // Only Resize positions the cancel button: 10 px in from the right and bottom edges of
            // the form.
            int cancelLeft = innerWidth - 10 - cancelBtn.Width; ;
            int cancelTop = innerHeight - 10 - cancelBtn.Height;

            PromptRectangle = new Rectangle();
            Size promptSize = new Size(promptWidth, h1);
            Point promptPoint = new Point(promptLeft, itemTop);
            PromptRectangle.Location = promptPoint;
            PromptRectangle.Size = promptSize;

            ProgressRectangle = new Rectangle();
            Size progressSize = new Size(progressWidth, progressHeight);
            Point progressPoint = new Point(left_1, progressTop);
            ProgressRectangle.Location = progressPoint;
            ProgressRectangle.Size = progressSize;

            progressBar.Left = barLeft;
            progressBar.Top = barTop;
            progressBar.Width = barWidth;

            cancelBtn.Left = cancelLeft;
            cancelBtn.Top = cancelTop;

            // Invalidates the inner panel so the texts are redrawn with the new fonts and
            // rectangles.
            this.Invalidate(InnerBackRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            // The inner panel is painted over the BackColor background, leaving the 7 px frame in
            // the lighter color.
            Brush brush = new SolidBrush(InnerBackColor);
            g.FillRectangle(brush, InnerBackRectangle);

            // The prompt is left-aligned and truncated with an ellipsis when wider than its
            // rectangle.
            TextRenderer.DrawText(g, __Prompt, PromptFont, PromptRectangle, Color.Black,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            // The percent label is right-aligned so it ends at the same x whatever its digit
            // count.
            TextRenderer.DrawText(g, Progress, ProgressFont, ProgressRectangle, Color.Black,
                TextFormatFlags.EndEllipsis | TextFormatFlags.Right | TextFormatFlags.VerticalCenter);

            // This Graphics belongs to the paint event arguments; only the brush is disposed here.
            brush.Dispose();
        }


    }
}
