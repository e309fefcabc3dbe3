/*
 * Edits the serial-port settings stored in the JToken held in Tag. On Load, RenderUI fills the
 * baud-rate, check-bit, data-bit and stop-bit boxes from four server lists and picks the first
 * entry of each. It then overrides those selections, and fills the timeout and interval boxes,
 * with the values already in Tag. Save runs Check, which validates the selections, applies
 * defaults to timeout and interval, and writes everything back into the Tag object. That object is
 * then sent as an update, and the form closes on success.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Windows.Forms;
using TorvoLin;

namespace PelmeDor.P700.GUI
{
    [AppUIAttribute(Name = "ModBusCOMPortPageForm", Type = typeof(ModBusCOMPortPageForm))]
    public partial class ModBusCOMPortPageForm : Form, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected references used without null checks from Load onward, so they must be set
        /// before the form is shown; CloseUI clears them.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        /// <summary>
        /// 屏蔽事件
        /// </summary>
        private bool ShieldEvent;
        
        /// <summary>
        /// 渲染UI
        /// </summary>
        public void RenderUI()
        {
            // Held during the render so saveBtn_Click ignores clicks until the boxes are filled.
            this.ShieldEvent = true;
            // Clearing first drops the items the designer loaded from resources, so each box holds
            // only what the server returns, and a failed request leaves that box empty.
            this.baudRateCBB.Items.Clear();
            this.checkBitCBB.Items.Clear();
            this.dataBitCBB.Items.Clear();
            this.stopBitCBB.Items.Clear();
            JArray baudrateJArray = null;
            log.Debug("调用配置模块获取串行端口波特率列表");
            ServerClient.CreateRequest("/ModBus/COM/BaudRate/GetBaudRateList", null)
                .Success((Object baudrateListObject) =>
            {
                log.Debug("配置模块成功获取串行端口波特率列表");
                baudrateJArray = baudrateListObject as JArray;
            })
                .Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取串行端口波特率列表");
            })
                .Request();
            // Used only if Success has stored the array by the time Request returns; only each
            // entry's Name is kept, as a plain string item.
            if(baudrateJArray != null && baudrateJArray.Count > 0)
            {
                foreach(JToken baudrateObject in baudrateJArray)
                {
                    string baudrate = baudrateObject.Value<string>("Name");
                    this.baudRateCBB.Items.Add(baudrate);
                }
                this.baudRateCBB.SelectedIndex = 0;
            }
            JArray checkbitJArray = null;
            log.Debug("调用配置模块获取串行端口检验位列表");
            ServerClient.CreateRequest("/COM/CheckBit/GetCheckBitList", null)
                .Success((Object checkbitListObject) =>
            {
                log.Debug("配置模块成功获取串行端口检验位列表");
                checkbitJArray = checkbitListObject as JArray;
            })
                .Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取串行端口检验位列表");
            })
                .Request();
            if (checkbitJArray != null && checkbitJArray.Count > 0)
            {
                foreach (JToken checkbitObject in checkbitJArray)
                {
                    string checkbit = checkbitObject.Value<string>("Name");
                    this.checkBitCBB.Items.Add(checkbit);
                }
                this.checkBitCBB.SelectedIndex = 0;
            }
            JArray databitJArray = null;
            log.Debug("调用配置模块获取串行端口数据位列表");
            ServerClient.CreateRequest("/COM/DataBit/GetDataBitList", null)
                .Success((Object databitListObject) =>
            {
                log.Debug("配置模块获取串行端口数据位列表");
                databitJArray = databitListObject as JArray;
            })
                .Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取串行端口数据位列表");
            })
                .Request();
            if (databitJArray != null && databitJArray.Count > 0)
            {
                foreach (JToken databitObject in databitJArray)
                {
                    string databit = databitObject.Value<string>("Name");
                    this.dataBitCBB.Items.Add(databit);
                }
                this.dataBitCBB.SelectedIndex = 0;
            }
            JArray stopbitJArray = null;
            log.Debug("调用配置模块获取串行端口停止位列表");
            ServerClient.CreateRequest("/COM/StopBit/GetStopBitList", null)
                .Success((Object stopbitListObject) =>
            {
                log.Debug("配置模块成功获取串行端口停止位列表");
                stopbitJArray = stopbitListObject as JArray;
            })
                .Error((Exception ex) =>
            {
                log.Error(ex, "配置模块未能成功获取串行端口停止位列表");
            })
                .Request();
            if (stopbitJArray != null && stopbitJArray.Count > 0)
            {
                foreach (JToken stopbitObject in stopbitJArray)
                {
                    string stopbit = stopbitObject.Value<string>("Name");
                    this.stopBitCBB.Items.Add(stopbit);
                }
                this.stopBitCBB.SelectedIndex = 0;
            }
            // Stored values are matched against the string items, so a value is selected only if
            // it equals a list entry's Name; timeout and interval are copied in as text.
            if(this.Tag is JToken nodeInfo)
            {
                this.baudRateCBB.SelectedItem = nodeInfo.Value<string>("BaudRate");
                this.checkBitCBB.SelectedItem = nodeInfo.Value<string>("CheckBit");
                this.dataBitCBB.SelectedItem = nodeInfo.Value<string>("DataBit");
                this.stopBitCBB.SelectedItem = nodeInfo.Value<string>("StopBit");
                this.timeoutTB.Text = nodeInfo.Value<string>("Timeout");
                this.intervalTB.Text = nodeInfo.Value<string>("Interval");
            }
            this.ShieldEvent = false;
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
        }

        /// <summary>
        /// 检查
        /// </summary>
        private JToken Check()
        {
            // Translated before validation, so LanguageHelper must be set even for valid input;
            // the dialog title comes from the key WarningMessage.
            string baudRateNullMessage = this.LanguageHelper.Translate("${P700.GUI.COM.BaudRateNULL}");
            string checkBitNullMessage = this.LanguageHelper.Translate("${P700.GUI.COM.CheckBitNULL}");
            string dataBitNullMessage = this.LanguageHelper.Translate("${P700.GUI.COM.DataBitNULL}");
            string stopBitNullMessage = this.LanguageHelper.Translate("${P700.GUI.COM.StopBitNULL}");
            string warningMessage = this.LanguageHelper.Translate("WarningMessage");
            log.Debug("检查用户的输入是否正确...");
            JToken data = null;
            string message = null;
            string baudRate = this.baudRateCBB.SelectedItem as string;
            string checkBit = this.checkBitCBB.SelectedItem as string;
            string dataBit = this.dataBitCBB.SelectedItem as string;
            string stopBit = this.stopBitCBB.SelectedItem as string;
            string timeout = this.timeoutTB.Text.Trim();
            string interval = this.intervalTB.Text.Trim();
            // Only the first empty selection is reported, checked in the order baud rate, check
            // bit, data bit, stop bit; timeout and interval are never rejected here.
            if (string.IsNullOrEmpty(baudRate))
            {
                message = baudRateNullMessage;
            }
            else if (string.IsNullOrEmpty(checkBit))
            {
                message = checkBitNullMessage;
            }
            else if (string.IsNullOrEmpty(dataBit))
            {
                message = dataBitNullMessage;
            }
            else if (string.IsNullOrEmpty(stopBit))
            {
                message = stopBitNullMessage;
            }
            else
            {
                // Timeout has a floor of 100, which is also written back to the box: empty or 50
                // becomes 100, while 250 is kept as typed.
                if (string.IsNullOrEmpty(timeout))
                {
                    timeout = "100";
                    this.timeoutTB.Text = timeout;
                }
                else
                {
                    int timeouInt = int.Parse(timeout);
                    if(timeouInt < 100)
                    {
                        timeout = "100";
                        this.timeoutTB.Text = timeout;
                    }
                }
                // An empty interval becomes 0; any other text is passed through as typed.
                if (string.IsNullOrEmpty(interval))
                {
                    interval = "0";
                    this.intervalTB.Text = interval;
                }
                // Writes straight into the Tag object, not a copy, so the form's node info holds
                // the new values as soon as Check passes, before the update is sent. Without a
                // JToken in Tag, data stays null and Check returns null with no dialog.
                data = this.Tag as JToken;
                if (data != null)
                {
                    data["BaudRate"] = baudRate;
                    data["CheckBit"] = checkBit;
                    data["DataBit"] = dataBit;
                    data["StopBit"] = stopBit;
                    data["Timeout"] = timeout;
                    data["Interval"] = interval;
                }
            }
            log.Debug("检查完成");
            if (string.IsNullOrEmpty(message))
            {
                return data;
            }
            else
            {
                MessageBox.Show(message, warningMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>
        /// ShieldEvent is raised while designer setup runs; only saveBtn_Click reads it.
        /// </summary>
        public ModBusCOMPortPageForm()
        {
            this.ShieldEvent = true;
            this.InitializeComponent();
            this.ShieldEvent = false;
        }

        private void ModBusCOMPortPageForm_Load(object sender, EventArgs e)
        {
            this.RenderUI();
        }

        /// <summary>
        /// Closes without sending; values an earlier Check already wrote into Tag are not undone.
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Re-entry guard against clicks during a render or an earlier save; cleared once
            // Request returns.
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;
                JToken data = this.Check();
                if (data != null)
                {
                    log.Debug("调用业务模块修改串行端口");
                    // The whole Tag object is sent as the update; the form closes only on success,
                    // so after an error it stays open with the inputs intact.
                    this.ServerClient.CreateRequest("/Business/ModBus/COM/UpdateCOM", data)
                        .Success((Object _) =>
                    {
                        log.Debug("业务模块成功修改串行端口");
                        this.Close();
                    })
                        .Error((Exception ex) =>
                    {
                        log.Error(ex, "业务模块未能成功修改串行端口");
                    })
                        .Request();
                }
                this.ShieldEvent = false;
            }
        }
    }
}
