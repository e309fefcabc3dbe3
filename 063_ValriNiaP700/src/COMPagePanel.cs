/*
 * Edits the serial settings of one port, held as a JToken in Tag, for either an RS485 or a CAN
 * port as named by its PortTypeName. RenderUI fills the drop-down lists from the event server and
 * selects the values stored in the token. Check validates the user's choices and writes them back
 * into that same token only when every required field is set. ReadOnly locks or unlocks the
 * editable controls for the port type. While ShieldEvent is set, the change handlers stay quiet,
 * so filling controls from code never reports an edit to the top form. Tag must hold the token
 * before RenderUI, ReadOnly or Check can do anything.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "COMPagePanel" },
        Types = new Type[] { typeof(COMPagePanel) })]
    public partial class COMPagePanel : UserControl, IAppUI
    {
        // Class-wide NLog logger that RenderUI uses to record each list request and its outcome.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Set around InitializeComponent and across RenderUI's filling so the SelectedIndexChanged
        // and TextChanged handlers skip their change notice; user input arrives while it is false.
        bool ShieldEvent;

        /// <summary>
        /// 事件服务器引用
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>IO组件的只读状态
        /// </summary>
        bool __ReadOnly;

        /// <summary>
        /// IO组件的只读状态
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            // Returns the stored flag only; it is not read back from the controls.
            get
            {
                return __ReadOnly;
            }
            // Controls change only at the moment this is set, so with no JToken in Tag, or a
            // PortTypeName other than RS485 or CAN, only the flag is kept; set it after Tag is
            // assigned, because RenderUI does not reapply it.
            set
            {
                __ReadOnly = value;
                JToken jToken = Tag as JToken;

                if (jToken != null)
                {
                    string portTypeName = jToken.Value<string>("PortTypeName");

                    if (portTypeName == "RS485")
                    {
                        // RS485 uses all four lists plus the timeout; the lists are locked through
                        // Enabled, the timeout box through its own ReadOnly.
                        baudrateCBB.Enabled = !__ReadOnly;
                        databitCBB.Enabled = !__ReadOnly;
                        checkbitCBB.Enabled = !__ReadOnly;
                        stopbitCBB.Enabled = !__ReadOnly;
                        timeoutTB.ReadOnly = __ReadOnly;
                    }
                    else if (portTypeName == "CAN")
                    {
                        // CAN has only a baud rate and a timeout; the other three lists are not
                        // touched here, since RenderUI disables them for CAN.
                        baudrateCBB.Enabled = !__ReadOnly;
                        timeoutTB.ReadOnly = __ReadOnly;
                    }
                    else
                    {
                    }
                }
            }
        }

        /// <summary>页面显示函数
        /// </summary>
        public void RenderUI()
        {
            // Nothing is rendered without a server client, so a call after CloseUI leaves the
            // controls as they were.
            if (ServerClient != null)
            {
                // Raised before the lists are cleared, because clearing and setting SelectedItem
                // can raise SelectedIndexChanged, and those changes must not mark the form as
                // edited.
                ShieldEvent = true;
                // Lists are emptied on every call, so rendering again never duplicates entries; a
                // list whose request fails stays empty.
                baudrateCBB.Items.Clear();
                databitCBB.Items.Clear();
                checkbitCBB.Items.Clear();
                stopbitCBB.Items.Clear();
                JToken jToken = Tag as JToken;

                if (jToken != null)
                {
                    string portTypeName = jToken.Value<string>("PortTypeName");

                    if (portTypeName == "RS485")
                    {
                        portNameTB.Text = jToken.Value<string>("Name");
                        log.Debug("调用配置模块获取波特率列表");
                        JArray baudrateJArray = null;

                        // The result is read right after Request returns, and baudrateJArray is
                        // set only inside the Success callback, so if that callback has not run by
                        // then, or its object is not a JArray, the list stays empty and nothing is
                        // selected; errors are logged, not rethrown.
                        ServerClient.CreateRequest("/COM/BaudRate/GetBaudRateList", null)
                                    .Success(baudrateListObject =>
                                    {
                                        log.Debug("配置模块成功获取波特率列表");
                                        baudrateJArray = baudrateListObject as JArray;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取波特率列表");
                                    })
                                    .Request();

                        // Each entry's "Name" string becomes the display text, and the stored
                        // BaudRate string is matched against those names: stored "B" with names
                        // "A" and "B" selects the second entry.
                        if (baudrateJArray != null && baudrateJArray.Count > 0)
                        {
                            foreach (var item in baudrateJArray)
                            {
                                baudrateCBB.Items.Add(item.Value<string>("Name"));
                            }


                            baudrateCBB.SelectedItem = jToken.Value<string>("BaudRate");
                        }

                        log.Debug("调用配置模块获取串行端口的数据位列表");
                        JArray databitJArray = null;

                        // Same request pattern as the baud rate list, here for data bits; the
                        // check-bit and stop-bit lists below follow it too.
                        ServerClient.CreateRequest("/COM/DataBit/GetDataBitList", null)
                                    .Success(databitListObject =>
                                    {
                                        log.Debug("配置模块成功获取串行端口的数据位列表");
                                        databitJArray = databitListObject as JArray;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取串行端口的数据位列表");
                                    })
                                    .Request();

                        if (databitJArray != null && databitJArray.Count > 0)
                        {
                            foreach (var item in databitJArray)
                            {
                                databitCBB.Items.Add(item.Value<string>("Name"));
                            }


                            databitCBB.SelectedItem = jToken.Value<string>("DataBit");
                        }

                        log.Debug("调用配置模块获取串行端口的校验位列表");
                        JArray checkbitJArray = null;

                        ServerClient.CreateRequest("/COM/CheckBit/GetCheckBitList", null)
                                    .Success(checkbitListObject =>
                                    {
                                        log.Debug("配置模块成功获取串行端口的校验位列表");
                                        checkbitJArray = checkbitListObject as JArray;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取串行端口的校验位列表");
                                    })
                                    .Request();

                        if (checkbitJArray != null && checkbitJArray.Count > 0)
                        {
                            foreach (var item in checkbitJArray)
                            {
                                checkbitCBB.Items.Add(item.Value<string>("Name"));
                            }


                            checkbitCBB.SelectedItem = jToken.Value<string>("CheckBit");
                        }

                        log.Debug("调用配置模块获取串行端口的停止位列表");
                        JArray stopbitJArray = null;

                        ServerClient.CreateRequest("/COM/StopBit/GetStopBitList", null)
                                    .Success(stopbitListObject =>
                                    {
                                        log.Debug("配置模块成功获取串行端口的停止位列表");
                                        stopbitJArray = stopbitListObject as JArray;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取串行端口的停止位列表");
                                    })
                                    .Request();

                        if (stopbitJArray != null && stopbitJArray.Count > 0)
                        {
                            foreach (var item in stopbitJArray)
                            {
                                stopbitCBB.Items.Add(item.Value<string>("Name"));
                            }


                            stopbitCBB.SelectedItem = jToken.Value<string>("StopBit");
                        }

                        // The timeout is shown as the stored text; Check trims it before saving it
                        // back.
                        timeoutTB.Text = jToken.Value<string>("Timeout");
                    }
                    else if (portTypeName == "CAN")
                    {
                        portNameTB.Text = jToken.Value<string>("Name");
                        log.Debug("调用配置模块获取波特率列表");
                        JArray baudrateJArray = null;

                        // CAN baud rates come from their own endpoint, separate from the RS485
                        // list, but fill the same baudrateCBB.
                        ServerClient.CreateRequest("/COM/CAN/BaudRate/GetBaudRateList", null)
                                    .Success(baudrateListObject =>
                                    {
                                        log.Debug("配置模块成功获取波特率列表");
                                        baudrateJArray = baudrateListObject as JArray;
                                    })
                                    .Error(ex =>
                                    {
                                        log.Error(ex, "配置模块未能成功获取波特率列表");
                                    })
                                    .Request();

                        if (baudrateJArray != null && baudrateJArray.Count > 0)
                        {
                            foreach (var item in baudrateJArray)
                            {
                                baudrateCBB.Items.Add(item.Value<string>("Name"));
                            }


                            baudrateCBB.SelectedItem = jToken.Value<string>("BaudRate");
                        }

                        // The three RS485-only lists stay empty for CAN and are disabled so they
                        // cannot be opened; Check ignores them for CAN.
                        databitCBB.Enabled = false;
                        checkbitCBB.Enabled = false;
                        stopbitCBB.Enabled = false;

                        timeoutTB.Text = jToken.Value<string>("Timeout");
                    }
                    else
                    {
                    }
                }

                // Cleared only once all filling is done, so only later user changes report to the
                // form; also reached when Tag holds no JToken.
                ShieldEvent = false;
            }
        }

        public void CloseUI()
        {
            // After this, RenderUI returns at once until ServerClient is assigned again.
            ServerClient = null;
        }

        public COMPagePanel()
        {
            // The handlers are wired inside InitializeComponent, so the shield covers any event
            // its setup could raise.
            ShieldEvent = true;

            InitializeComponent();
            ShieldEvent = false;
        }

        // Returns true without touching anything when Tag holds no JToken or the port type is
        // neither RS485 nor CAN.
        public bool Check()
        {
            bool result = true;
            JToken jToken = Tag as JToken;

            if (jToken != null)
            {
                // All six texts are translated up front through the LanguageHelper service, even
                // though at most one message is shown.
                string messageType = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string baudrateNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.BaudRateNULL}");
                string databitNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.DataBitNULL}");
                string checkbitNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.CheckBitNULL}");
                string stopbitNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.StopBitNULL}");
                string timeoutNULLMessage = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.TimeoutNULL}");
                string message = null;
                string portTypeName = jToken.Value<string>("PortTypeName");

                if (portTypeName == "RS485")
                {
                    string selectedBaudrate = baudrateCBB.SelectedItem as string;
                    string selectedDatabit = databitCBB.SelectedItem as string;
                    string selectedChechbit = checkbitCBB.SelectedItem as string;
                    string selectedStopbit = stopbitCBB.SelectedItem as string;
                    string selectedTimeout = timeoutTB.Text.Trim();

                    // Fields are tested in a fixed order and the first empty one wins: with a baud
                    // rate chosen but no data bit, result turns false with the data-bit message,
                    // and the later tests are skipped because each sits behind if (result).
                    if (selectedBaudrate == null || selectedBaudrate.Length < 1)
                    {
                        result = false;
                        message = baudrateNULLMessage;
                    }

                    if (result)
                    {
                        if (selectedDatabit == null || selectedDatabit.Length < 1)
                        {
                            result = false;
                            message = databitNULLMessage;
                        }
                    }

                    if (result)
                    {
                        if (selectedChechbit == null || selectedChechbit.Length < 1)
                        {
                            result = false;
                            message = checkbitNULLMessage;
                        }
                    }

                    if (result)
                    {
                        if (selectedStopbit == null || selectedStopbit.Length < 1)
                        {
                            result = false;
                            message = stopbitNULLMessage;
                        }
                    }

                    if (result)
                    {
                        if (selectedTimeout == null || selectedTimeout.Length < 1)
                        {
                            result = false;
                            message = timeoutNULLMessage;
                        }
                    }

                    // The token is updated only when every field passed, so a failed check leaves
                    // Tag unchanged; values are stored as strings, the timeout trimmed.
                    if (result)
                    {
                        jToken["BaudRate"] = selectedBaudrate;
                        jToken["DataBit"] = selectedDatabit;
                        jToken["CheckBit"] = selectedChechbit;
                        jToken["StopBit"] = selectedStopbit;
                        jToken["Timeout"] = selectedTimeout;
                    }
                }
                else if (portTypeName == "CAN")
                {
                    string selectedBaudrate = baudrateCBB.SelectedItem as string;
                    string selectedTimeout = timeoutTB.Text.Trim();

                    // Same first-failure order for CAN, over baud rate and timeout only.
                    if (selectedBaudrate == null || selectedBaudrate.Length < 1)
                    {
                        result = false;
                        message = baudrateNULLMessage;
                    }

                    if (result)
                    {
                        if (selectedTimeout == null || selectedTimeout.Length < 1)
                        {
                            result = false;
                            message = timeoutNULLMessage;
                        }
                    }

                    if (result)
                    {
                        jToken["BaudRate"] = selectedBaudrate;
                        jToken["Timeout"] = selectedTimeout;
                    }
                }
                else
                {
                }

                // A message exists only when a test failed, so success shows nothing; the box is
                // owned by whatever sits on top of the GUIStack.
                if (message != null && message.Length > 0)
                {
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), message, messageType, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return result;
        }

        // Filters typed keys: digits, Enter ('\r') and Backspace (char 8) pass, and every other
        // key is swallowed by setting Handled.
        private void timeoutTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsNumber(e.KeyChar) && e.KeyChar != '\r' && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '0')
            {
                // A '0' is refused only when the box holds exactly "0", so a lone zero cannot be
                // doubled, while text such as "1" still accepts a zero.
                string str = timeoutTB.Text;

                if (str != null && str.Length > 0)
                {
                    if (str == "0")
                    {
                        e.Handled = true;
                    }
                }
            }
            else
            {
                // Any other allowed key on a lone "0" first clears the box, so typing 5 there
                // leaves "5"; the clearing raises TextChanged, which reports an edit when not
                // shielded.
                string str = timeoutTB.Text;

                if (str != null && str.Length > 0)
                {
                    if (str == "0")
                    {
                        timeoutTB.Text = "";
                    }
                }
            }
        }

        // Each list and the timeout box tell the top form that something changed, if it is an
        // ISytavikEditingForm. Other forms get no notice.
        private void baudrateCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ShieldEvent filters out selection changes made by construction or RenderUI; the form
            // is looked up on each change, so it is whatever is on top of the GUIStack at that
            // moment.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm sytavikEditingForm = form as ISytavikEditingForm;
                if (sytavikEditingForm != null)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        private void databitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same notice as the baud rate handler, for the data bit list.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm sytavikEditingForm = form as ISytavikEditingForm;
                if (sytavikEditingForm != null)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        private void checkbitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same notice as the baud rate handler, for the check bit list.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm sytavikEditingForm = form as ISytavikEditingForm;
                if (sytavikEditingForm != null)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        private void stopbitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same notice as the baud rate handler, for the stop bit list.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm sytavikEditingForm = form as ISytavikEditingForm;
                if (sytavikEditingForm != null)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }

        private void timeoutTB_TextChanged(object sender, EventArgs e)
        {
            // Fires on typing and also when KeyPress clears a lone "0", so that clearing counts as
            // an edit too.
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm sytavikEditingForm = form as ISytavikEditingForm;
                if (sytavikEditingForm != null)
                {
                    sytavikEditingForm.OnChanged();
                }
            }
        }
    }
}
