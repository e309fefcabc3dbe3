/*
 * Edits a device's Ethernet and serial-port settings, held as a JToken in the form's Tag, and
 * sends them to the server. On load the form pushes itself onto the GUI stack and hands the
 * ETHList and COMList arrays to the two group panels, which fill their own fields; FormClosing
 * pops the stack again. Save validates the Ethernet group, then the serial group, and posts the
 * Tag object on a background thread. The form closes only after the server reports success.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "CM730ConfigurationForm" }, Types = new Type[] { typeof(CM730ConfigurationForm) })]
    public partial class CM730ConfigurationForm : Form, ISytavikEditingForm
    {
        #region appresource
        //服务端调用
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion

        public CM730ConfigurationForm()
        {
            InitializeComponent();
        }

        // Returns the form's Tag as the request body only when both panels pass, otherwise null;
        // if the Ethernet panel fails, the serial panel is not checked at all.
        private JToken Check()
        {
            JToken json = null;
            bool b = true;
            b = ethGroupPanel.Check();
            if (b)
            {
                b = comGroupPanel.Check();
            }

            if (b)
            {
                json = this.Tag as JToken;
            }
            return json;
        }

        #region 加载
        private void CM730ConfigurationForm_Load(object sender, EventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            var device = Tag as JToken;
            if (device != null)
            {
                var ETHList = device["ETHList"] as JArray;
                // A missing or empty list skips Fill, so the Ethernet panel keeps the placeholder
                // array its constructor put in Tag.
                if (ETHList != null && ETHList.Count > 0)//以太网不为空
                {
                    ethGroupPanel.Tag = ETHList;
                    ethGroupPanel.Fill();
                }
                var COMList = device["COMList"] as JArray;
                if (COMList != null && COMList.Count > 0)//通信串口不为空
                {
                    comGroupPanel.Tag = COMList;
                    comGroupPanel.Fill();
                }
            }
        }

        private void CM730ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }
        #endregion

        #region 按钮事件处理
        /// <summary>
        /// 保存
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            var deviceJToken = Check();
            if (deviceJToken != null)
            {
                log.Debug("调用远程任务模块保存设备配置");
                // The request runs off the UI thread, and that thread's UI culture is set from the
                // "Language" service first. On success, Close goes through Invoke because the form
                // must be touched on its own thread; on error only a log entry is written and the
                // form stays open.
                new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient
                        .CreateRequest("/Remote/CM730/UpdateDevice", deviceJToken)
                        .Success((_) =>
                        {
                            log.Debug("远程任务模块成功保存设备配置");
                            Invoke((MethodInvoker)(() =>
                            {
                                Close();
                            }));
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功保存设备配置");
                        })
                        .Request();
                }).Start();
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void OnChanged()
        {
            saveBtn.Enabled = true;
        }
    }
}
