/*
 * Shows and edits one Modbus RTU serial setting held as a JToken in the control's Tag. RenderUI
 * reads the Enable, DevicePosition, BaudRate, DataBit, CheckBit, StopBit and Timeout keys from
 * that token, fills the four drop-downs from lists requested through ServerClient, and caches
 * translated error texts. Check later reads the controls back, stops at the first empty field with
 * a message box, and otherwise builds a new JObject with the same seven keys. The enable check box
 * switches the serial controls between editable and locked, and the ShieldEvent flag keeps that
 * handler quiet while RenderUI is writing values.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;

namespace ValriNia.P600.GUI
{
    [ToolboxItem(false), AppUI(Name = "ModBusRTUProtocolAPageControl", Type = typeof(ModBusRTUProtocolAPageControl))]
    public partial class ModBusRTUProtocolAPageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        /// <summary>
        /// Marked for the host with AppResource; this class never assigns these three fields except
        /// to clear them in CloseUI, so they must be set before RenderUI or Check runs, since both
        /// dereference them without null checks.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// True while code is changing controls itself; enableCB_CheckedChanged returns at once
        /// while it is set, so setting enableCB.Checked in RenderUI does not re-enter the handler.
        /// </summary>
        private bool ShieldEvent;

        /// <summary>
        /// Filled by RenderUI from LanguageHelper and read only by Check as message box text and
        /// caption; they stay null if RenderUI took the early exit because Tag was not a JToken.
        /// </summary>
        private string ErrorText = null;
        private string BaudRateNULLText = null;
        private string DataBitNULLText = null;
        private string CheckBitNULLText = null;
        private string StopBitNULLText = null;
        private string TimeoutNULLText = null;

        public ModBusRTUProtocolAPageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects Tag to hold the setting token before it is called; with no token it only
        /// suspends and resumes layout and leaves every field untouched.
        /// </summary>
        public void RenderUI()
        {
            ShieldEvent = true;
            SuspendLayout();
            centerTLP.SuspendLayout();
            positionTB.SuspendLayout();
            baudRateCBB.SuspendLayout();
            dataBitCBB.SuspendLayout();
            checkBitCBB.SuspendLayout();
            stopBitCBB.SuspendLayout();
            timeoutTB.SuspendLayout();
            JToken data = Tag as JToken;
            if (null == data)
            {
                goto complete;
            }

            // The enable state read here is reused at the end of the method to enable or lock the
            // serial controls.
            bool enable = data.Value<bool>("Enable");
            enableCB.Checked = enable;
            String devicePosition = data.Value<string>("DevicePosition");
            positionTB.Text = devicePosition;

            String baudRate = data.Value<string>("BaudRate");
            {
                log.Debug("调用配置模块获取MODBUS波特率列表");
                JArray baudRateJArray    = null;
                // The null check after Request() reads the variable the Success callback assigned;
                // if the Error callback ran instead, it stays null and the drop-down is left
                // empty.
                ServerClient.CreateRequest("/Config/ModBus/IO/GetBaudRateList", null)
                    .Success(delegate (Object baudRateListObject)
                    {
                        log.Debug("配置模块成功获取MODBUS波特率列表");
                        baudRateJArray = baudRateListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取MODBUS波特率列表");
                    })
                    .Request();
                // Each failed step jumps to the next setting's label, so a missing baud rate list
                // does not stop the data bit, check bit, stop bit and timeout steps from running.
                if (null == baudRateJArray)
                {
                    goto NextSettingProcess1;
                }
                if (baudRateJArray.Count < 1)
                {
                    goto NextSettingProcess1;
                }
                List<String> baudRateIList = baudRateJArray.ToObject<List<String>>();
                if (null == baudRateIList)
                {
                    goto NextSettingProcess1;
                }
                if (baudRateIList.Count < 1)
                {
                    goto NextSettingProcess1;
                }
                // Appends the stored rate when the server list lacks it, so the saved value can
                // still be selected; for example, list ["9600","19200"] with a stored "115200"
                // becomes ["9600","19200","115200"] and "115200" is selected.
                if (!String.IsNullOrEmpty(baudRate))
                {
                    if (!baudRateIList.Contains(baudRate))
                    {
                        baudRateIList.Add(baudRate);
                    }
                }
                foreach (String rate in baudRateIList)
                {
                    baudRateCBB.Items.Add(rate);
                }
                // If the stored rate is null or empty, nothing was appended, and the selection is
                // set from that null or empty value.
                baudRateCBB.SelectedItem = baudRate;
            }
        NextSettingProcess1:
            String dataBit = data.Value<string>("DataBit");
            {
                // Follows the same request-and-fill steps as the baud rate block, but the stored
                // value is not added when the list lacks it.
                log.Debug("调用配置模块获取MODBUS数据位列表");
                JArray dataBitJArray = null;
                ServerClient.CreateRequest("/Config/ModBus/IO/GetDataBitList", null)
                    .Success(delegate (Object dataBitListObject)
                    {
                        log.Debug("配置模块成功获取MODBUS数据位列表");
                        dataBitJArray = dataBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取MODBUS数据位列表");
                    })
                    .Request();
                if (null == dataBitJArray)
                {
                    goto NextSettingProcess2;
                }
                if (dataBitJArray.Count < 1)
                {
                    goto NextSettingProcess2;
                }
                List<String> dataBitIList = dataBitJArray.ToObject<List<String>>();
                if (null == dataBitIList)
                {
                    goto NextSettingProcess2;
                }
                if (dataBitIList.Count < 1)
                {
                    goto NextSettingProcess2;
                }
                foreach (String bit in dataBitIList)
                {
                    dataBitCBB.Items.Add(bit);
                }
                dataBitCBB.SelectedItem = dataBit;
            }

        NextSettingProcess2:
            String checkBit = data.Value<string>("CheckBit");
            {
                // Same pattern as the data bit block, using the check bit list and the CheckBit
                // key.
                log.Debug("调用配置模块获取MODBUS校验位列表");
                JArray checkBitJArray = null;
                ServerClient.CreateRequest("/Config/ModBus/IO/GetCheckBitList", null)
                    .Success(delegate (Object checkBitListObject)
                    {
                        log.Debug("配置模块成功获取MODBUS校验位列表");
                        checkBitJArray = checkBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取MODBUS校验位列表");
                    })
                    .Request();
                if (null == checkBitJArray)
                {
                    goto NextSettingProcess3;
                }
                if (checkBitJArray.Count < 1)
                {
                    goto NextSettingProcess3;
                }
                List<String> checkBitIList = checkBitJArray.ToObject<List<String>>();
                if (null == checkBitIList)
                {
                    goto NextSettingProcess3;
                }
                if (checkBitIList.Count < 1)
                {
                    goto NextSettingProcess3;
                }
                foreach (String bit in checkBitIList)
                {
                    checkBitCBB.Items.Add(bit);
                }
                checkBitCBB.SelectedItem = checkBit;
            }
        NextSettingProcess3:
            String stopBit = data.Value<string>("StopBit");
            {
                // Same pattern as the data bit block, using the stop bit list and the StopBit key.
                log.Debug("调用配置模块获取MODBUS停止位列表");
                JArray stopBitJArray = null;
                ServerClient.CreateRequest("/Config/ModBus/IO/GetStopBitList", null)
                    .Success(delegate (Object stopBitListObject)
                    {
                        log.Debug("配置模块成功获取MODBUS停止位列表");
                        stopBitJArray = stopBitListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "配置模块未能成功获取MODBUS停止位列表");
                    })
                    .Request();
                if (null == stopBitJArray)
                {
                    goto NextSettingProcess4;
                }
                if (stopBitJArray.Count < 1)
                {
                    goto NextSettingProcess4;
                }
                List<String> stopBitIList = stopBitJArray.ToObject<List<String>>();
                if (null == stopBitIList)
                {
                    goto NextSettingProcess4;
                }
                if (stopBitIList.Count < 1)
                {
                    goto NextSettingProcess4;
                }
                foreach (String bit in stopBitIList)
                {
                    stopBitCBB.Items.Add(bit);
                }
                stopBitCBB.SelectedItem = stopBit;
            }
        NextSettingProcess4:
            String timeout = data.Value<string>("Timeout");
            // Timeout is kept as a string in the token and written straight to the integer box's
            // Text.
            timeoutTB.Text = timeout;

            // When the setting is disabled, the drop-downs are greyed out and the timeout box is
            // made read-only rather than disabled; enableCB_CheckedChanged repeats these five
            // assignments.
            baudRateCBB.Enabled = enable;
            dataBitCBB.Enabled = enable;
            checkBitCBB.Enabled = enable;
            stopBitCBB.Enabled = enable;
            timeoutTB.ReadOnly = !enable;

            // Runs only on the path where Tag held a token, after the drop-downs are filled.
            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            BaudRateNULLText = LanguageHelper.Translate("${P600.GUI.ModBus.IO.BaudRateNULL}");
            DataBitNULLText = LanguageHelper.Translate("${P600.GUI.ModBus.IO.DataBitNULL}");
            CheckBitNULLText = LanguageHelper.Translate("${P600.GUI.ModBus.IO.CheckBitNULL}");
            StopBitNULLText = LanguageHelper.Translate("${P600.GUI.ModBus.IO.StopBitNULL}");
            TimeoutNULLText = LanguageHelper.Translate("${P600.GUI.ModBus.IO.TimeoutNULL}");

        // Both the normal path and the no-token exit resume layout here, and only the outer
        // control forces a layout pass; ShieldEvent is cleared last so later user clicks reach the
        // handler.
        complete:
            timeoutTB.ResumeLayout(false);
            stopBitCBB.ResumeLayout(false);
            checkBitCBB.ResumeLayout(false);
            dataBitCBB.ResumeLayout(false);
            baudRateCBB.ResumeLayout(false);
            centerTLP.ResumeLayout(false);
            ResumeLayout(true);
            ShieldEvent = false;
        }

        /// <summary>
        /// After this, RenderUI and Check would dereference null service fields, so neither should
        /// be called once the UI is closed.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Returns null when any field fails validation, after one error box owned by the window on
        /// top of GUIStack; callers must treat null as "not valid" rather than as an empty setting.
        /// </summary>
        public JToken Check()
        {
            JToken data = null;
            bool isEnable = enableCB.Checked;
            // DevicePosition and Timeout are trimmed, so a timeout of " 500 " is stored as "500",
            // and a timeout of only spaces fails the empty check below.
            String devicePosition = positionTB.Text.Trim();
            String baudRate = baudRateCBB.SelectedItem as String;
            String dataBit = dataBitCBB.SelectedItem as String;
            String checkBit = checkBitCBB.SelectedItem as String;
            String stopBit = stopBitCBB.SelectedItem as String;
            String timeout = timeoutTB.Text.Trim();
            // Checks run in a fixed order (baud rate, data bit, check bit, stop bit, timeout) and
            // only the first empty one is reported. They run whether or not the setting is
            // enabled, and DevicePosition is not checked.
            if (String.IsNullOrEmpty(baudRate))
            {
                MessageBox.Show(GUIStack.Peek(), BaudRateNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto complete;
            }
            if (String.IsNullOrEmpty(dataBit))
            {
                MessageBox.Show(GUIStack.Peek(), DataBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto complete;
            }
            if (String.IsNullOrEmpty(checkBit))
            {
                MessageBox.Show(GUIStack.Peek(), CheckBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto complete;
            }

            if (String.IsNullOrEmpty(stopBit))
            {
                MessageBox.Show(GUIStack.Peek(), StopBitNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto complete;
            }
            if (String.IsNullOrEmpty(timeout))
            {
                MessageBox.Show(GUIStack.Peek(), TimeoutNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                goto complete;
            }

            // A fresh JObject is built rather than editing Tag, so the token shown by RenderUI is
            // not changed by Check.
            data = new JObject();
            data["Enable"] = isEnable;
            data["DevicePosition"] = devicePosition;
            data["BaudRate"] = baudRate;
            data["DataBit"] = dataBit;
            data["CheckBit"] = checkBit;
            data["StopBit"] = stopBit;
            data["Timeout"] = timeout;
        complete:
            return data;
        }

        /// <summary>
        /// Does nothing when Tag holds no token, so before RenderUI has been given data the check
        /// box changes state without locking or unlocking the other controls.
        /// </summary>
        private void enableCB_CheckedChanged(object sender, EventArgs e)
        {
            if (ShieldEvent)
            {
                return;
            }
            // Raised while the handler runs so that any nested change event it causes returns at
            // once; it is cleared again at the shared exit label.
            ShieldEvent = true;

            SuspendLayout();
            centerTLP.SuspendLayout();
            baudRateCBB.SuspendLayout();
            dataBitCBB.SuspendLayout();
            checkBitCBB.SuspendLayout();
            stopBitCBB.SuspendLayout();
            timeoutTB.SuspendLayout();
            JToken data = Tag as JToken;
            if (null == data)
            {
                goto complete;
            }

            bool enable = enableCB.Checked;
            baudRateCBB.Enabled = enable;
            dataBitCBB.Enabled = enable;
            checkBitCBB.Enabled = enable;
            stopBitCBB.Enabled = enable;
            timeoutTB.ReadOnly = !enable;

        complete:
            timeoutTB.ResumeLayout(false);
            stopBitCBB.ResumeLayout(false);
            checkBitCBB.ResumeLayout(false);
            dataBitCBB.ResumeLayout(false);
            baudRateCBB.ResumeLayout(false);
            centerTLP.ResumeLayout(false);
            ResumeLayout(true);
            ShieldEvent = false;
        }
    }
}
