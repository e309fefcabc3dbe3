/*
 * Shows read-only device information from a JSON record in the form's Tag and opens the related
 * dialogs for that device. Load pushes the form onto the shared GUI stack and copies the record's
 * fields into the text boxes. The run time is formatted from seconds into days, hours, minutes and
 * seconds, and closing pops the stack. Each button gets its dialog form from the application
 * session by name, hands it the same Tag object and shows it modally. Edits made there to the
 * token are therefore visible in this form's record.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    /// <summary>
    /// PU710信息窗口
    /// </summary>
    [AppUI(Names = new string[] { "PU710InformationForm" }, Types = new Type[] { typeof(PU710InformationForm) })]
    public partial class PU710InformationForm : Form, IAppUI
    {
        #region Injection
        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;
        #endregion
        #region Local Field
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
        #region Constructor
        public PU710InformationForm()
        {
            InitializeComponent();
        }
        #endregion
        #region Implement Interface
        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
        }
        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            // Drops the injected session reference when the UI is closed; the button handlers read
            // this field to get their forms.
            this.AppSession = null;
        }
        #region 运行时间秒数格式转换
        /// <summary>
        /// 转换计算时间小时分秒
        /// </summary>
        /// <param name="secondStr"></param>
        /// <returns></returns>
        private string ConvertSecondsToDay(string secondStr)
        {
            string strResult = null;
            // Null or empty input returns null, which leaves the run-time box blank.
            if((secondStr == null) || (secondStr.Length<1))
            {
                return strResult;
            }
            // The text must be a whole number of seconds, since long.Parse throws on anything
            // else.
            long longSeconds = long.Parse(secondStr);
            // Peels off whole days, then hours, then minutes, keeping the remainder: 90061 s is 1
            // day (86400), leaving 3661 s, which is 1 hour, leaving 61 s, which is 1 minute and 1
            // second.
            long longDay = longSeconds / (60 * 60 * 24);
            longSeconds -= longDay * 60 * 60 * 24;
            long longHour = longSeconds / (60 * 60);
            longSeconds -= longHour * 60 * 60;
            long longMinute = longSeconds / 60;
            long longSecond = longSeconds % 60;
            string strDayStr = " Day(s) ";
            string strHourStr = " Hour(s) ";
            string strMintuteStr = " Minute(s) ";
            string strSecondStr = " Second(s)";

            // Only the exact culture name zh-CN switches to the Chinese unit words, which carry no
            // spaces; any other culture, including other Chinese ones, keeps the English words.
            if(System.Threading.Thread.CurrentThread.CurrentUICulture.Name=="zh-CN")
            {
                strDayStr = "天";
                strHourStr = "时";
                strMintuteStr="分";
                strSecondStr = "秒";
            }
                
            // Every part is written even when it is zero: 90061 gives "1 Day(s) 1 Hour(s) 1
            // Minute(s) 1 Second(s)", or "1天1时1分1秒" under zh-CN.
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append(longDay.ToString());
            strbuilder.Append(strDayStr);
            strbuilder.Append(longHour.ToString());
            strbuilder.Append(strHourStr);
            strbuilder.Append(longMinute.ToString());
            strbuilder.Append(strMintuteStr);
            strbuilder.Append(longSecond.ToString());
            strbuilder.Append(strSecondStr);

            return strbuilder.ToString();
        }
        #endregion
        #endregion
        #region Local Function
        #region Fill
        /// <summary>
        /// 填充
        /// </summary>
        private void Fill()
        {
            JToken record = this.Tag as JToken;
            // Does nothing when the Tag is not a JToken, leaving the boxes empty.
            if (record is not null)
            {
                deviceTypeTB.Text = record.Value<string>("DeviceType");
                deviceNameTB.Text = record.Value<string>("Name");
                hardwareVersionTB.Text = record.Value<string>("HardwareVersion");
                serialNumberTB.Text = record.Value<string>("SerialNumber");
                softwareVersionTB.Text = record.Value<string>("SoftwareVersion");
                softwareBuildTimeTB.Text = record.Value<string>("SoftwareBuildTime");
                currentTimeTB.Text = record.Value<string>("CurrentTime");
                // RunTime is read as text and converted; the other fields are shown as the record
                // gives them.
                runTimeTB.Text = ConvertSecondsToDay(record.Value<string>("RunTime"));
            }
        }
        #endregion
        #region UI Event
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PU710InformationForm_Load(object sender, EventArgs e)
        {
            // The push must come before any dialog is opened, because configButton_Click uses the
            // top of the stack as the dialog owner.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            this.Fill();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PU710InformationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }
        /// <summary>
        /// 配置按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void configButton_Click(object sender, EventArgs e)
        {
            // The configuration form gets the very same Tag token, so saving there writes
            // Redundance into this form's record too. Its owner is the top of the GUI stack, which
            // is this form after Load unless another form was pushed later.
            PU710ConfigurationForm form = this.AppSession.GetAppBean("PU710ConfigurationForm").GetValue<PU710ConfigurationForm>();
            form.Tag = this.Tag;
            form.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
        }
        /// <summary>
        /// 接插件组表格按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void channelGroupBtn_Click(object sender, EventArgs e)
        {
            ChannelGroupForm form = this.AppSession.GetAppBean("ChannelGroupForm").GetValue<ChannelGroupForm>();
            form.Tag = this.Tag;
            // ReadOnly is set before ShowDialog, which blocks here until the channel dialog
            // closes.
            form.ReadOnly = true;
            form.ShowDialog(this);
        }
        /// <summary>
        /// 维护仪表盘按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void manageBtn_Click(object sender, EventArgs e)
        {
            PU710ManageForm form = this.AppSession.GetAppBean("PU710ManageForm").GetValue<PU710ManageForm>();
            // The maintenance form also shares the Tag token and is owned directly by this form.
            form.Tag = this.Tag;
            form.ShowDialog(this);
        }
        #endregion
        #endregion
    }
}
