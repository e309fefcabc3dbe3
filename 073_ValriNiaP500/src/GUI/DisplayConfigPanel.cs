/*
 * Binds one display-time value between a JSON token held in the control's Tag and an integer box.
 * RenderUI copies DisplayTime into the box, the TextChanged handler reports user edits to the
 * topmost form on the GUI stack, and Check writes a parsed integer back into the same token.
 * ShieldEvent keeps text set by code from being reported as an edit.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// DO显示设置
    /// </summary>
    public partial class DisplayConfigPanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// True while RenderUI fills the box or while a change is being reported. The handler does
        /// nothing while it is set, so loading a value never reaches OnChanged.
        /// </summary>
        private bool ShieldEvent = false;

        public DisplayConfigPanel()
        {
            InitializeComponent();
        }

        public void RenderUI()
        {
            ShieldEvent = true;

            JToken displayConfig = this.Tag as JToken;
            if (displayConfig != null)
            {
                string intvalTime = displayConfig.Value<string>("DisplayTime");
                timeTB.Text = intvalTime;
            }
            else
            {
                timeTB.Text = "";
            }

            ShieldEvent = false;
        }

        /// <summary>
        /// 必须实现的方法
        /// </summary>
        public void CloseUI()
        {
            GUIStack = null;
        }

        /// <summary>
        /// 显示检查，不能出现非法的数据内容，主要检查：
        /// 1、字符串是否为空值，如是则置为默认值10
        /// </summary>
        public void Check()
        {
            log.Debug("检查用户的输入是否合法...");
            int interval = 0;
            string str = timeTB.Text;
            // Example: an empty box becomes "10", both on screen and in the token.
            if (str == null || str.Length < 1)
            {
                str = "10";
                timeTB.Text = str;
            }

            try
            {
                interval = int.Parse(str);
            }
            catch (Exception ex)
            {
                log.Error(ex, "将数字字符串转化为数字时发生错误");
                interval = 10;
            }

            JToken displayConfig = this.Tag as JToken;
            if (displayConfig != null)
            {
                // The token is changed in place, so whoever set Tag sees the new number.
                displayConfig["DisplayTime"] = interval;
            }

            log.Debug("检查完成");
        }

        private void timeTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Only the topmost form on the GUI stack is told about the change, and only when
                // it implements ISytavikEditingForm.
                Form activeForm = (Form)GUIStack.Peek();
                ISytavikEditingForm editingForm = activeForm as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
                ShieldEvent = false;
            }
        }

     
    }
}
