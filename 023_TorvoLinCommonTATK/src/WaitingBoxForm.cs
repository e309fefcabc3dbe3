/*
 * Borderless waiting window for a task, with an animated image on the left and a prompt line and a
 * red elapsed-time line to its right. ShowMessage and the Prompt setter post text changes to the
 * root GUI thread, OnTime updates the time text, and each invalidates only its own rectangle for
 * OnPaint to redraw. Load lays out the rectangles and starts the animation, FormClosing stops it,
 * and Resize recomputes the text layout with DPI-scaled fonts. Cancellation is not offered and
 * progress fractions are ignored; most task callbacks just return true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NLog;

namespace TorvoLin.Common.TATK
{
    /// <summary>
    /// 等待窗口
    /// </summary>
    [ToolboxItem(false)]
    public partial class WaitingBoxForm : Form
    {
        private Object __Task = null;

        /// <summary>
        /// Elapsed time last passed to OnTime; TimeText is rebuilt from it and TimeUnit whenever
        /// either changes.
        /// </summary>
        private int Time;
        /// <summary>
        /// Unit suffix; it starts as a built-in English text and RenderUI replaces it with the
        /// translated one.
        /// </summary>
        private string TimeUnit;
        private string TimeText;

        private String __Prompt;
        /// <summary>
        /// A clone of the resource image, so ImageAnimator animates and advances a separate
        /// instance for each window.
        /// </summary>
        private Image WaitImage;

        /// <summary>
        /// Protected, unlike ProgressTaskForm's, so subclasses can read the inner panel color.
        /// </summary>
        protected Color InnerBackColor;
        private Rectangle InnerBackRectangle;

        /// <summary>
        /// Fixed 90 x 90 area for the animated image, set in Load only.
        /// </summary>
        private Rectangle WaitImageRectangle;

        private Font PromptFont;
        private Rectangle PromptRectangle;

        private Font TimeFont;
        private Rectangle TimeRectangle;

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
                TATKConfiguration.GUIStack.RootGUI.BeginInvoke(
                    new MethodInvoker(() =>
                    {
                        __Prompt = value;
                        // Applied later on the GUI thread, so the getter can still return the old
                        // text right after a set.
                        this.Invalidate(PromptRectangle);
                    })
                );
            }
        }

        /// <summary>
        /// Always false and the setter discards the value, so TTUIHelper.UpdateCanCancel has no
        /// effect on this window.
        /// </summary>
        public virtual Boolean CanCancel
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// 渲染界面，由框架对已设置的色调进行渲染
        /// </summary>
        public virtual void RenderUI()
        {
            // Translates the unit and rebuilds TimeText so the current time shows with it; OnTime
            // keeps using this unit afterwards.
            TimeUnit = TATKConfiguration.LanguageHelper.Translate("${Common.TaskPage.Seconds}");
            TimeText = Time.ToString() + TimeUnit;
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
            // The time is shown as given followed by the unit, e.g. 12 gives "12 Second(s)" before
            // RenderUI runs; unlike Prompt it is applied on the calling thread.
            Time = time;
            TimeText = Time.ToString() + TimeUnit;
            this.Invalidate(TimeRectangle);
        }

        /// <summary>
        /// <see cref="IProgress.OnProgress(float)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual void OnProgress(float param)
        {
        }

        /// <summary>
        /// <see cref="ITTCancelReporter.OnCancel(Object)"/>的视图实现
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnCancel(Object param)
        {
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
            // Modal error box owned by this window with texts from language keys; the method
            // returns true once it is closed.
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
            // Timeout text shown under the error title key.
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);

            return true;
        }

        /// <summary>
        /// <see cref="ITTHandler.OnSucceed(Object)"/>的视图实现 
        /// </summary>
        /// <param name="param"></param>
        public virtual Boolean OnSucceed(Object param)
        {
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
        /// Random colors replace the designer background; the prompt, time and unit start as
        /// English placeholders until RenderUI, ShowMessage or OnTime change them.
        /// </summary>
        public WaitingBoxForm()
        {
            InitializeComponent();
            RandColor();

            __Prompt = "Processing data, please wait...";
            WaitImage = TATKResource.WBWaiting.Clone() as Image;
            TimeUnit = " Second(s)";
            Time = 0;
            TimeText = Time.ToString() + TimeUnit;

            PromptFont = new Font(this.Font, FontStyle.Regular);
            TimeFont = new Font(this.Font, FontStyle.Regular);
        }

        /// <summary>
        /// 产生背景图案颜色
        /// </summary>
        private void RandColor()
        {
            // Next's upper bound is exclusive, so R is 204..247, G 215..249 and B 240..249; the +5
            // border color stays at most 254.
            int max_R = 248;
            int min_R = 204;
            int max_G = 250;
            int min_G = 215;
            int max_B = 250;
            int min_B = 240;

            // Windows created within the same millisecond get the same colors.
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

        /// <summary>
        /// Registers OnImageAnimate so the animator reports frame changes; skipped when there is no
        /// image.
        /// </summary>
        private void BeginAnimate()
        {
            if (WaitImage != null)
            {
                ImageAnimator.Animate(WaitImage, OnImageAnimate);
            }
        }

        private void UpdateImage()
        {
            // Moves the image to its current frame; OnPaint calls this before drawing so the drawn
            // frame is the latest one.
            ImageAnimator.UpdateFrames(WaitImage);
        }

        private void StopAnimate()
        {
            ImageAnimator.StopAnimate(WaitImage, OnImageAnimate);
        }

        /// <summary>
        /// Repaints only the image area on each frame change.
        /// </summary>
        private void OnImageAnimate(object sender,EventArgs e)
        {
            this.Invalidate(WaitImageRectangle);
        }

        private void WaitingBoxForm_Load(object sender, EventArgs e)
        {
            // Enforces a 400 x 150 minimum, as ProgressTaskForm does; assigning Height or Width
            // raises Resize.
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

            Point innerLocation = new Point(7, 7);
            int innerW = innerWidth - 14;
            int innerH = innerHeight - 14;
            Size innerSize = new Size(innerW, innerH);
            InnerBackRectangle = new Rectangle();
            InnerBackRectangle.Location = innerLocation;
            InnerBackRectangle.Size = innerSize;

            // Centers the 90 px image vertically: height 150 gives waitSize 60 and padding 30, so
            // it is drawn at (30, 30) with 30 px left below it.
            int waitSize = innerHeight - 90;
            int waitPadding = waitSize / 2;
            Point waitLocation = new Point(waitPadding, waitPadding);
            Size waitSize_Inner = new Size(90, 90);
            WaitImageRectangle = new Rectangle();
            WaitImageRectangle.Location = waitLocation;
            WaitImageRectangle.Size = waitSize_Inner;

            // The text starts at x = innerHeight, past a square area as tall as the form that
            // holds the image.
            int prompt_Left = innerHeight;
            int prompt_progressHeight = PromptFont.Height;
            int time_progressHeight = TimeFont.Height;

            // The prompt and time lines with a 5 px gap are centered vertically: height 150 and
            // font height 12 give (150 - 29) / 2 = 60 for the prompt top and 77 for the time top.
            int progressHeight = prompt_progressHeight + time_progressHeight + 5;
            int prompt_Height = innerHeight - progressHeight;
            int prompt_Top = prompt_Height / 2;
            Point promptLocation = new Point(prompt_Left, prompt_Top);
            // Width 400, height 150 and padding 30 leave 220 px for both lines.
            int promptWidth = innerWidth - innerHeight - waitPadding;
            Size promptSize = new Size(promptWidth, prompt_progressHeight);
            PromptRectangle = new Rectangle();
            PromptRectangle.Location = promptLocation;
            PromptRectangle.Size = promptSize;


            int progress_Top = prompt_Top + prompt_progressHeight + 5;
            Point progressLocation = new Point(prompt_Left, progress_Top);
            Size progressSize = new Size(promptWidth, time_progressHeight);
            TimeRectangle = new Rectangle();
            TimeRectangle.Location = progressLocation;
            TimeRectangle.Size = progressSize;

            // Animation starts only once the rectangles exist, since each frame invalidates
            // WaitImageRectangle.
            BeginAnimate();
        }

        private void WaitingBoxForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unregisters the callback so the animator stops invalidating this form once it
            // closes.
            StopAnimate();
        }

        private void WaitingBoxForm_Resize(object sender, EventArgs e)
        {
            // Same DPI scaling as ProgressTaskForm: the font size times DpiX / 96, rounded up.
            Graphics g = Graphics.FromHwnd(this.Handle);
            double dpi = g.DpiX / 96;
            g.Dispose();
            int fontSize = Convert.ToInt32(Math.Ceiling(this.Font.Size * dpi));
            PromptFont = new Font(this.Font.FontFamily, fontSize);
            TimeFont = new Font(this.Font.FontFamily, fontSize);

            // No minimum size is enforced here and WaitImageRectangle keeps its Load value; the
            // text layout below mirrors Load and must be kept in step with it.
            int innerHeight = this.Height;
            int innerWidth = this.Width;
            int waitSize = innerHeight - 90;
            int waitPadding = waitSize / 2;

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

            int prompt_Left = innerHeight;
            int prompt_progressHeight = PromptFont.Height;
            int time_progressHeight = TimeFont.Height;

            int progressHeight = prompt_progressHeight + time_progressHeight + 5;
            int prompt_Height = innerHeight - progressHeight;
            int prompt_Top = prompt_Height / 2;
            Point promptLocation = new Point(prompt_Left, prompt_Top);
            int promptWidth = innerWidth - innerHeight - waitPadding;
            Size promptSize = new Size(promptWidth, prompt_progressHeight);
            PromptRectangle = new Rectangle();
            PromptRectangle.Location = promptLocation;
            PromptRectangle.Size = promptSize;


            int progress_Top = prompt_Top + prompt_progressHeight + 5;
            Point progressLocation = new Point(prompt_Left, progress_Top);
            Size progressSize = new Size(promptWidth, time_progressHeight);
            TimeRectangle = new Rectangle();
            TimeRectangle.Location = progressLocation;
            TimeRectangle.Size = progressSize;

            // Repaints the inner panel with the new layout.
            this.Invalidate(InnerBackRectangle);

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            UpdateImage();

            Graphics g = e.Graphics;

            // Drawing order sets the stacking: panel first, then the image, then the texts on top.
            Brush brush = new SolidBrush(InnerBackColor);
            g.FillRectangle(brush, InnerBackRectangle);

            g.DrawImage(WaitImage, WaitImageRectangle);

            TextRenderer.DrawText(g, __Prompt,PromptFont,PromptRectangle, 
                Color.Black,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            // The time line is drawn in red, left-aligned and truncated with an ellipsis like the
            // prompt.
            TextRenderer.DrawText(g, TimeText, TimeFont, TimeRectangle, 
                Color.Red,
                TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);

            brush.Dispose();
        }

    }
}
