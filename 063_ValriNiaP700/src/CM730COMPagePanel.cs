/*
 * Edits one serial-port record held as a JToken in Tag. RenderUI fills the four drop-down lists
 * from server requests and selects the record's stored values. Check validates the selections and
 * writes them back into the record, and ReadOnly toggles whether the fields can be edited.
 * ShieldEvent is raised while the constructor and RenderUI change the controls, so the change
 * handlers do not report those updates; user edits notify the editing form on top of the GUI
 * stack. RenderUI has an effect only once Tag is set and ServerClient is present.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "CM730COMPagePanel" }, Types = new Type[] { typeof(CM730COMPagePanel) })]
    public partial class CM730COMPagePanel : UserControl, IAppUI
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        // True while controls are being filled by code. Every change handler below checks it and
        // stays silent while it is set.
        private bool ShieldEvent;

        public CM730COMPagePanel()
        {
            // Keeps any change events raised while the designer code builds the controls from
            // being reported as user edits.
            ShieldEvent = true;
            InitializeComponent();
            ShieldEvent = false;
        }

        private bool __ReadOnly;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return __ReadOnly;
            }
            set
            {
                __ReadOnly = value;
                // The edit controls change only when Tag already holds a JToken; otherwise just
                // the flag is stored. RenderUI does not reapply it, so to lock the fields, set
                // ReadOnly after Tag. The port name box is not touched here because the designer
                // makes it read-only permanently.
                JToken jToken = Tag as JToken;
                if (jToken != null)
                {
                    this.baudrateCBB.Enabled = !__ReadOnly;
                    this.databitCBB.Enabled = !__ReadOnly;
                    this.checkbitCBB.Enabled = !__ReadOnly;
                    this.stopbitCBB.Enabled = !__ReadOnly;
                    this.timeoutTB.ReadOnly = __ReadOnly;
                }
            }
        }

        // Injected client used for the list requests. RenderUI does nothing while it is null, and
        // CloseUI clears it.
        [AppResource]
        public IEventServerClient ServerClient;

        public void RenderUI()
        {
            if (ServerClient != null)
            {
                // Clearing Items and setting SelectedItem can fire SelectedIndexChanged. The flag
                // keeps those changes from marking the form as edited.
                ShieldEvent = true;
                // The lists are cleared before the Tag check, so a Tag that is not a JToken leaves
                // all four lists empty.
                this.baudrateCBB.Items.Clear();
                this.databitCBB.Items.Clear();
                this.checkbitCBB.Items.Clear();
                this.stopbitCBB.Items.Clear();
                JToken jToken = Tag as JToken;
                if (jToken != null)
                {
                    this.portNameTB.Text = jToken.Value<string>("Name");
                    
                    log.Debug("调用配置模块获取波特率列表");
                    JArray baudrateJArray = null;
                    // The Success callback stores the result in a local, which is read right after
                    // Request() returns. Only a list delivered by then fills the box; on error the
                    // failure is logged and the box stays empty.
                    ServerClient
                        .CreateRequest("/CM730/COM/BaudRate/GetBaudRateList", null)
                        .Success((baudrateListObject) =>
                        {
                            log.Debug("配置模块成功获取波特率列表");
                            baudrateJArray = baudrateListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取波特率列表");
                        }).Request();
                    // A null result, a result that is not an array, or an empty array leaves the
                    // list empty with nothing selected.
                    if (baudrateJArray != null)
                    {
                        if (baudrateJArray.Count > 0)
                        {
                            foreach (JToken baudrate in baudrateJArray)
                            {
                                // Only each entry's Name string is shown, and that string is what
                                // Check later writes back.
                                this.baudrateCBB.Items.Add(baudrate.Value<string>("Name"));
                            }
                            // The stored string is matched by value against the added names. For
                            // example, stored "9600" selects the entry named "9600" if one was
                            // added.
                            this.baudrateCBB.SelectedItem = jToken.Value<string>("BaudRate");
                        }
                    }

                    // The data bit, check bit and stop bit lists follow the same request, fill and
                    // select steps as the baud rate, each with its own request path and record
                    // key.
                    log.Debug("调用配置模块获取串行端口的数据位列表");
                    JArray databitJArray = null;
                    ServerClient
                        .CreateRequest("/COM/DataBit/GetDataBitList", null)
                        .Success((databitListObject) =>
                        {
                            log.Debug("配置模块成功获取串行端口的数据位列表");
                            databitJArray = databitListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的数据位列表");
                        }).Request();
                    if (databitJArray != null)
                    {
                        if (databitJArray.Count > 0)
                        {
                            foreach (JToken databit in databitJArray)
                            {
                                this.databitCBB.Items.Add(databit.Value<string>("Name"));
                            }
                            this.databitCBB.SelectedItem = jToken.Value<string>("DataBit");
                        }
                    }

                    log.Debug("调用配置模块获取串行端口的校验位列表");
                    JArray checkbitJArray = null;
                    ServerClient
                        .CreateRequest("/COM/CheckBit/GetCheckBitList", null)
                        .Success((checkbitListObject) =>
                        {
                            log.Debug("配置模块成功获取串行端口的校验位列表");
                            checkbitJArray = checkbitListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的校验位列表");
                        }).Request();
                    if (checkbitJArray != null)
                    {
                        if (checkbitJArray.Count > 0)
                        {
                            foreach (JToken checkbit in checkbitJArray)
                            {
                                this.checkbitCBB.Items.Add(checkbit.Value<string>("Name"));
                            }
                            this.checkbitCBB.SelectedItem = jToken.Value<string>("CheckBit");
                        }
                    }

                    log.Debug("调用配置模块获取串行端口的停止位列表");
                    JArray stopbitJArray = null;
                    ServerClient
                        .CreateRequest("/COM/StopBit/GetStopBitList", null)
                        .Success((stopbitListObject) =>
                        {
                            log.Debug("配置模块成功获取串行端口的停止位列表");
                            stopbitJArray = stopbitListObject as JArray;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "配置模块未能成功获取串行端口的停止位列表");
                        }).Request();
                    if (stopbitJArray != null)
                    {
                        if (stopbitJArray.Count > 0)
                        {
                            foreach (JToken stopbit in stopbitJArray)
                            {
                                this.stopbitCBB.Items.Add(stopbit.Value<string>("Name"));
                            }
                            this.stopbitCBB.SelectedItem = jToken.Value<string>("StopBit");
                        }
                    }
                    // The timeout is free text copied as is. Setting Text raises TextChanged,
                    // which the flag suppresses.
                    this.timeoutTB.Text = jToken.Value<string>("Timeout");
                }
                // The flag is reset only inside the ServerClient branch, matching where it was
                // raised.
                ShieldEvent = false;
            }
        }

        // After this, RenderUI does nothing until ServerClient is injected again.
        public void CloseUI()
        {
            ServerClient = null;
        }

        // Returns true without checking anything when Tag holds no JToken.
        public bool Check()
        {
            bool ok = true;
            JToken jToken = Tag as JToken;
            if (jToken != null)
            {
                // The title and the five warning texts are looked up through the language service
                // on every call, before any field is read.
                string title = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                //错误提示信息
                string baudrateWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.BaudRateNULL}");
                string databitWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.DataBitNULL}");
                string checkbitWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.CheckBitNULL}");
                string stopbitWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.StopBitNULL}");
                string timeoutWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.COM.TimeoutNULL}");
                //验证
                string message = null;
                // A list with nothing selected gives null here, which fails its check below.
                string baudrate = this.baudrateCBB.SelectedItem as string;
                string databit = this.databitCBB.SelectedItem as string;
                string checkbit = this.checkbitCBB.SelectedItem as string;
                string stopbit = this.stopbitCBB.SelectedItem as string;
                // Trimmed so a timeout of only spaces counts as empty; the trimmed value is the
                // one stored.
                string timeout = this.timeoutTB.Text.Trim();
                // Fields are checked in the order baud rate, data bit, check bit, stop bit,
                // timeout, and each later check runs only while ok is still true. The message
                // therefore names the first missing field: with no data bit and no timeout, only
                // the data-bit warning is shown.
                if (baudrate == null || baudrate.Length < 1)
                {
                    ok = false;
                    message = baudrateWarning;
                }
                if (ok)
                {
                    if (databit == null || databit.Length < 1)
                    {
                        ok = false;
                        message = databitWarning;
                    }
                }
                if (ok)
                {
                    if (checkbit == null || checkbit.Length < 1)
                    {
                        ok = false;
                        message = checkbitWarning;
                    }
                }
                if (ok)
                {
                    if (stopbit == null || stopbit.Length < 1)
                    {
                        ok = false;
                        message = stopbitWarning;
                    }
                }
                if (ok)
                {
                    if (timeout == null || timeout.Length < 1)
                    {
                        ok = false;
                        message = timeoutWarning;
                    }
                }
                //提交到JToken
                if (ok)
                {
                    // The record is updated only when all five fields pass, so a failed check
                    // leaves it unchanged.
                    jToken["BaudRate"] = baudrate;
                    jToken["DataBit"] = databit;
                    jToken["CheckBit"] = checkbit;
                    jToken["StopBit"] = stopbit;
                    jToken["Timeout"] = timeout;
                }
                //返回验证结果
                if (message != null && message.Length > 0)
                {
                    // The error box is owned by the window on top of the GUI stack. Message is set
                    // whenever ok turns false, so one box appears per failed check.
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return ok;
        }

        // Filters typed characters for the timeout box and keeps a lone "0" from being extended
        // into "00" or "05".
        private void timeoutTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters other than digits, Enter ('\r') and Backspace (code 8) are swallowed by
            // setting Handled.
            if (!char.IsNumber(e.KeyChar) && e.KeyChar != '\r' && e.KeyChar != 8)
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '0')
            {
                // A '0' typed while the box holds exactly "0" is dropped, so "0" cannot become
                // "00". After other text, such as "10", the '0' is accepted and gives "100".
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
                // Any other allowed key pressed while the box holds "0" clears it first. Pressing
                // 5 then turns "0" into "5" instead of "05".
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

        // Edits are reported only when the top form of GUIStack is an ISytavikEditingForm, and
        // never during RenderUI or construction.
        private void baudrateCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                // Peek gives the top GUI entry. If it is not a Form implementing
                // ISytavikEditingForm, the change is ignored.
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = form as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
            }
        }

        // Same check and notification as the baud-rate handler; each list and the timeout box
        // report edits this way.
        private void databitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = form as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
            }
        }

        private void checkbitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = form as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
            }
        }

        private void stopbitCBB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = form as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
            }
        }

        // Fires for every change to the text, including the clear done in timeoutTB_KeyPress,
        // which is reported as an edit.
        private void timeoutTB_TextChanged(object sender, EventArgs e)
        {
            if (!ShieldEvent)
            {
                Form form = TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek() as Form;
                ISytavikEditingForm editingForm = form as ISytavikEditingForm;
                if (editingForm != null)
                {
                    editingForm.OnChanged();
                }
            }
        }
    }
}
