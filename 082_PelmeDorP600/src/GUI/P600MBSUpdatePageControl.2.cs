/*
 * Edits one MBS inside a host form. RenderUI copies fields from the JToken placed in Tag into the
 * inputs and keeps Id and ParentId on MBSIdTextBox.Tag. Check validates the name and turns the
 * current inputs back into a JSON packet. Check reads MBSIdTextBox.Tag, so RenderUI must have run
 * with a JToken Tag first. Validation failures surface as thrown exceptions carrying the message
 * text. The communication combo box holds a fixed list of six port names, filled at construction
 * and again on every drop-down.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Excel.Local;
using Newtonsoft.Json.Serialization;
using System.ComponentModel;
using Mimevan.Tools.DataFormat.Local;
using TorvoLin;

namespace PelmeDor.P600.GUI
{
    /// <summary>
    /// P600创建MBS页面
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "P600MBSUpdatePageControl", Type = typeof(P600MBSUpdatePageControl))]
    public partial class P600MBSUpdatePageControl : UserControl, IAppUI, IAppUICloser
    {
        // 日志对象
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// MBS事务对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 初始化标准
        /// </summary>
        public P600MBSUpdatePageControl()
        {
            //客户区设置
            base.SetStyle(ControlStyles.DoubleBuffer, true);
            // AllPaintingInWmPaint and UserPaint together with DoubleBuffer make the control draw
            // itself through one off-screen buffer, which avoids flicker.
            base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.UserPaint, true);

            InitializeComponent();

            // 通讯接口
            communicationComBox.HandleDestroyed += new EventHandler((sender, e) => {
                // Items are cleared when the combo box's window handle is destroyed.
                communicationComBox.Items.Clear();
            });
            communicationComBox.DropDown += new EventHandler(communicationComBox_DropDown); 
            // 通讯接口文件
            communicationComBox.Items.Add("COM1"); 
            communicationComBox.Items.Add("COM2");
            communicationComBox.Items.Add("COM3");
            communicationComBox.Items.Add("COM4");
            communicationComBox.Items.Add("COM5");
            communicationComBox.Items.Add("COM6");
            // Index 0 is valid only because the six items were just added; it selects COM1.
            communicationComBox.SelectedIndex = 0;
        }

        #region "基本方法"
        /// <summary>
        /// 渲染用户界面
        /// </summary>
        public void RenderUI()
        {
            // If Tag is not a JToken, no field is filled and MBSIdTextBox.Tag stays unset.
            if(this.Tag is JToken json)
            {
                // Only the two ids are kept, so that Check can write them back into the packet.
                JToken param = new JObject {
                    {
                        "Id",
                        json.Value<string>("Id")
                    },
                    {
                        "ParentId",
                        json.Value<string>("ParentId")
                    }
                };

                MBSIdTextBox.Tag = param;
                // The id box shows the ParentId, not the MBS Id.
                MBSIdTextBox.Text = json.Value<string>("ParentId");
                MBSNameTextBox.Text = json.Value<string>("GlobalName");
                MBSDescriptionTextBox.Text = json.Value<string>("GlobalDescription");
                MBSEnabledCheckBox.Checked = json.Value<bool>("Enable");
                // Value<string> turns a numeric JSON value into its text, e.g. 100 becomes "100".
                DelayTimeTextBox.Text = json.Value<string>("DelayTime");
                TimeoutTextBox.Text = json.Value<string>("Timeout");
            }
        }

        /// <summary>
        /// 关闭用户界面
        /// </summary>
        public void CloseUI()
        {
        }
        #endregion

        /// <summary>
        /// mbs项目获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MBSNameTextBox_GotFocus(object sender, EventArgs e)
        {
            // Each GotFocus handler selects the whole text so typing replaces the value.
            MBSNameTextBox.SelectAll();
        }

        /// <summary>
        /// mbs描述获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MBSDescriptionTextBox_GotFocus(object sender, EventArgs e)
        {
            MBSDescriptionTextBox.SelectAll();
        }

        /// <summary>
        /// 延迟时间获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayTimeTextBox_GotFocus(object sender, EventArgs e)
        {
            DelayTimeTextBox.SelectAll();
        }

        /// <summary>
        /// 超时获得焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeoutTextBox_GotFocus(object sender, EventArgs e)
        {
            TimeoutTextBox.SelectAll();
        }

        /// <summary>
        /// 通讯接口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void communicationComBox_DropDown(object sender, EventArgs e)
        {
            // Clearing and re-adding rebuilds the same six entries each time the list opens;
            // clearing also resets the selection to none.
            communicationComBox.Items.Clear();
            communicationComBox.Items.Add("COM1");
            communicationComBox.Items.Add("COM2");
            communicationComBox.Items.Add("COM3");
            communicationComBox.Items.Add("COM4");
            communicationComBox.Items.Add("COM5");
            communicationComBox.Items.Add("COM6");
        }
        /// <summary>
        /// 检查修改的内容是否符合规则
        /// </summary>
        public JToken Check()
        {
            JToken resultToken = null;

            // An empty name is rejected before the pattern check runs.
            if (string.IsNullOrEmpty(MBSNameTextBox.Text))
            {
                throw new Exception("名称不能为空");
            }
            // A false result from RegexFormat.RegexIntCountString with the limit 8 rejects the
            // name.
            if (RegexFormat.RegexIntCountString(MBSNameTextBox.Text, 8)== false)
            {
                throw new Exception("名称使用8位以内的数字和字母组成");
            }
            JToken packet = JToken.Parse("{}");
            // MBSIdTextBox.Tag comes from RenderUI; without it the as cast gives null and this
            // line throws.
            packet["Id"] = JToken.FromObject((MBSIdTextBox.Tag as JToken).Value<string>("Id"));
            packet["Enable"] = JToken.FromObject(MBSEnabledCheckBox.Checked);
            packet["GlobalName"] = JToken.FromObject(MBSNameTextBox.Text);
            packet["GlobalDescription"] = JToken.FromObject(MBSDescriptionTextBox.Text);
            // Position is filled from the ParentId kept by RenderUI.
            packet["Position"] = JToken.FromObject((MBSIdTextBox.Tag as JToken).Value<string>("ParentId"));
            // DelayTime and Timeout are sent as raw text, without validation.
            packet["DelayTime"] = JToken.FromObject(DelayTimeTextBox.Text);
            packet["Timeout"] = JToken.FromObject(TimeoutTextBox.Text);
            // Check either returns this new packet or throws; it never returns null.
            resultToken = packet;
            return resultToken;
        }
    }
}
