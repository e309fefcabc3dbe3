/*
 * A management window for one device, whose details arrive as a JToken in the form's Tag; that Tag
 * must be set before the form loads, because Load copies it into the tabs. Each button reads
 * NetworkCardId and IPAddress from the Tag, adds its own values to a dictionary, and sends one
 * request through ServerClient on a new background thread, where success and failure are only
 * written to the log. The firmware tab works in two steps. Opening a file sends it for analysis,
 * which fills the target versions and path; the update button then checks those values against the
 * device's current versions before asking for the upgrade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValriNia.P700;
using Mimevan.Tools.CSS.Local;
using NLog;
using System.Threading;
using System.Globalization;

namespace ValriNia.P700
{
    [AppUI(Names = new string[] { "CI710ManageForm" }, Types = new Type[] { typeof(CI710ManageForm) })]
    public partial class CI710ManageForm : Form
    {

        // One static NLog logger shared by all instances. Every request handler writes its start,
        // success and failure here, and the log is the only place those outcomes appear.
        private static Logger log = LogManager.GetCurrentClassLogger();

        // All remote and analysis requests go through this field. Nothing in this class assigns
        // it, so it must hold a client before any button sends a request.
        [AppResource]
        public IEventServerClient ServerClient;

        // InitializeComponent must run first, because the activation tab page only exists after
        // it.
        public CI710ManageForm()
        {
            InitializeComponent();
            if (TorvoLin.TAppManager.TApp.GetService<int>("UserRole") > 2)
            {
                // A UserRole of 3 or more removes the whole activation tab. Roles of 2 or less
                // keep it.
                this.tabControl.TabPages.Remove(deviceActivationTB);
            }
        }

        // Copies the device details from Tag into the tabs and runs once from the Load handler. If
        // Tag is not a JToken, the fields stay empty. Every handler except openFileBtn_Click also
        // checks Tag the same way, so those buttons then do nothing.
        private void Fill()
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                // Both texts are translated up front, and only one is used, depending on State
                // below.
                string actStatusInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Activated}");
                string noActStatusInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.NotActive}");
                bool deviceIsHost = DeviceBasicInfo.Value<bool>("IsHost");
                // Switching host is enabled only when the device reports IsHost as true; any other
                // value leaves the button disabled.
                if (deviceIsHost) {
                    this.switchHostBtn.Enabled = true;
                }
                else
                {
                    this.switchHostBtn.Enabled = false;
                }
                string state = DeviceBasicInfo.Value<string>("State");
                // Only the exact string "1" counts as activated. A missing State, or any other
                // value such as "0", shows the not-active text.
                if (state == "1")
                {
                    this.actStatusTB.Text = actStatusInfo;
                }
                else
                {
                    this.actStatusTB.Text = noActStatusInfo;
                }
                // RemainDay and both versions are copied as given. updateBtn_Click later reads the
                // two version boxes and refuses to upgrade when either is empty.
                this.laveTimeTB.Text = DeviceBasicInfo.Value<string>("RemainDay");
                this.nowHardwareVersionTB.Text = DeviceBasicInfo.Value<string>("HardwareVersion");
                this.nowSoftwareVersionTB.Text = DeviceBasicInfo.Value<string>("SoftwareVersion");
                // This starting value of 5 matches the fallback that blinkBtn_Click uses when the
                // box is empty or unparsable.
                this.blinkTimeTB.Text = "5";
            }
        }

        // Filters typed characters in the blink time box, letting through numeric characters,
        // Enter and Backspace.
        private void blinkTimeTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Char.IsNumber also accepts numeric characters that are not decimal digits, such as
            // '½'. Those can be typed here but then fail int.TryParse in blinkBtn_Click, which
            // falls back to 5.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != (char)13 && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        // Sends a blink request for the device, with the number from the box as BlinkTime.
        private void blinkBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                string blinkTimeStr = this.blinkTimeTB.Text.Trim();
                // Trim leaves spaces-only input empty, so "   " also becomes 5.
                if (blinkTimeStr == null || blinkTimeStr.Length < 1)
                {
                    blinkTimeStr = "5";
                }
                // Pasted text is not filtered: what is not a whole int also falls back to 5.
                int blinkTime;
                // Typed digits can still overflow: "99999999999" is too large for an int, so
                // TryParse fails and 5 is sent. "0" parses and is sent as 0.
                if (!int.TryParse(blinkTimeStr, out blinkTime))
                {
                    blinkTime = 5;
                }

                log.Debug("调用远程任务模块使设备闪烁");
                // The values are typed as Object so that BlinkTime stays an int.
                // JObject.FromObject then writes it as a JSON number, while the two ids stay
                // strings.
                Dictionary<String, Object> blinkParam = new Dictionary<string, object>();
                blinkParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                blinkParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                blinkParam.Add("BlinkTime", blinkTime);

                // All parameters are gathered from Tag and the box on the UI thread before this
                // point. The thread then only uses the dictionary and never touches controls.
                Thread blinkThread = new Thread(new ThreadStart(() =>
                {
                    // Gives the worker thread the application's configured UI language, because a
                    // new thread does not take on the UI thread's CurrentUICulture.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    // The request is built, given its success and error callbacks, and then sent
                    // by Request(). Both outcomes only log, so the user gets no message either
                    // way.
                    this.ServerClient.CreateRequest("/Remote/BlinkDevice", JObject.FromObject(blinkParam))
                            .Success(_ =>
                            {
                                log.Debug("远程任务模块成功使设备闪烁");
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功使设备闪烁");
                            }).Request();
                }));
                blinkThread.Start();
            }
        }

        // Sends a switch-host request with just the two device ids. Fill disables this button
        // unless the device is the host.
        private void switchHostBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                log.Debug("调用远程任务模块切换主备机");
                Dictionary<String, String> switchHostParam = new Dictionary<string, string>();
                switchHostParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                switchHostParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                Thread switchHostThread = new Thread(new ThreadStart(() => {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    this.ServerClient.CreateRequest("/Remote/SwitchHost", JObject.FromObject(switchHostParam))
                                                .Success(_ =>
                                                {
                                                    log.Debug("远程任务模块成功切换主备机");
                                                })
                                                .Error(ex =>
                                                {
                                                    log.Error(ex, "远程任务模块未能成功切换主备机");
                                                }).Request();
                }));
                switchHostThread.Start();
            }
        }

        // Asks where to save the log and sends that local path to the server along with the device
        // ids. Cancelling the dialog or choosing an empty name sends nothing.
        private void downloadLogBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null) {
                // The owner is the top of the GUI stack. Load pushes this form there, so it is
                // this form unless another form has been pushed since.
                DialogResult result = this.deviceLogSFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                if (result == DialogResult.OK)
                {
                    string filePath = this.deviceLogSFD.FileName; 
                    if (filePath != null && filePath.Length > 0) {
                        log.Debug("调用远程任务模块下载设备日志");
                        Dictionary<String,String> downloadFileParam = new Dictionary<string, string>();
                        downloadFileParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                        downloadFileParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                        downloadFileParam.Add("FilePath", filePath);
                        Thread downloadFileThread = new Thread(new ThreadStart(() => {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                            this.ServerClient.CreateRequest("/Remote/GetDeviceLog", JObject.FromObject(downloadFileParam))
                                                        .Success(_ =>
                                                        {
                                                            log.Debug("远程任务模块成功下载设备日志");
                                                        })
                                                        .Error(ex =>
                                                        {
                                                            log.Error(ex, "远程任务模块未能成功下载设备日志");
                                                        }).Request();
                        }));
                        downloadFileThread.Start();
                    }

                }
            }
        }

        // Sends the trimmed activation code. An empty code shows a translated error box and sends
        // nothing.
        private void actBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null) {
                    string messageBoxTitle = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                    string actCodeNullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Active.CodeNULL}");
                    string actCode = this.actCodeTB.Text.Trim();
                    if (actCode == null || actCode.Length < 1)
                    {
                        MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), actCodeNullInfo, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        log.Debug("调用远程任务模块激活设备");
                        Dictionary<String, String> activeDeviceParam = new Dictionary<string,string>();
                        activeDeviceParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                        activeDeviceParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                        activeDeviceParam.Add("ActivationCode", actCode);
                        Thread activeThread = new Thread(new ThreadStart(() => {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                            this.ServerClient.CreateRequest("/Remote/ActiveDevice", JObject.FromObject(activeDeviceParam))
                                        .Success(_ =>
                                        {
                                            log.Debug("远程任务模块成功激活设备");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "远程任务模块未能成功激活设备");
                                        }).Request();
                        }));
                        activeThread.Start();
                    }
            }
        }

        // Lets the user choose a firmware file and sends its path for analysis. Unlike the other
        // handlers, this one does not need Tag to be set.
        private void openFileBtn_Click(object sender, EventArgs e)
        {
            DialogResult result = this.upgradeFirmwareOFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
            if (result == DialogResult.OK) {
                string filePath = this.upgradeFirmwareOFD.FileName;
                if (filePath != null && filePath.Length > 0) {
                    log.Debug("调用业务模块分析固件升级文件");
                    // The analysis runs off the UI thread, so the form's controls are only updated
                    // through Invoke below.
                    Thread analyzeFileThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        JToken fileInfoJToken = null;
                        // Here the path is sent as a plain string, not as a JObject, and the
                        // result comes back in the Success callback.
                        this.ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                                        .Success(fileInfoObject =>
                                        {
                                            log.Debug("业务模块成功分析固件升级文件");
                                            fileInfoJToken = fileInfoObject as JToken;
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "业务模块未能成功分析固件升级文件");
                                        }).Request();
                        // The fields are filled only if Success has set the token by the time
                        // Request() returns. If the analysis fails, the fields keep whatever
                        // values they held before, including those from an earlier file.
                        if (fileInfoJToken != null)
                        {
                            try
                            {
                                // Invoke runs the assignments on the form's UI thread and waits
                                // for them to finish.
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    this.updateHardwareVersionTB.Text = fileInfoJToken.Value<string>("HardwareVersion");
                                    this.updateSoftwareVersionTB.Text = fileInfoJToken.Value<string>("SoftwareVersion");
                                    // The path shown comes from the analysis result, not from the
                                    // dialog. updateFileTB is read-only, so this is the only way
                                    // it gets a path, and updateBtn_Click sends that path.
                                    this.updateFileTB.Text = fileInfoJToken.Value<string>("FilePath");
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                // Closed while the file was analysed: no handle is left to fill.
                            }
                        }
                    }));
                    analyzeFileThread.Start();
                }
            }
        }

        // Validates the selected firmware against the device and, if it passes, sends the upgrade
        // request. The checks run in a fixed order, and the first one that fails decides the
        // single error message shown.
        private void updateBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                string messageBoxTitle = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string filePath_NullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FilePathNULL}");
                string hardwareVersion_NullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionNULL}");
                string softwareVersion_NullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.SoftwareVersionNULL}");
                string updateHardwareVersion_NullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateHardwareVersionNULL}");
                string updateSoftwareVersion_NullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
                string unSupportHardwareVersion_ErrorInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionError}");
                string lessVersionInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.LessVersion}");
                string equalVersionInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.EqualVersion}");
                string fileNotExistInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FileNotExist}");

                // Each later check runs only while this is still true. After one failure, no later
                // check can overwrite messageBoxText.
                bool doUpgradeFlag = true;

                string messageBoxText = null;

                string nowHardwareVersion = this.nowHardwareVersionTB.Text.Trim();
                string nowSoftwareVersion = this.nowSoftwareVersionTB.Text.Trim();
                string updateHardwareVersion = this.updateHardwareVersionTB.Text.Trim();
                string updateSoftwareVersion = this.updateSoftwareVersionTB.Text.Trim();
                // All five values come from read-only boxes: the current versions are filled by
                // Fill, and the target versions and path by openFileBtn_Click.
                string filePath = this.updateFileTB.Text.Trim();

                if (filePath == null || filePath.Length < 1)
                {
                    doUpgradeFlag = false;
                    messageBoxText = filePath_NullInfo;
                }
                else {
                    // The file's existence is checked at click time, so a file deleted after
                    // analysis is caught here.
                    if (!File.Exists(filePath)) {
                        doUpgradeFlag = false;
                        messageBoxText = fileNotExistInfo;
                    }
                }

                if (doUpgradeFlag) {
                    if (nowHardwareVersion == null || nowHardwareVersion.Length < 1)
                    {
                        doUpgradeFlag = false;
                        messageBoxText = hardwareVersion_NullInfo;
                    }
                }

                if (doUpgradeFlag) {
                    if (nowSoftwareVersion == null || nowSoftwareVersion.Length < 1)
                    {
                        doUpgradeFlag = false;
                        messageBoxText = softwareVersion_NullInfo;
                    }
                }

                if (doUpgradeFlag) {
                    if (updateHardwareVersion == null || updateHardwareVersion.Length < 1)
                    {
                        doUpgradeFlag = false;
                        messageBoxText = updateHardwareVersion_NullInfo;
                    }
                }

                if (doUpgradeFlag) {
                    if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
                    {
                        doUpgradeFlag = false;
                        messageBoxText = updateSoftwareVersion_NullInfo;
                    }
                }

                if (doUpgradeFlag) { 
                    // The target hardware field can list several versions separated by ';', and
                    // empty pieces are dropped. For example, "H1;H2;" gives ["H1","H2"].
                    string[] updateHardwareVersionArray = updateHardwareVersion.Split(new char[]{';'});
                    List<string> updateHardwareVersionList = new List<string>();
                    foreach(string hardwareVersion in updateHardwareVersionArray){
                        if (hardwareVersion != null && hardwareVersion.Length > 0) {
                            updateHardwareVersionList.Add(hardwareVersion);
                        }
                    }
                    // The match is exact and case-sensitive, and pieces are not trimmed. With "H1;
                    // H2", the piece is " H2", so a device on "H2" is rejected.
                    if (!updateHardwareVersionList.Contains(nowHardwareVersion)) {
                        doUpgradeFlag = false;
                        messageBoxText = unSupportHardwareVersion_ErrorInfo;
                    }
                }

                // messageBoxText is set only by a failed check, so a passing file shows nothing
                // here.
                if (messageBoxText != null && messageBoxText.Length > 0)
                {
                    MessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (doUpgradeFlag) {
                    // Versions such as "V1.10" are compared as numbers after a leading "V", so going
                    // from 1.9 to 1.10 is an upgrade; other text is compared as text.
                    Version updateVersion, nowVersion;
                    // The text fallback is used when either side does not parse. For example,
                    // "1.10b" against "1.9b" compares '1' with '9', so it counts as older and
                    // leads to the downgrade prompt.
                    int versionCompResult = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(nowSoftwareVersion.TrimStart('V'), out nowVersion)
                        ? updateVersion.CompareTo(nowVersion)
                        : String.Compare(updateSoftwareVersion, nowSoftwareVersion);
                    // An older target asks about downgrading and an equal one asks about
                    // reinstalling. In both cases only Yes continues; a newer target goes ahead
                    // without asking.
                    DialogResult messageBoxResult = DialogResult.Yes;
                    if (versionCompResult < 0) 
                    {
                        messageBoxResult = MessageBox.Show(lessVersionInfo, messageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    } 
                    else if (versionCompResult == 0) 
                    {
                        messageBoxResult = MessageBox.Show(equalVersionInfo, messageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else 
                    {
                        messageBoxResult = DialogResult.Yes;
                    }
                    if (messageBoxResult == DialogResult.Yes) 
                    {
                        log.Debug("调用远程任务模块升级固件");
                        Dictionary<String, String> upgradeFirmwareParam = new Dictionary<string, string>();
                        upgradeFirmwareParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                        upgradeFirmwareParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                        upgradeFirmwareParam.Add("FilePath", filePath);
                        // The parameter dictionary is complete before the thread starts, and the
                        // outcome is only logged.
                        Thread upgradeFirmwareThread = new Thread(new ThreadStart(() => {
                            this.ServerClient.CreateRequest("/Remote/UpgradeFirmware", JObject.FromObject(upgradeFirmwareParam))
                                            .Success(_ =>
                                            {
                                                log.Debug("远程任务模块成功升级固件");
                                            })
                                            .Error(ex =>
                                            {
                                                log.Error(ex, "远程任务模块未能成功升级固件");
                                            }).Request();
                        }));
                        upgradeFirmwareThread.Start();
                    }
                }
            }
        }

        // Asks for confirmation, then sends a reset request with the device ids. Answering No
        // sends nothing.
        private void resetBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                string messageBoxTitle = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string messageBoxText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestoreFactorySettings}");
                DialogResult result = MessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes) {
                    log.Debug("调用远程任务模块重置设备");
                    Dictionary<String, String> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                    Thread resetThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        this.ServerClient.CreateRequest("/Remote/ResetDevice", JObject.FromObject(resetDeviceParam))
                                        .Success(_ =>
                                        {
                                            log.Debug("远程任务模块成功重置设备");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "远程任务模块未能成功重置设备");
                                        }).Request();
                    }));
                    resetThread.Start();
                }
            }
        }

        // Asks for confirmation, then sends a restart request with the device ids. It has the same
        // shape as resetBtn_Click but uses a different message and path.
        private void rebootPLCBtn_Click(object sender, EventArgs e)
        {
            JToken DeviceBasicInfo = this.Tag as JToken;
            if (DeviceBasicInfo != null)
            {
                string messageBoxTitle = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string messageBoxText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestartDevice}");
                DialogResult result = MessageBox.Show(this, messageBoxText, messageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重启设备");
                    Dictionary<String, String> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", DeviceBasicInfo.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", DeviceBasicInfo.Value<string>("IPAddress"));
                    Thread resetThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        this.ServerClient.CreateRequest("/Remote/RestartDevice", JObject.FromObject(resetDeviceParam))
                                        .Success(_ =>
                                        {
                                            log.Debug("远程任务模块成功重启设备");
                                        })
                                        .Error(ex =>
                                        {
                                            log.Error(ex, "远程任务模块未能成功重启设备");
                                        }).Request();
                    }));
                    resetThread.Start();
                }
            }
        }

        // Pushes this form onto the GUI stack before filling, so dialogs opened by the handlers
        // use this form as their owner.
        private void CI710ManageForm_Load(object sender, EventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            Fill();
        }

        // Pops the entry pushed in Load, which keeps the GUI stack balanced when this form closes.
        private void CI710ManageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

    }

}
