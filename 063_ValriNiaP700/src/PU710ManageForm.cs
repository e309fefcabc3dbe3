/*
 * Manages one networked device from a tabbed dialog. The form reads a device description from its
 * Tag as a JSON token, shows its state and versions, and turns button clicks into remote requests.
 * On load the form pushes itself onto the shared GUI stack and fills the fields; on closing it
 * pops, so dialogs that take the stack top as owner belong to this form meanwhile. Each action
 * handler rereads NetworkCardId and IPAddress from the Tag, builds a parameter dictionary and
 * sends it through ServerClient on a new thread, so the UI thread does not wait. Firmware upgrade
 * needs two steps in order: the open-file button fills the target versions and path from the
 * server's analysis, and the update button checks those against the current versions before
 * sending.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.IO;
using System.Threading;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.CSS.Local;
using System.Collections.Generic;

namespace ValriNia.P700
{
    [AppUI(Names = new String[] { "PU710ManageForm" }, Types = new Type[] { typeof(PU710ManageForm) })]
    public partial class PU710ManageForm : Form
    {
        // One logger for the whole class; each remote call logs its start at debug level and its
        // outcome at debug or error level here, and those log lines are the only record of remote
        // results apart from the file analysis.
        private static Logger log = LogManager.GetCurrentClassLogger();
        // Every remote request below is created from this client inside a worker thread, so it
        // must be set before any action button is clicked; the threads use it directly without a
        // check.
        [AppResource]
        public IEventServerClient ServerClient;

        // Builds the controls, then removes the activation tab for any UserRole value above 2. For
        // example, a role of 3 loses the tab, while 2 or lower keeps all four. The check runs once
        // here, so a later role change does not add or remove the tab.
        public PU710ManageForm()
        {
            InitializeComponent();
            if (TorvoLin.TAppManager.TApp.GetService<int>("UserRole") > 2)
            {
                this.tabControl.TabPages.Remove(this.deviceActivationTB);
            }
        }

        // Copies the device token held in Tag into the display fields. If Tag is not a JToken,
        // nothing changes, so Tag has to be set before the form loads, because Load calls this
        // method.
        private void Fill() {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String actStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Activated}");
                String nonStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.NotActive}");

                // The switch-host button is usable only while this flag was true at fill time,
                // which limits switchHostBtn_Click to host devices.
                Boolean isHost = deviceInfoJToken.Value<Boolean>("IsHost");
                if (isHost) {
                    this.switchHostBtn.Enabled = true;
                } else {
                    this.switchHostBtn.Enabled = false;
                }
                // Only the exact string "1" shows the activated text; any other value, including a
                // missing State, shows the not-active text.
                String state = deviceInfoJToken.Value<String>("State");
                if (state == "1") {
                    this.actStatusTB.Text = actStr;
                } else {
                    this.actStatusTB.Text = nonStr;
                }
                // These current versions are what updateBtn_Click later requires to be non-empty
                // and compares with the upgrade file's versions. The blink time is reset to 5 on
                // every fill.
                this.laveTimeTB.Text = deviceInfoJToken.Value<String>("RemainDay");
                this.nowHardwareVersionTB.Text = deviceInfoJToken.Value<String>("HardwareVersion");
                this.nowSoftwareVersionTB.Text = deviceInfoJToken.Value<String>("SoftwareVersion");
                this.blinkTimeTB.Text = "5";
            }
        }

        // Swallows every typed key except numeric characters, Enter (13) and Backspace (8).
        // Char.IsNumber also passes numerals such as '½', which int.TryParse later rejects, so
        // those end as the default time of 5.
        private void blinkTimeTB_KeyPress(object sender, KeyPressEventArgs e) {
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != (char)13 && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        // Sends a blink request for this device. BlinkTime goes as an int, which is why this
        // dictionary holds objects while the other handlers build string dictionaries.
        private void blinkBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                String blinkTimeStr = this.blinkTimeTB.Text.Trim();
                // Empty or whitespace-only input, e.g. "  ", becomes "5" after the Trim above.
                if (blinkTimeStr == null || blinkTimeStr.Length < 1)
                {
                    blinkTimeStr = "5";
                }
                // Pasted text can bypass the digit filter. Text that is not a number in the int
                // range also falls back to 5.
                int blinkTime;
                if (!int.TryParse(blinkTimeStr, out blinkTime))
                {
                    blinkTime = 5;
                }
                log.Debug("调用远程任务模块使设备闪烁");
                Dictionary<string, Object> blinkParam = new Dictionary<string, object>();
                blinkParam.Add("NetworkCardId", netCardId);
                blinkParam.Add("IPAddress", ipAddress);
                blinkParam.Add("BlinkTime", blinkTime);
                // The request runs on a new thread, so the form stays responsive while Request()
                // runs. A Thread is foreground by default, so it keeps the process alive until the
                // call returns.
                Thread activeThread = new Thread(new ThreadStart(() => {
                    // Sets this worker's UI culture from the app's Language setting, so
                    // culture-dependent lookups on this thread follow the app language and not the
                    // thread default.
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    // JObject.FromObject turns the dictionary into a JSON object whose property
                    // names are its keys, e.g. {"NetworkCardId": ..., "IPAddress": ...,
                    // "BlinkTime": 5}.
                    this.ServerClient
                        .CreateRequest("/Remote/BlinkDevice", JObject.FromObject(blinkParam))
                        .Success((object _) =>
                        {
                            // Both callbacks only log; the user sees no result on screen.
                            log.Debug("远程任务模块成功使设备闪烁");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功使设备闪烁");
                        })
                        .Request();
                }));
                activeThread.Start();
            }
        }

        // Asks the server to switch the host role of this device, using the same worker-thread
        // pattern as blinkBtn_Click.
        private void switchHostBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                log.Debug("调用远程任务模块切换主备机");
                Dictionary<string, string> switchHostParam = new Dictionary<string, string>();
                switchHostParam.Add("NetworkCardId", netCardId);
                switchHostParam.Add("IPAddress", ipAddress);
                Thread activeThread = new Thread(new ThreadStart(() => {
                    Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    this.ServerClient
                        .CreateRequest("/Remote/SwitchHost", JObject.FromObject(switchHostParam))
                        .Success((object _) =>
                        {
                            log.Debug("远程任务模块成功切换主备机");
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功切换主备机");
                        })
                        .Request();
                }));
                activeThread.Start();
            }
        }

        // Asks for a save location before sending anything. The dialog is owned by the top of the
        // GUI stack, which is this form once Load has pushed it.
        private void downloadLogBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                DialogResult result = this.deviceLogSFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                // Cancel, or a blank file name, ends here with no request.
                if (result == DialogResult.OK)
                {
                    String filePath = this.deviceLogSFD.FileName;
                    if (filePath != null && filePath.Length > 0)
                    {
                        String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                        String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                        log.Debug("调用远程任务模块下载设备日志");
                        Dictionary<string, string> downloadFileParam = new Dictionary<string, string>();
                        downloadFileParam.Add("NetworkCardId", netCardId);
                        downloadFileParam.Add("IPAddress", ipAddress);
                        // The chosen local path travels as text inside the request; this form
                        // never writes the file itself.
                        downloadFileParam.Add("FilePath", filePath);
                        Thread activeThread = new Thread(new ThreadStart(() => {
                            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                            this.ServerClient
                                .CreateRequest("/Remote/GetDeviceLog", JObject.FromObject(downloadFileParam))
                                .Success((object _) =>
                                {
                                    log.Debug("远程任务模块成功下载设备日志");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "远程任务模块未能成功下载设备日志");
                                })
                                .Request();
                        }));
                        activeThread.Start();
                    }
                }
            }
        }

        // Sends the typed activation code. The tab that holds this button is removed for UserRole
        // values above 2, so only lower roles reach this handler.
        private void actBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String warningClaseStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                String codeNLLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Active.CodeNULL}");
                
                String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                String actCode = this.actCodeTB.Text.Trim();
                // An empty or whitespace-only code stops here with an error box owned by the stack
                // top, and no request is sent.
                if (actCode == null || actCode.Length < 1)
                {
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), codeNLLStr, warningClaseStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    log.Debug("调用远程任务模块激活设备");
                    Dictionary<string, string> activeDeviceParam = new Dictionary<string, string>();
                    activeDeviceParam.Add("NetworkCardId", netCardId);
                    activeDeviceParam.Add("IPAddress", ipAddress);
                    // The code is sent trimmed, e.g. " AB12 " goes as "AB12".
                    activeDeviceParam.Add("ActivationCode", actCode);
                    Thread activeThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        this.ServerClient
                            .CreateRequest("/Remote/ActiveDevice", JObject.FromObject(activeDeviceParam))
                            .Success((object _) =>
                            {
                                log.Debug("远程任务模块成功激活设备");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "远程任务模块未能成功激活设备");
                            })
                            .Request();
                    }));
                    activeThread.Start();
                }
            }
        }

        // First step of an upgrade, and the only handler that does not need the Tag. The server
        // analyses the chosen file, and its HardwareVersion, SoftwareVersion and FilePath fill the
        // read-only target boxes that updateBtn_Click checks.
        private void openFileBtn_Click(object sender, EventArgs e) {
            DialogResult result = this.upgradeFirmwareOFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
            if (result == DialogResult.OK)
            {
                String filePath = this.upgradeFirmwareOFD.FileName;
                if (filePath != null && filePath.Length > 0)
                {
                    log.Debug("调用业务模块分析固件升级文件");
                    Thread activeThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        JToken fileInfoJToken = null;
                        // The path goes as a bare string rather than a JSON object, unlike the
                        // remote device calls.
                        this.ServerClient
                            .CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                            .Success((object fileInfoObject) =>
                            {
                                log.Debug("业务模块成功分析固件升级文件");
                                // A result that is not a JToken leaves the local null, so the
                                // target boxes keep their previous values.
                                fileInfoJToken = fileInfoObject as JToken;
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "业务模块未能成功分析固件升级文件");
                            })
                            .Request();

                        // This test after Request() sees a value only if Success ran before
                        // Request() returned; after an error the boxes are left as they were.
                        if (fileInfoJToken != null)
                        {
                            try
                            {
                                // Text boxes belong to the UI thread, so the values are written
                                // through Invoke, which blocks this worker until the UI thread has
                                // run the delegate.
                                this.Invoke((MethodInvoker)delegate
                                {
                                    // 升级硬件版本
                                    this.updateHardwareVersionTB.Text = fileInfoJToken.Value<String>("HardwareVersion");
                                    // 升级软件版本
                                    this.updateSoftwareVersionTB.Text = fileInfoJToken.Value<String>("SoftwareVersion");
                                    // 升级固件路径
                                    this.updateFileTB.Text = fileInfoJToken.Value<String>("FilePath");
                                });
                            }
                            catch (InvalidOperationException)
                            {
                                // Closed while the file was analysed: no handle is left to fill.
                            }

                        }
                    }));
                    activeThread.Start();
                }
            }
        }

        // Second upgrade step: validates the target file and versions, shows the first failed
        // check, asks for confirmation on an older or equal version, then sends the upgrade
        // request.
        private void updateBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                string warningClaseStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string pathNLLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FilePathNULL}");
                string hardwareVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionNULL}");
                string softwareVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.SoftwareVersionNULL}");
                string updateHardwareVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateHardwareVersionNULL}");
                string updateSoftwareVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
                string hardwareVersionNMTStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionError}");
                string lessVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.LessVersion}");
                string eqVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.EqualVersion}");
                string noFileStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FileNotExist}");

                // verifyState gates each later check, so only the first failure sets verifyMsg,
                // and only that one message is shown.
                Boolean verifyState = true;
                String verifyMsg = null;

                String nowHardwareVersion = this.nowHardwareVersionTB.Text.Trim();
                String nowSoftwareVersion = this.nowSoftwareVersionTB.Text.Trim();
                String updateHardwareVersion = this.updateHardwareVersionTB.Text.Trim();// 硬件版本列表
                String updateSoftwareVersion = this.updateSoftwareVersionTB.Text.Trim();
                String updateFile = this.updateFileTB.Text.Trim();

                if (updateFile == null || updateFile.Length < 1)
                {
                    verifyState = false;
                    verifyMsg = pathNLLStr;
                }
                else 
                {
                    // The file must exist on this machine at the path from the analysis; a file
                    // moved or deleted after opening fails here with the file-not-exist message.
                    if (File.Exists(updateFile) == false)
                    {
                        verifyState = false;
                        verifyMsg = noFileStr;
                    }
                }

                if (verifyState == true) {
                    // The current versions come from Fill and are empty when the device token gave
                    // none.
                    if (nowHardwareVersion == null || nowHardwareVersion.Length < 1)
                    {
                        verifyState = false;
                        verifyMsg = hardwareVersionStr;
                    }
                }

                if (verifyState == true)
                {
                    if (nowSoftwareVersion == null || nowSoftwareVersion.Length < 1)
                    {
                        verifyState = false;
                        verifyMsg = softwareVersionStr;
                    }
                }

                if (verifyState == true) {
                    // The target versions stay empty until openFileBtn_Click has filled them, so
                    // clicking update first stops here, or earlier at the empty path.
                    if (updateHardwareVersion == null || updateHardwareVersion.Length < 1)
                    {
                        verifyState = false;
                        verifyMsg = updateHardwareVersionStr;
                    }
                }

                if (verifyState == true) {
                    if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
                    {
                        verifyState = false;
                        verifyMsg = updateSoftwareVersionStr;
                    }
                }

                if (verifyState == true) {
                    // The target hardware field may list several versions separated by ';', and
                    // empty pieces are dropped. For example, "H1;H2;" gives H1 and H2, and a
                    // current "H2" passes. Matching is exact and case-sensitive, so "h2" fails.
                    String[] updateHVS = updateHardwareVersion.Split(';');
                    List<string> hvList = new List<string>();
                    foreach (String item in updateHVS) {
                        if (item != null && item.Length > 0) {
                            hvList.Add(item);
                        }
                    }
                    if (hvList.Contains(nowHardwareVersion) == false) {
                        verifyState = false;
                        verifyMsg = hardwareVersionNMTStr;
                    }
                }

                // Shows the single message found above; when all checks pass verifyMsg is still
                // null and nothing appears.
                if (verifyMsg != null && verifyMsg.Length > 0)
                {
                    MessageBox.Show(this, verifyMsg, warningClaseStr, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (verifyState == true) {
                    // Versions such as "V2.10" are compared as numbers after a leading "V", so "2.10"
                    // is newer than "2.9"; other text is compared as text.
                    Version updateVersion, nowVersion;
                    // Version.TryParse needs at least two parts, so "V3" against "V2.9" takes the
                    // text path, where "V3" sorts after "V2.9" and counts as newer.
                    int updateVal = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(nowSoftwareVersion.TrimStart('V'), out nowVersion)
                        ? updateVersion.CompareTo(nowVersion)
                        : String.Compare(updateSoftwareVersion, nowSoftwareVersion);
                    // A negative result means the file is older and zero means the same version;
                    // both ask Yes/No, and only Yes goes on. A newer file proceeds without asking.
                    DialogResult tipResult = DialogResult.Yes;
                    if (updateVal < 0)
                    {
                        tipResult = MessageBox.Show(lessVersionStr, warningClaseStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else if (updateVal == 0)
                    {
                        tipResult = MessageBox.Show(eqVersionStr, warningClaseStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else
                    {
                        tipResult = DialogResult.Yes;
                    }
                    if (tipResult == DialogResult.Yes)
                    {

                        String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                        String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                        log.Debug("调用远程任务模块升级固件");
                        Dictionary<string, string> upgradeFirmwareParam = new Dictionary<string, string>();
                        upgradeFirmwareParam.Add("NetworkCardId", netCardId);
                        upgradeFirmwareParam.Add("IPAddress", ipAddress);
                        // FilePath is the analysed path shown in updateFileTB, which was checked
                        // to exist above.
                        upgradeFirmwareParam.Add("FilePath", updateFile);
                        // Runs the upgrade request off the UI thread; its outcome is only logged.
                        Thread activeThread = new Thread(new ThreadStart(() => {
                            this.ServerClient
                                .CreateRequest("/Remote/UpgradeFirmware", JObject.FromObject(upgradeFirmwareParam))
                                .Success((object _) =>
                                {
                                    log.Debug("远程任务模块成功升级固件");
                                })
                                .Error((Exception ex) =>
                                {
                                    log.Error(ex, "远程任务模块未能成功升级固件");
                                })
                                .Request();
                        }));
                        activeThread.Start();
                    }
                }
            }
        }

        // Asks Yes/No before the factory-reset request; any answer but Yes sends nothing.
        private void resetBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String warningClaseStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                String reinitStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestoreFactorySettings}");
                DialogResult result = MessageBox.Show(this, reinitStr, warningClaseStr , MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {

                    String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                    String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                    log.Debug("调用远程任务模块重置设备");
                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", netCardId);
                    resetDeviceParam.Add("IPAddress", ipAddress);
                    // Only the two device keys are sent; the reset carries no further parameters.
                    Thread activeThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        this.ServerClient
                            .CreateRequest("/Remote/ResetDevice", JObject.FromObject(resetDeviceParam))
                            .Success((object _) =>
                            {
                                log.Debug("远程任务模块成功重置设备");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "远程任务模块未能成功重置设备");
                            })
                            .Request();
                    }));
                    activeThread.Start();
                }
            }
        }

        // Same confirm-then-send flow as resetBtn_Click, with the same two keys, but to the
        // restart route.
        private void rebootPLCBtn_Click(object sender, EventArgs e) {
            JToken deviceInfoJToken = this.Tag as JToken;
            if (deviceInfoJToken != null) {
                String warningClaseStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                String restartStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestartDevice}");
                DialogResult result = MessageBox.Show(this, restartStr, warningClaseStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {

                    String netCardId = deviceInfoJToken.Value<String>("NetworkCardId");
                    String ipAddress = deviceInfoJToken.Value<String>("IPAddress");
                    log.Debug("调用远程任务模块重启设备");
                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", netCardId);
                    resetDeviceParam.Add("IPAddress", ipAddress);
                    Thread activeThread = new Thread(new ThreadStart(() => {
                        Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        this.ServerClient
                            .CreateRequest("/Remote/RestartDevice", JObject.FromObject(resetDeviceParam))
                            .Success((object _) =>
                            {
                                log.Debug("远程任务模块成功重启设备");
                            })
                            .Error((Exception ex) =>
                            {
                                log.Error(ex, "远程任务模块未能成功重启设备");
                            })
                            .Request();
                    }));
                    activeThread.Start();
                }
            }
        }

        // Push comes before Fill, so any dialog opened after loading finds this form on top of the
        // GUI stack.
        private void PU710ManageForm_Load(object sender, EventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            this.Fill();
        }

        // Pops the entry pushed in Load; the shared stack stays balanced only while each load of
        // this form is matched by one closing.
        private void PU710ManageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }
    }
}
