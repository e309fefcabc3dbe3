/*
 * Provides a settings panel with three drop-down lists for language, time synchronisation mode and
 * time zone. RenderUI fills each list from the configuration module through the event server
 * client, then selects the values found in the JToken stored in Tag. Check copies the current
 * selections back into that same JToken. ShieldEvent stays set while RenderUI runs, so the
 * selection changes it causes are not taken as user edits. After that, each user selection change
 * calls OnChanged on the window at the top of the GUI stack when that window is an
 * ISytavikEditingForm.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P500.GUI
{
    /// <summary>
    /// 语言配置面板
    /// </summary>
    public partial class LanguageConfigPanel : UserControl, IAppUI
    {
        //日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件消息服务器客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GUI堆栈对象
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 类的构造器，其所有属性均为默认属性
        /// </summary>
        public LanguageConfigPanel()
        {
            //初始化组件
            InitializeComponent();
        }

        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            // Raised first because setting DataSource, SelectedIndex and SelectedValue below can
            // raise SelectedIndexChanged, which would otherwise report the window as edited while
            // it is only being filled.
            this.ShieldEvent = true;

            //调用配置模块获取语言列表
            log.Debug("调用配置模块获取语言列表");
            // Stays null unless the Success callback stores a JArray; an error, or a reply of any
            // other type, leaves it null.
            JArray languageJArray = null;
            this.ServerClient.CreateRequest("/Language/GetLanguageList")
            .Success(languageListObject =>
            {
                log.Debug("配置模块成功获取语言列表");
                languageJArray = languageListObject as JArray;
            })
            .Error(ex =>
            {
                log.Error(ex, "配置模块未能成功获取语言列表");
            })
            .Request();
            // The test comes straight after Request(), so it sees the list only if the Success
            // callback has run by then; a missing or empty list leaves the combo box unbound, and
            // its SelectedValue then stays null.
            if (languageJArray != null && languageJArray.Count > 0)
            {
                // Each item becomes a row whose Name is displayed and whose Value becomes
                // SelectedValue, e.g. an item {Name:"X", Value:"x"} shows X and selecting it
                // yields "x".
                DataTable languageDT = new DataTable();
                languageDT.Columns.Add("Name");
                languageDT.Columns.Add("Value");
                foreach (JToken languageJToken in languageJArray)
                {
                    string name = languageJToken.Value<string>("Name");
                    string value = languageJToken.Value<string>("Value");
                    DataRow row = languageDT.NewRow();
                    row["Name"] = name;
                    row["Value"] = value;
                    languageDT.Rows.Add(row);
                }
                this.languageCBB.DisplayMember = "Name";
                this.languageCBB.ValueMember = "Value";
                this.languageCBB.DataSource = languageDT;
                // The first entry is selected as a default in case Tag holds no value for this
                // list.
                this.languageCBB.SelectedIndex = 0;
            }

            //调用配置模块获取允许使用的时间同步模式列表
            log.Debug("调用配置模块获取时间同步模式列表");
            // Time modes go through the same fetch, table and bind steps as the languages.
            JArray timeModeJArray = null;
            this.ServerClient.CreateRequest("/TimeMode/GetTimeModeList")
            .Success(timeModeListObject =>
            {
                log.Debug("配置模块成功获取时间同步模式列表");
                timeModeJArray = timeModeListObject as JArray;
            })
            .Error(ex =>
            {
                log.Error(ex, "配置模块未能成功获取时间同步模式列表");
            })
            .Request();
            if (timeModeJArray != null && timeModeJArray.Count > 0)
            {
                DataTable timeModeDT = new DataTable();
                timeModeDT.Columns.Add("Name");
                timeModeDT.Columns.Add("Value");
                foreach (JToken timeModeJToken in timeModeJArray)
                {
                    string name = timeModeJToken.Value<string>("Name");
                    string value = timeModeJToken.Value<string>("Value");
                    DataRow row = timeModeDT.NewRow();
                    row["Name"] = name;
                    row["Value"] = value;
                    timeModeDT.Rows.Add(row);
                }
                this.timeModeCBB.DisplayMember = "Name";
                this.timeModeCBB.ValueMember = "Value";
                this.timeModeCBB.DataSource = timeModeDT;
                this.timeModeCBB.SelectedIndex = 0;
            }

            //调用配置模块获取允许使用的时区列表
            log.Debug("调用配置模块获取时区列表");
            // Time zones go through the same fetch, table and bind steps again.
            JArray timeZoneJArray = null;
            this.ServerClient.CreateRequest("/TimeZone/GetTimeZoneList")
            .Success(timeZoneListObject =>
            {
                log.Debug("配置模块成功获取时区列表");
                timeZoneJArray = timeZoneListObject as JArray;
            })
            .Error(ex =>
            {
                log.Error(ex, "配置模块未能成功获取时区列表");
            })
            .Request();
            if (timeZoneJArray != null && timeZoneJArray.Count > 0)
            {
                DataTable timeZoneDT = new DataTable();
                timeZoneDT.Columns.Add("Name");
                timeZoneDT.Columns.Add("Value");
                foreach (JToken timeZoneJToken in timeZoneJArray)
                {
                    string name = timeZoneJToken.Value<string>("Name");
                    string value = timeZoneJToken.Value<string>("Value");
                    DataRow row = timeZoneDT.NewRow();
                    row["Name"] = name;
                    row["Value"] = value;
                    timeZoneDT.Rows.Add(row);
                }
                this.timeZoneCBB.DisplayMember = "Name";
                this.timeZoneCBB.ValueMember = "Value";
                this.timeZoneCBB.DataSource = timeZoneDT;
                this.timeZoneCBB.SelectedIndex = 0;
            }

            //显示参数
            JToken param = this.Tag as JToken;
            // Values from Tag override the defaults chosen above; this runs last so that the lists
            // are already bound when the lookup by Value happens.
            if (param != null)
            {
                //解析
                string language = param.Value<string>("Language");
                string timeMode = param.Value<string>("TimeMode");
                string timeZone = param.Value<string>("TimeZone");

                //指定值
                this.languageCBB.SelectedValue = language;
                this.timeModeCBB.SelectedValue = timeMode;
                this.timeZoneCBB.SelectedValue = timeZone;
            }

            //取消屏蔽事件
            this.ShieldEvent = false;
        }

        /// <summary>
        /// 验证用户输入并将界面数据记录到参数对象中
        /// </summary>
        public void Check()
        {
            // SelectedValue is read from the Value column as a string; an unbound list gives null,
            // which is written into Tag as it is.
            string language = this.languageCBB.SelectedValue as string;
            string timeMode = this.timeModeCBB.SelectedValue as string;
            string timeZone = this.timeZoneCBB.SelectedValue as string;

            // Check writes into the very JToken that RenderUI read, so callers see the edits
            // through Tag; nothing is validated and nothing is returned.
            JToken param = this.Tag as JToken;
            if (null != param)
            {
                param["Language"] = language;
                param["TimeMode"] = timeMode;
                param["TimeZone"] = timeZone;
            }
        }

        /// <summary>
        /// 界面释放了相关的资源
        /// </summary>
        public void CloseUI()
        {
            //释放属性
            this.ServerClient = null;
            this.GUIStack = null;
        }

        /// <summary>
        /// 语言下拉列表框的选项发生变化
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void languageCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while RenderUI is filling the lists; the flag is also held during the
            // notification, so a selection change made in reply to OnChanged does not notify
            // again.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //通知界面面板，UI内容发生变化
                Form currentForm = (Form)GUIStack.Peek();
                // The explicit cast above requires the top of the GUI stack to be a Form; only a
                // form implementing ISytavikEditingForm is told about the change.
                ISytavikEditingForm currentEditingForm = currentForm as ISytavikEditingForm;
                if (currentEditingForm != null)
                {
                    currentEditingForm.OnChanged();
                }

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 时间同步模式下拉列表框的选项发生变化
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void timeModeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard and notification as for the language list.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //通知界面面板，UI内容发生变化
                Form currentForm = (Form)GUIStack.Peek();
                ISytavikEditingForm currentEditingForm = currentForm as ISytavikEditingForm;
                if (currentEditingForm != null)
                {
                    currentEditingForm.OnChanged();
                }

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 时区下拉列表框的选项发生变化
        /// </summary>
        /// <param name="sender">触发事件的对象</param>
        /// <param name="e">事件参数</param>
        private void timeZoneCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard and notification as for the language list.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                //通知界面面板，UI内容发生变化
                Form currentForm = (Form)GUIStack.Peek();
                ISytavikEditingForm currentEditingForm = currentForm as ISytavikEditingForm;
                if (currentEditingForm != null)
                {
                    currentEditingForm.OnChanged();
                }

                this.ShieldEvent = false;
            }
        }
    }
}
