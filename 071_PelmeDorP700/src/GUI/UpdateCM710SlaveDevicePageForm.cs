/*
 * Shows a dialog for editing a CM710 slave device: a hosted CM710SlaveDevicePageControl holds the
 * general settings and an ETHProtocolConfigPanel holds the network settings. RenderUI hands the
 * device JToken from Tag to the page control, loads the device's network list into the panel and
 * pushes the form onto GUIStack. Saving runs Check, which needs both children to validate and then
 * writes their values back into the same Tag token. The update is then sent on a worker thread,
 * and the form closes on success. Every way of closing runs CloseUI, which also closes both
 * children.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using NLog;

using Newtonsoft.Json.Linq;

using TorvoLin;

using PelmeDor.P700.GUI.CM710;

namespace PelmeDor.P700.GUI
{
    [AppUI(Name = "UpdateCM710SlaveDevicePageForm", Type = typeof(UpdateCM710SlaveDevicePageForm))]
    public partial class UpdateCM710SlaveDevicePageForm : Form, IAppUI, IAppUIRender, IAppUICloser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        /// <summary>
        /// Read-only; it returns the panel created by InitializeComponent.
        /// </summary>
        [AppInjection]
        public ETHProtocolConfigPanel ETHConfigPanel
        {
            get
            {
                return this.ethProtocolConfigPanel;
            }
        }

        /// <summary>
        /// RenderUI hosts this control inside topPanel, and its CheckDevice supplies the general
        /// fields for Check.
        /// </summary>
        [AppResource("CM710SlaveDevicePageControl")]
        public CM710SlaveDevicePageControl PageControl;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set during setup and rendering, and from a save click until the form closes or the
        /// update fails, so saveBtn_Click ignores clicks meanwhile.
        /// </summary>
        Boolean ShieldEvent;

        public UpdateCM710SlaveDevicePageForm()
        {
            this.ShieldEvent = true;

            this.InitializeComponent();

            this.ShieldEvent = false;
        }

        public void RenderUI()
        {
            this.ShieldEvent = true;

            if (this.Tag is JToken DeviceJToken)
            {
                String DeviceId = DeviceJToken.Value<String>("Id");

                // Tag is set before the control is added, so the device token is in place when the
                // page control's Load handler renders it.
                this.PageControl.Tag = DeviceJToken;
                this.PageControl.Dock = DockStyle.Fill;
                this.topPanel.Controls.Add(this.PageControl);

                // The panel gets the redundancy flag before it renders the network list.
                Boolean Redundance = DeviceJToken.Value<Boolean>("Redundance");

                this.ethProtocolConfigPanel.Redundancy = Redundance;

                log.Debug("调用数据库模块获取网络配置列表");
                JArray ETHJArray = null;
                ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", DeviceId)
                .Success(ethListObject =>
                {
                    log.Debug("数据库模块成功获取网络配置列表");
                    ETHJArray = ethListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex,"数据库模块未能成功获取网络配置列表");
                })
                .Request();

                // With no network entries the panel is left unrendered.
                if (ETHJArray != null && ETHJArray.Count > 0)
                {
                    this.ethProtocolConfigPanel.Tag = ETHJArray;
                    this.ethProtocolConfigPanel.RenderUI();
                }
            }

            this.ShieldEvent = false;

            this.GUIStack.Push(this);
        }

        public void CloseUI()
        {
            if (this.GUIStack != null)
            {
                this.GUIStack.Pop();
                this.GUIStack = null;
            }

            this.LanguageHelper = null;
            this.ServerClient = null;

            // Each child pops its own GUIStack entry and releases its services in its own CloseUI.
            if (this.PageControl != null)
            {
                this.PageControl.CloseUI();
            }

            if (this.ethProtocolConfigPanel != null)
            {
                this.ethProtocolConfigPanel.CloseUI();
            }
        }

        /// <summary>
        /// Returns the form's Tag token updated with the edits and an ETHList, or null. The panel
        /// check runs only when the device check has passed, so at most one of them warns. If Tag
        /// holds no JToken, the result is null even though both checks passed.
        /// </summary>
        private JToken Check()
        {
            log.Debug("检查用户的输入是否正确...");

            JToken DeviceJToken = null;
            JArray ETHArray = null;

            Boolean Valid = false;

            if (this.PageControl.CheckDevice(out JToken ReturnJToken)
                && this.ethProtocolConfigPanel.CheckETHList(out ETHArray))
            {
                DeviceJToken = this.Tag as JToken;

                if (DeviceJToken != null)
                {
                    // The fields are written into the caller's token itself, so Id and the other
                    // stored fields are kept. The token also holds the edits if the later update
                    // fails.
                    DeviceJToken["Name"] = ReturnJToken["Name"];
                    DeviceJToken["PositionId"] = ReturnJToken["PositionId"];
                    DeviceJToken["PositionName"] = ReturnJToken["PositionName"];
                    DeviceJToken["Protocol"] = ReturnJToken["Protocol"];
                    DeviceJToken["ScanRate"] = ReturnJToken["ScanRate"];
                    DeviceJToken["TCPTimeout"] = ReturnJToken["TCPTimeout"];
                    DeviceJToken["AddrType"] = ReturnJToken["AddrType"];
                    DeviceJToken["ETHList"] = ETHArray;
                    Valid = true;
                }
            }

            log.Debug("检查完成");
            if (Valid)
            {
                return DeviceJToken;
            }
            else
            {
                return null;
            }
        }

        private void UpdateCM710SlaveDevicePageForm_Load(Object sender, EventArgs e)
        {
            this.RenderUI();
        }

        private void UpdateCM710SlaveDevicePageForm_FormClosing(Object sender, FormClosingEventArgs e)
        {
            this.CloseUI();
        }

        private void resetBtn_Click(Object sender, System.EventArgs e)
        {
            // Closes without saving; FormClosing still calls CloseUI.
            this.Close();
        }

        private void saveBtn_Click(Object sender, System.EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.ShieldEvent = true;

                // Nothing is sent when validation fails, and the shield is lowered below so the
                // user can correct the input and retry.
                JToken DeviceJToken = this.Check();

                if (DeviceJToken != null)
                {
                    log.Debug("调用业务模块修改从站设备");
                    // The update request runs on a worker thread so the UI does not block.
                    // ShieldEvent stays set until the form closes or the update fails, so a second
                    // click sends no second update.
                    new Thread(new ThreadStart(() =>
                    {
                        Boolean Updated = false;
                        ServerClient.CreateRequest("/Actuator/Slave/CM710/UpdateDevice", DeviceJToken)
                        .Success(_ =>
                        {
                            Updated = true;
                            log.Debug("业务模块成功修改从站设备");
                        })
                        .Error(ex =>
                        {
                            log.Error(ex,"业务模块未能成功修改从站设备");
                        })
                        .Request();

                        // The close is marshalled to the UI thread through the root GUI. It runs
                        // when the update succeeded; a failed save is shown and the form stays
                        // open with the edits.
                        IGUIStack Stack = this.GUIStack;
                        // GUIStack is read into a local because CloseUI on the UI thread can set
                        // the field to null while the request runs.
                        if (Stack != null)
                        {
                            Stack.RootGUI.Invoke(new MethodInvoker(()=>
                            {
                                // If the form was closed meanwhile, CloseUI has cleared GUIStack
                                // and the result is dropped.
                                if (this.GUIStack != null)
                                {
                                    if (Updated)
                                    {
                                        this.Close();
                                    }
                                    else
                                    {
                                        this.ShieldEvent = false;
                                        MessageBox.Show("修改CM710从站设备失败");
                                    }
                                }
                            }));
                        }

                    })).Start();
                }
                else
                {
                    this.ShieldEvent = false;
                }
            }
        }
    }
}
