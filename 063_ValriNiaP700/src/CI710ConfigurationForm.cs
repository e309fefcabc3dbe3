/*
 * Edits one device's settings held in a JToken passed in through Tag: Ethernet ports, serial
 * ports, redundancy and two bus modes. On load the form pushes itself onto the GUI stack, fills
 * the child panels from the token and asks the server for the bus mode lists and the current
 * selections. ShieldEvent stays true while controls are filled, so programmatic changes do not
 * enable the save button; later user changes do. Save runs Check, which writes the controls back
 * into the same Tag token, then sends it to the server on a worker thread. Closing pops the GUI
 * stack, so Load and FormClosing must stay paired.
 */
namespace ValriNia.P700
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Mimevan.Tools.UI.Local;
    using Newtonsoft.Json.Linq;
    using NLog;

    /// <summary>
    /// CI710配置窗体。
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1649:FileHeaderFileNameDocumentationMustMatchFileName", Justification = "Reviewed.")]
    [AppUI(Names = new[] { "CI710ConfigurationForm" }, Types = new[] { typeof(CI710ConfigurationForm) })]
    public partial class CI710ConfigurationForm : Form, ISytavikEditingForm
    {
        /// <summary>
        /// 日志。
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 防止触发事件。
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// 服务端客户端。
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 初始化CI710配置窗体实例。
        /// </summary>
        public CI710ConfigurationForm()
        {
            // Shielding events while the designer sets up controls stops the handlers from
            // enabling the save button during construction.
            this.ShieldEvent = true;

            this.InitializeComponent();

            this.ShieldEvent = false;
        }

        /// <summary>
        /// Gets or sets COM组面板。
        /// </summary>
        [AppInjection]
        public COMGroupPanel COMGroupPanel
        {
            // The setter only replaces the field; Load, Check and the designer layout all reach
            // the COM panel through this same field.
            get
            {
                return this.comGroupPanel;
            }

            set
            {
                this.comGroupPanel = value;
            }
        }

        /// <summary>
        /// 值改变事件处理。
        /// </summary>
        public void OnChanged()
        {
            // This is called by child panels through ISytavikEditingForm. It only enables saving
            // and never disables it.
            this.saveBtn.Enabled = true;
        }

        /// <summary>
        /// 检查数据。
        /// </summary>
        /// <returns>设备JToken。</returns>
        private JToken Check()
        {
            // Returns null when either child panel rejects its data; otherwise it returns the
            // form's own Tag token, updated in place, so the caller sends the same object that
            // Load read from.
            JToken result = null;
            bool flag = true;
            BusModeView extendBusModeView = this.extendBusModeCBB.SelectedItem as BusModeView;
            BusModeView backPanelBusModeView = this.backPanelBusModeCBB.SelectedItem as BusModeView;
            // With no extended bus mode selected, SlaveMode is written as "TCP". This happens when
            // the server list was empty or failed to load, because the combo box then has no
            // items.
            if (extendBusModeView == null)
            {
                extendBusModeView = new BusModeView();
                extendBusModeView.Value = "TCP";
            }

            // 对数据进行错误检查。
            flag = this.ethGroupPanel.Check();

            // The COM panel is checked only when the Ethernet panel passes, so validation stops at
            // the first panel that fails.
            if (flag)
            {
                flag = this.comGroupPanel.Check();
            }

            if (flag)
            {
                // 获取窗体设置。
                result = this.Tag as JToken;

                result["Redundance"] = this.redundanceCBB.Checked;
                result["SlaveMode"] = extendBusModeView.Value;
                // When no back panel mode is selected, BackPlaneMode is not written, and the token
                // keeps whatever value it had on load.
                if (backPanelBusModeView != null)
                {
                    result["BackPlaneMode"] = backPanelBusModeView.Value;
                }
            }

            return result;
        }

        #region 事件函数
        /// <summary>
        /// 窗体载入事件处理。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void CI710ConfigurationForm_Load(object sender, EventArgs e)
        {
            // The form must be on top of the GUI stack before the child panels run, since they
            // look up the top form to report edits and to own their message boxes.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

            // 获取窗体设置。
            JToken item = this.Tag as JToken;
            if (item != null)
            {
                // Everything filled from here down to the host check is treated as initial state,
                // not as a user edit.
                this.ShieldEvent = true;

                // 获取ETH初始化的设置。
                JArray ethList = item["ETHList"] as JArray;
                // A missing or empty list leaves that panel without a Tag, so it is not filled.
                if (ethList != null && ethList.Count > 0)
                {
                    this.ethGroupPanel.Tag = ethList;
                    this.ethGroupPanel.Fill();
                }

                // 获取COM初始化的设置。
                JArray comList = item["COMList"] as JArray;
                if (comList != null && comList.Count > 0)
                {
                    this.comGroupPanel.Tag = comList;
                    this.comGroupPanel.Fill();
                }

                // 填写冗余状态。
                this.redundanceCBB.Checked = item.Value<bool>("Redundance");

                // The list is read right after Request returns, so the combo box is filled only if
                // the Success callback has already stored the result by then; on error only a log
                // entry is written and the box stays empty.
                log.Debug("调用配置模块获取扩展总线模式列表");
                List<BusModeView> extendBusModeList = null;
                this.ServerClient.CreateRequest("/BusMode/Extend/GetBusModeList", null)
                .Success(extendBusModeListObject =>
                {
                    log.Debug("配置模块成功获取扩展总线模式列表");
                    JArray jArray = extendBusModeListObject as JArray;
                    if (jArray != null && jArray.Count > 0)
                    {
                        extendBusModeList = jArray.ToObject<List<BusModeView>>();
                    }
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取扩展总线模式列表");
                }).Request();
                if (extendBusModeList != null && extendBusModeList.Count > 0)
                {
                    foreach (BusModeView busModeView in extendBusModeList)
                    {
                        // Each item is inserted at its OrderNumber, so the combo index equals
                        // OrderNumber. Each OrderNumber must not exceed the count already
                        // inserted; for example, values 0, 1, 2 arriving in that order land at
                        // indexes 0, 1, 2.
                        this.extendBusModeCBB.Items.Insert(busModeView.OrderNumber, busModeView);
                    }

                    log.Debug("调用配置模块获取扩展总线模式");
                    JToken extendBusModeJToken = null;
                    this.ServerClient.CreateRequest("/BusMode/Extend/GetBusModeByValue", item.Value<string>("SlaveMode"))
                    .Success(extendBusModeObject =>
                    {
                        log.Debug("配置模块成功获取扩展总线模式");
                        extendBusModeJToken = extendBusModeObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取扩展总线模式");
                    }).Request();
                    if (extendBusModeJToken != null)
                    {
                        // Selection works because of the insertion rule above: an OrderNumber of 2
                        // selects combo index 2, which holds the mode whose OrderNumber is 2.
                        this.extendBusModeCBB.SelectedIndex = extendBusModeJToken.Value<int>("OrderNumber");
                    }
                    else
                    {
                        // If the current SlaveMode is not found, the first mode in the list is
                        // selected.
                        this.extendBusModeCBB.SelectedIndex = 0;
                    }
                }

                // Unlike the extended list, the back panel list has no fallback selection when the
                // current mode is not found.
                log.Debug("调用配置模块获取背板总线模式列表");
                List<BusModeView> backPanelBusModeList = null;
                this.ServerClient.CreateRequest("/BusMode/BackPanel/GetBusModeList", null)
                .Success(backPanelBusModeListObject =>
                {
                    log.Debug("配置模块成功获取背板总线模式列表");
                    JArray jArray = backPanelBusModeListObject as JArray;
                    if (jArray != null && jArray.Count > 0)
                    {
                        backPanelBusModeList = jArray.ToObject<List<BusModeView>>();
                    }
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取背板总线模式列表");
                }).Request();
                if (backPanelBusModeList != null && backPanelBusModeList.Count > 0)
                {
                    foreach (BusModeView busModeView in backPanelBusModeList)
                    {
                        this.backPanelBusModeCBB.Items.Insert(busModeView.OrderNumber, busModeView);
                    }

                    log.Debug("调用配置模块获取背板通信模式");
                    JToken backPanelBusModeJToken = null;
                    this.ServerClient.CreateRequest("/BusMode/BackPanel/GetBusModeByValue", item.Value<string>("BackPlaneMode"))
                    .Success(backPanelBusModeObject =>
                    {
                        log.Debug("配置模块成功获取背板通信模式");
                        backPanelBusModeJToken = backPanelBusModeObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "配置模块未能成功获取背板通信模式");
                    }).Request();
                    if (backPanelBusModeJToken != null)
                    {
                        this.backPanelBusModeCBB.SelectedIndex = backPanelBusModeJToken.Value<int>("OrderNumber");
                    }
                }

                // 设备是否是Host角色。
                bool host = item.Value<bool>("IsHost");
                // A device that is not the host keeps only its Ethernet settings editable; the
                // serial ports, redundancy and both bus modes are locked.
                if (!host)
                {
                    this.comGroupPanel.ReadOnly = true;
                    this.redundanceCBB.Enabled = false;
                    this.extendBusModeCBB.Enabled = false;
                    this.backPanelBusModeCBB.Enabled = false;
                }

                this.ShieldEvent = false;
            }
        }

        /// <summary>
        /// 窗体闭合事件处理。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void CI710ConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pops the entry that Load pushed. Clearing ServerClient releases the injected client
            // when the form closes.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();

            this.ServerClient = null;
        }

        /// <summary>
        /// 保存按钮事件处理。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // A failed Check has already informed the user through the child panel, so nothing
            // more happens here.
            JToken deviceJToken = this.Check();
            if (deviceJToken != null)
            {
                log.Debug("调用远程任务模块保存设备配置");
                // The request runs off the UI thread so the form stays responsive while the device
                // is updated.
                new Thread(new ThreadStart(() =>
                {
                    // The new thread does not take its UI culture from the form, so it is set from
                    // the application's Language service for any text produced during the request.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    this.ServerClient.CreateRequest("/Remote/CI710/UpdateDevice", deviceJToken)
                    .Success(_ =>
                    {
                        log.Debug("远程任务模块成功保存设备配置");
                        // The close must be marshalled back to the UI thread. On error the form stays
                        // open and the failure is only logged. The modal form ends by its result
                        // (what Close does to a modal form): under Mono a Close is lost while the
                        // task's modal page disables it.
                        this.Invoke(new MethodInvoker(() =>
                        {
                            this.DialogResult = DialogResult.Cancel;
                        }));
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功保存设备配置");
                    }).Request();
                })).Start();
            }
        }

        /// <summary>
        /// 重置点击事件。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void resetBtn_Click(object sender, EventArgs e)
        {
            // Closes without calling Check, so nothing is sent to the server; FormClosing still
            // pops the GUI stack.
            this.Close();
        }

        /// <summary>
        /// 扩展总线模式更改。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void extendBusModeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The three change handlers share this rule: a change made while events are shielded
            // is initial state, and only a later change enables saving.
            if (!this.ShieldEvent)
            {
                this.saveBtn.Enabled = true;
            }
        }

        /// <summary>
        /// 背板总线模式更改。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void backPanelBusModeCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.saveBtn.Enabled = true;
            }
        }

        /// <summary>
        /// 冗余状态更改。
        /// </summary>
        /// <param name="sender">事件源。</param>
        /// <param name="e">事件参数。</param>
        private void redundanceCBB_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.ShieldEvent)
            {
                this.saveBtn.Enabled = true;
            }
        }
        #endregion
    }
}
