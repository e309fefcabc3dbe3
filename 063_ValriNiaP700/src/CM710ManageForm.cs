/*
 * A Windows Forms dialog that manages one network device whose JSON record is held in the form's
 * Tag. On Load it pushes itself onto the shared GUI stack and fills the tabs from that record;
 * FormClosing pops it again, and several dialogs use the stack's top as their owner. Each device
 * action reads NetworkCardId and IPAddress from Tag, adds its own fields, and sends a JSON request
 * through ServerClient on a new thread so the form does not wait; the outcome is only logged.
 * Firmware upgrade is two steps: the server first analyses a chosen file, then local version
 * checks run before the upgrade request is sent.
 */
using System;
using System.Windows.Forms;
using NLog;
using Mimevan.Tools.UI.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using System.IO;

namespace ValriNia.P700
{

    /// <summary>
    /// Everything the form acts on comes from the JToken in Tag. Fill reads Tag only once, at Load,
    /// so a Tag set later reaches the buttons but not the displayed fields; when Tag is not a
    /// JToken, every handler that reads it does nothing.
    /// </summary>
    [AppUI(Names = new string[] { "CM710ManageForm" }, Types = new Type[] { typeof(CM710ManageForm) })]
    public class CM710ManageForm : Form
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        // Read inside every worker-thread lambda; no handler checks it for null, so it has to be
        // assigned before any button is used.
        [AppResource]
        public IEventServerClient ServerClient;

        private System.Windows.Forms.TabPage firmwareTB;
        private System.Windows.Forms.TabPage deviceCommonTB;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage deviceActivationTB;
        private System.Windows.Forms.TabPage deviceSafeTB;
        // The path chosen here is passed on as FilePath in the log request; this form writes
        // nothing to that file itself.
        private System.Windows.Forms.SaveFileDialog deviceLogSFD;
        // Only yields a path; the versions and final path shown in the firmware tab come from the
        // server's analysis in openFileBtn_Click.
        private System.Windows.Forms.OpenFileDialog upgradeFirmwareOFD;
        private System.Windows.Forms.Panel deviceActivationPanel;
        private System.Windows.Forms.Label laveTimeUnitLB;
        private System.Windows.Forms.Button actBtn;
        private System.Windows.Forms.TextBox actCodeTB;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.TextBox laveTimeTB;
        private System.Windows.Forms.Label laveTimeLB;
        private System.Windows.Forms.TextBox actStatusTB;
        private System.Windows.Forms.Label actStatusLB;
        private System.Windows.Forms.Panel deviceCommonPanel;
        private System.Windows.Forms.GroupBox deviceLogGB;
        private System.Windows.Forms.Button downloadLogBtn;
        private System.Windows.Forms.GroupBox switchHostGB;
        private System.Windows.Forms.Button switchHostBtn;
        private System.Windows.Forms.GroupBox blinkGB;
        private System.Windows.Forms.Button blinkBtn;
        private System.Windows.Forms.Label blinkTimeUnitLB;
        private System.Windows.Forms.Label blinkTimeLB;
        private System.Windows.Forms.TextBox blinkTimeTB;
        private System.Windows.Forms.Panel upgradeFirmwarePanel;
        // Read-only, so its value comes only from the analysed file; updateBtn_Click treats it as
        // a ';'-separated list that the current hardware version must appear in.
        private System.Windows.Forms.TextBox updateHardwareVersionTB;
        private System.Windows.Forms.Label updateHardwareVersionLB;
        // Read-only and filled by Fill from the device's HardwareVersion; updateBtn_Click requires
        // it to be non-empty and present in the update list.
        private System.Windows.Forms.TextBox nowHardwareVersionTB;
        private System.Windows.Forms.Label nowHardwareVersionLB;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button openFileBtn;
        // Holds the path returned by the analysis, not the one picked in the dialog;
        // updateBtn_Click checks that this path exists and sends it.
        private System.Windows.Forms.TextBox updateFileTB;
        private System.Windows.Forms.Label updateFileLB;
        private System.Windows.Forms.TextBox updateSoftwareVersionTB;
        private System.Windows.Forms.Label updateSoftwareVersionLB;
        private System.Windows.Forms.TextBox nowSoftwareVersionTB;
        private System.Windows.Forms.Label nowSoftwareVersionLB;
        private System.Windows.Forms.Panel deviceSafePanel;
        private System.Windows.Forms.GroupBox deviceReboootGB;
        private System.Windows.Forms.GroupBox deviceResetGB;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button rebootPLCBtn;
        private System.Windows.Forms.Label deviceResetLB;
        private System.Windows.Forms.Label deviceRestartLB;
        // Designer container, disposed in Dispose when it has been set.
        private System.ComponentModel.IContainer components = null;

        public CM710ManageForm()
        {
            // Has to run before the role check, because it creates tabControl and
            // deviceActivationTB and adds all four pages.
            InitializeComponent();
            // A UserRole above 2 drops the activation tab, so role 3 sees three tabs; role 2 or
            // below keeps all four.
            if (TorvoLin.TAppManager.TApp.GetService<int>("UserRole") > 2)
            {
                tabControl.TabPages.Remove(deviceActivationTB);
            }
            
        }

        // Copies the device record into the display fields; called once from Load. When Tag holds
        // no JToken, every field keeps its designer value.
        private void Fill()
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                var activeText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Activated}");
                var notActiveText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.NotActive}");

                bool isHost = device.Value<bool>("IsHost");
                // The switch button is enabled only while the record reports IsHost as true.
                if (isHost == true)
                {
                    switchHostBtn.Enabled = true;
                }
                else
                {
                    switchHostBtn.Enabled = false;
                }

                string actStatus = device.Value<string>("State");
                // State is compared as the string "1"; any other value, or none, shows the
                // not-active text.
                if (actStatus == "1")
                {
                    actStatusTB.Text = activeText;
                }
                else
                {
                    actStatusTB.Text = notActiveText;
                }
                // The remaining days and both current versions are shown as given; the version
                // boxes are what updateBtn_Click later validates.
                laveTimeTB.Text = device.Value<string>("RemainDay");
                nowHardwareVersionTB.Text = device.Value<string>("HardwareVersion");
                nowSoftwareVersionTB.Text = device.Value<string>("SoftwareVersion");
                //设置默认闪烁时间
                blinkTimeTB.Text = "5";
            }
        }

        // Lets through digits, Enter (13) and Backspace (8) and drops every other key; pasted text
        // is not filtered here, so blinkBtn_Click still parses with a fallback.
        private void blinkTimeTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // 只能输入数字,回车，退格
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != (char)13 && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        private void blinkBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                var blinkTimeText = blinkTimeTB.Text.Trim();
                // A blank box falls back to 5, the same value Fill puts in the box.
                if (blinkTimeText == null || blinkTimeText.Length < 1)
                {
                    blinkTimeText = "5";
                }
                int blinkTime;
                // Text can still fail here: "99999999999" overflows int, and a numeral such as '½'
                // passes Char.IsNumber but not TryParse; both cases fall back to 5.
                if (!int.TryParse(blinkTimeText, out blinkTime))
                {
                    blinkTime = 5;
                }
                log.Debug("调用远程任务模块使设备闪烁");
                //通过远程任务模块设备闪烁
                Dictionary<string, object> blinkParam = new Dictionary<string, object>();
                blinkParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                blinkParam.Add("IPAddress", device.Value<string>("IPAddress"));
                // BlinkTime is an int in an object-typed dictionary, so JObject.FromObject writes
                // it as a JSON number while the two ids stay strings.
                blinkParam.Add("BlinkTime", blinkTime);
                // The request runs on its own thread so a slow server does not freeze the form;
                // nothing joins the thread, and blinkParam is fully built before Start.
                var thread = new Thread(() =>
                {
                    // A new thread does not take the form thread's UI culture, so it is set from
                    // the app's Language setting before any localized text could be produced on
                    // this thread.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    // Both callbacks only log, so the user sees no result of the blink either way.
                    ServerClient.CreateRequest("/Remote/BlinkDevice", JObject.FromObject(blinkParam))
                       .Success((object _) =>
                       {
                           log.Debug("远程任务模块成功使设备闪烁");
                       }).Error((Exception ex) =>
                       {
                           log.Error(ex, "远程任务模块未能成功使设备闪烁");
                       }).Request();
                });
                thread.Start();
            }
        }

        // Sends only the two device ids; Fill enables this button only for a device marked IsHost.
        private void switchHostBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                log.Debug("调用远程任务模块切换主备机");
                //通过远程任务模块切换主备机
                Dictionary<string, string> switchHostParam = new Dictionary<string, string>();
                switchHostParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                switchHostParam.Add("IPAddress", device.Value<string>("IPAddress"));
                var thread = new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remote/SwitchHost", JObject.FromObject(switchHostParam))
                       .Success((object _) =>
                       {
                           log.Debug("远程任务模块成功切换主备机");
                       }).Error((Exception ex) =>
                       {
                           log.Error(ex, "远程任务模块未能成功切换主备机");
                       }).Request();
                });
                thread.Start();
            }
        }

        //下载设备日志
        private void downloadLogBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                // The save dialog is owned by the top of the GUI stack; Cancel, or an empty
                // FileName, sends no request.
                DialogResult ret = deviceLogSFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                if (ret == DialogResult.OK)
                {
                    var selectPath = deviceLogSFD.FileName;
                    if (selectPath != null && selectPath.Length > 0)
                    {
                        log.Debug("调用远程任务模块下载设备日志");
                        //通过远程任务模块下载设备日志
                        Dictionary<string, string> downloadFileParam = new Dictionary<string, string>();
                        downloadFileParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                        downloadFileParam.Add("IPAddress", device.Value<string>("IPAddress"));
                        // The chosen path is sent as FilePath alongside the device ids; the worker
                        // thread below follows the same pattern as the blink request.
                        downloadFileParam.Add("FilePath", selectPath);
                        var thread = new Thread(() =>
                        {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                            ServerClient.CreateRequest("/Remote/GetDeviceLog", JObject.FromObject(downloadFileParam))
                                .Success((object _) =>
                                {
                                    log.Debug("远程任务模块成功下载设备日志");
                                }).Error((Exception ex) =>
                                {
                                    log.Error(ex, "远程任务模块未能成功下载设备日志");
                                }).Request();
                        });
                        thread.Start();
                    }
                }
            }
        }

        //激活
        private void actBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                var warningText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                var activeCodeNullInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Active.CodeNULL}");
                // The code is trimmed first, so a code of only spaces counts as blank and the
                // warning is shown before any request is built.
                var activeCodeText = actCodeTB.Text.Trim();
                if (activeCodeText == null || activeCodeText.Length < 1)
                {
                    // Shows the warning owned by the stack top and returns, so no thread is
                    // started for a blank code.
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), activeCodeNullInfo, warningText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                log.Debug("调用远程任务模块激活设备");
                //通过远程任务模块激活设备
                Dictionary<string, string> activeDeviceParam = new Dictionary<string, string>();
                activeDeviceParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                activeDeviceParam.Add("IPAddress", device.Value<string>("IPAddress"));
                // The trimmed code is sent, so spaces around it never reach the request.
                activeDeviceParam.Add("ActivationCode", activeCodeText);
                var thread = new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remote/ActiveDevice", JObject.FromObject(activeDeviceParam))
                        .Success((object _) =>
                        {
                            log.Debug("远程任务模块成功激活设备");
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功激活设备");
                        }).Request();
                });
                thread.Start();
            }
        }

        //打开软件升级文件
        private void openFileBtn_Click(object sender, EventArgs e)
        {
            //打开固件升级文件并分析
            DialogResult ret = upgradeFirmwareOFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
            // Cancel, or an empty FileName, leaves the firmware fields unchanged and sends
            // nothing.
            if (ret == DialogResult.OK)
            {
                var filePath = upgradeFirmwareOFD.FileName;
                if (filePath != null && filePath.Length > 0)
                {
                    //调用业务模块分析固件升级文件
                    log.Debug("调用业务模块分析固件升级文件");
                    // The analysis runs off the form thread; the fields are filled afterwards
                    // through Invoke.
                    var thread = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        // Set by the Success callback and read right after Request(); the fields
                        // are filled only if Request() has run that callback before it returns.
                        JToken fileInfoJToken = null;
                        // The bare path string is the payload here, unlike the dictionary payloads
                        // of the /Remote requests.
                        ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                         .Success((object fileInfoObject) =>
                         {
                             log.Debug("业务模块成功分析固件升级文件");
                             // A result that is not a JToken leaves the variable null, so nothing
                             // is shown.
                             fileInfoJToken = fileInfoObject as JToken;
                         }).Error((Exception ex) =>
                         {
                             // On failure the earlier firmware fields stay as they were, so a
                             // previous analysis can still be upgraded.
                             log.Error(ex, "业务模块未能成功分析固件升级文件");
                         }).Request();
                        if (fileInfoJToken != null)
                        {
                            try
                            {
                                // Invoke runs the text updates on the form's thread, the only
                                // thread allowed to touch the controls, and blocks this worker
                                // until they finish.
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    updateHardwareVersionTB.Text = fileInfoJToken.Value<string>("HardwareVersion");
                                    updateSoftwareVersionTB.Text = fileInfoJToken.Value<string>("SoftwareVersion");
                                    // The analysed FilePath replaces the old value and is the path
                                    // updateBtn_Click later checks and sends.
                                    updateFileTB.Text = fileInfoJToken.Value<string>("FilePath");
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                // Closed while the file was analysed: no handle is left to fill.
                            }
                        }
                    });
                    thread.Start();
                }
            }
        }

        //通过远程中心升级固件
        private void updateBtn_Click(object sender, EventArgs e)
        {
            // Nothing is validated or sent unless Tag holds the device record, since the request
            // needs its ids.
            var device = this.Tag as JToken;
            if (device != null)
            {
                var warningText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");

                var filePathNULLInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FilePathNULL}");
                var hardwareVersionNULLInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionNULL}");
                var softwareVersionNULLInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.SoftwareVersionNULL}");
                var updateHardwareVersionNULLInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateHardwareVersionNULL}");
                var updateSoftwareVersionNULLInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
                var hardwareVersionNotMatch = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionError}"); 
                var lessVersionInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.LessVersion}");
                var equalVersionInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.EqualVersion}");
                var fileNotExistInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FileNotExist}");

                // checkSuccess and errorInfo carry the first failed check; each later check runs
                // only while checkSuccess is still true, so the order below decides which message
                // is shown.
                bool checkSuccess = true;
                string errorInfo = null;

                string nowHardwareVersion = nowHardwareVersionTB.Text.Trim();
                string nowSoftwareVersion = nowSoftwareVersionTB.Text.Trim();
                string updateHardwareVersion = updateHardwareVersionTB.Text.Trim();
                string updateSoftwareVersion = updateSoftwareVersionTB.Text.Trim();
                string updateFile = updateFileTB.Text.Trim();


                // Order of checks: file path, file exists, current hardware, current software,
                // update hardware, update software, then hardware match.
                if (updateFile == null || updateFile.Length < 1)
                {
                    checkSuccess = false;
                    errorInfo = filePathNULLInfo;
                }
                else {
                    // File.Exists is checked on this machine at click time, so a file removed
                    // since the analysis is caught here.
                    if (!File.Exists(updateFile))
                    {
                        checkSuccess = false;
                        errorInfo = fileNotExistInfo;
                    }
                }
                if (checkSuccess)
                {
                    if (nowHardwareVersion == null || nowHardwareVersion.Length < 1)
                    {
                        checkSuccess = false;
                        errorInfo = hardwareVersionNULLInfo;
                    }
                }
                if (checkSuccess)
                {
                    if (nowSoftwareVersion == null || nowSoftwareVersion.Length < 1)
                    {
                        checkSuccess = false;
                        errorInfo = softwareVersionNULLInfo;
                    }
                }
                if (checkSuccess)
                {
                    if (updateHardwareVersion == null || updateHardwareVersion.Length < 1)
                    {
                        checkSuccess = false;
                        errorInfo = updateHardwareVersionNULLInfo;
                    }
                }
                if (checkSuccess)
                {
                    if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
                    {
                        checkSuccess = false;
                        errorInfo = updateSoftwareVersionNULLInfo;
                    }
                }

                if (checkSuccess)
                {
                    // Example: "H1;H2;" splits into H1, H2 and an empty entry that is dropped; a
                    // current version H2 passes and H3 fails. Entries are compared exactly, so "
                    // H2" with a leading space does not match "H2".
                    string[] strArr = updateHardwareVersion.Split(';');
                    List<string> strList = new List<string>();
                    foreach (string s in strArr)
                    {
                        if (s != null && s.Length > 0)
                        {
                            strList.Add(s);
                        }
                    }
                    if (!strList.Contains(nowHardwareVersion))
                    {
                        checkSuccess = false;
                        errorInfo = hardwareVersionNotMatch;
                    }
                }

                // At most one warning is shown, owned by this form; a failed check then skips
                // everything below.
                if (errorInfo != null && errorInfo.Length > 0)
                {
                    MessageBox.Show(this, errorInfo, warningText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                if (checkSuccess)
                {
                    // Versions such as "V1.10" are compared as numbers after a leading "V", so
                    // "1.10" is newer than "1.9" and "10.0" is newer than "2.0"; other text is
                    // compared as text. Only a result below zero or equal to zero asks the user to
                    // confirm.
                    Version updateVersion, nowVersion;
                    // Example of the text branch: "V2" trims to "2", which Version.TryParse
                    // rejects for having one part, so "V10" and "V2" are compared as whole
                    // strings; "V10" sorts first, giving a downgrade prompt. TrimStart removes
                    // only capital V.
                    int result = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(nowSoftwareVersion.TrimStart('V'), out nowVersion)
                        ? updateVersion.CompareTo(nowVersion)
                        : string.Compare(updateSoftwareVersion, nowSoftwareVersion);
                    DialogResult ret = DialogResult.Yes;
                    // A lower or equal version asks Yes/No; only Yes goes on, and a newer file
                    // proceeds without asking.
                    if (result < 0)
                    {
                        ret = MessageBox.Show(lessVersionInfo, warningText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else if (result == 0)
                    {
                        ret = MessageBox.Show(equalVersionInfo, warningText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else
                    {
                        ret = DialogResult.Yes;
                    }
                    if (ret == DialogResult.Yes)
                    {
                        log.Debug("调用远程任务模块升级固件");
                        //通过远程任务模块升级固件
                        Dictionary<string, string> upgradeFirmwareParam = new Dictionary<string, string>();
                        upgradeFirmwareParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                        upgradeFirmwareParam.Add("IPAddress", device.Value<string>("IPAddress"));
                        // updateFile is the trimmed text of updateFileTB, the path that
                        // File.Exists just accepted.
                        upgradeFirmwareParam.Add("FilePath", updateFile);
                        // The upgrade request runs on its own thread, and its outcome is only
                        // logged, like the other device actions.
                        var thread = new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Remote/UpgradeFirmware", JObject.FromObject(upgradeFirmwareParam))
                            .Success((object _) =>
                            {
                                log.Debug("远程任务模块成功升级固件");
                            }).Error((Exception ex) =>
                            {
                                log.Error(ex, "远程任务模块未能成功升级固件");
                            }).Request();
                        });
                        thread.Start();
                    }
                }
            }
        }

        //恢复出厂设置
        private void resetBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                var warningText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                var restoreFactorySettingInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestoreFactorySettings}");
                // Confirmed with this form as owner; No, or closing the box, sends nothing.
                DialogResult ret = MessageBox.Show(this, restoreFactorySettingInfo, warningText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重置设备");
                    //通过远程任务设置参数重置设备
                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", device.Value<string>("IPAddress"));
                    var thread = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/ResetDevice", JObject.FromObject(resetDeviceParam))
                        .Success((object _) =>
                        {
                            log.Debug("远程任务模块成功重置设备");
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功重置设备");
                        }).Request();
                    });
                    thread.Start();
                }
            }
        }

        // Same flow as resetBtn_Click with /Remote/RestartDevice; the dictionary reuses the reset
        // name but holds the same two ids.
        private void rebootPLCBtn_Click(object sender, EventArgs e)
        {
            var device = this.Tag as JToken;
            if (device != null)
            {
                var warningText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                var restartDeviceInfo = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestartDevice}");
                DialogResult ret = MessageBox.Show(this, restartDeviceInfo, warningText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重启设备");
                    //通过远程任务模块重启设备
                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", device.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", device.Value<string>("IPAddress"));
                    var thread = new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/RestartDevice", JObject.FromObject(resetDeviceParam))
                        .Success((object _) =>
                        {
                            log.Debug("远程任务模块成功重启设备");
                        }).Error((Exception ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功重启设备");
                        }).Request();
                    });
                    thread.Start();
                }
            }
        }

        private void CM710ManageForm_Load(object sender, EventArgs e)
        {
            // The push has to come before any click, since the handlers Peek the stack for dialog
            // owners; Fill follows so the fields are set before the form is shown.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            Fill();
        }

        private void CM710ManageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pops once per close, pairing the Push in Load.
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        }

        // Disposes the designer container when present, then lets the base form dispose its
        // controls.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Designer layout: ApplyResources loads each control's text and geometry from the form's
        // resources by control name, and the click, key and form events are wired here. Pages are
        // added as common, activation, firmware, safety; the constructor may remove activation
        // afterwards.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM710ManageForm));
            this.firmwareTB = new System.Windows.Forms.TabPage();
            this.upgradeFirmwarePanel = new System.Windows.Forms.Panel();
            this.updateHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateHardwareVersionLB = new System.Windows.Forms.Label();
            this.nowHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.nowHardwareVersionLB = new System.Windows.Forms.Label();
            this.updateBtn = new System.Windows.Forms.Button();
            this.openFileBtn = new System.Windows.Forms.Button();
            this.updateFileTB = new System.Windows.Forms.TextBox();
            this.updateFileLB = new System.Windows.Forms.Label();
            this.updateSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.updateSoftwareVersionLB = new System.Windows.Forms.Label();
            this.nowSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.nowSoftwareVersionLB = new System.Windows.Forms.Label();
            this.deviceCommonTB = new System.Windows.Forms.TabPage();
            this.deviceCommonPanel = new System.Windows.Forms.Panel();
            this.deviceLogGB = new System.Windows.Forms.GroupBox();
            this.downloadLogBtn = new System.Windows.Forms.Button();
            this.switchHostGB = new System.Windows.Forms.GroupBox();
            this.switchHostBtn = new System.Windows.Forms.Button();
            this.blinkGB = new System.Windows.Forms.GroupBox();
            this.blinkBtn = new System.Windows.Forms.Button();
            this.blinkTimeUnitLB = new System.Windows.Forms.Label();
            this.blinkTimeLB = new System.Windows.Forms.Label();
            this.blinkTimeTB = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.deviceActivationTB = new System.Windows.Forms.TabPage();
            this.deviceActivationPanel = new System.Windows.Forms.Panel();
            this.laveTimeUnitLB = new System.Windows.Forms.Label();
            this.actBtn = new System.Windows.Forms.Button();
            this.actCodeTB = new System.Windows.Forms.TextBox();
            this.infoLB = new System.Windows.Forms.Label();
            this.laveTimeTB = new System.Windows.Forms.TextBox();
            this.laveTimeLB = new System.Windows.Forms.Label();
            this.actStatusTB = new System.Windows.Forms.TextBox();
            this.actStatusLB = new System.Windows.Forms.Label();
            this.deviceSafeTB = new System.Windows.Forms.TabPage();
            this.deviceSafePanel = new System.Windows.Forms.Panel();
            this.deviceReboootGB = new System.Windows.Forms.GroupBox();
            this.deviceRestartLB = new System.Windows.Forms.Label();
            this.rebootPLCBtn = new System.Windows.Forms.Button();
            this.deviceResetGB = new System.Windows.Forms.GroupBox();
            this.deviceResetLB = new System.Windows.Forms.Label();
            this.resetBtn = new System.Windows.Forms.Button();
            this.deviceLogSFD = new System.Windows.Forms.SaveFileDialog();
            this.upgradeFirmwareOFD = new System.Windows.Forms.OpenFileDialog();
            this.firmwareTB.SuspendLayout();
            this.upgradeFirmwarePanel.SuspendLayout();
            this.deviceCommonTB.SuspendLayout();
            this.deviceCommonPanel.SuspendLayout();
            this.deviceLogGB.SuspendLayout();
            this.switchHostGB.SuspendLayout();
            this.blinkGB.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.deviceActivationTB.SuspendLayout();
            this.deviceActivationPanel.SuspendLayout();
            this.deviceSafeTB.SuspendLayout();
            this.deviceSafePanel.SuspendLayout();
            this.deviceReboootGB.SuspendLayout();
            this.deviceResetGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // firmwareTB
            // 
            resources.ApplyResources(this.firmwareTB, "firmwareTB");
            this.firmwareTB.Controls.Add(this.upgradeFirmwarePanel);
            this.firmwareTB.Name = "firmwareTB";
            this.firmwareTB.UseVisualStyleBackColor = true;
            // 
            // upgradeFirmwarePanel
            // 
            resources.ApplyResources(this.upgradeFirmwarePanel, "upgradeFirmwarePanel");
            this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateHardwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowHardwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateBtn);
            this.upgradeFirmwarePanel.Controls.Add(this.openFileBtn);
            this.upgradeFirmwarePanel.Controls.Add(this.updateFileTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateFileLB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.updateSoftwareVersionLB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionTB);
            this.upgradeFirmwarePanel.Controls.Add(this.nowSoftwareVersionLB);
            this.upgradeFirmwarePanel.Name = "upgradeFirmwarePanel";
            // 
            // updateHardwareVersionTB
            // 
            resources.ApplyResources(this.updateHardwareVersionTB, "updateHardwareVersionTB");
            this.updateHardwareVersionTB.Name = "updateHardwareVersionTB";
            this.updateHardwareVersionTB.ReadOnly = true;
            // 
            // updateHardwareVersionLB
            // 
            resources.ApplyResources(this.updateHardwareVersionLB, "updateHardwareVersionLB");
            this.updateHardwareVersionLB.Name = "updateHardwareVersionLB";
            // 
            // nowHardwareVersionTB
            // 
            resources.ApplyResources(this.nowHardwareVersionTB, "nowHardwareVersionTB");
            this.nowHardwareVersionTB.Name = "nowHardwareVersionTB";
            this.nowHardwareVersionTB.ReadOnly = true;
            // 
            // nowHardwareVersionLB
            // 
            resources.ApplyResources(this.nowHardwareVersionLB, "nowHardwareVersionLB");
            this.nowHardwareVersionLB.Name = "nowHardwareVersionLB";
            // 
            // updateBtn
            // 
            resources.ApplyResources(this.updateBtn, "updateBtn");
            this.updateBtn.Name = "updateBtn";
            this.updateBtn.UseVisualStyleBackColor = true;
            this.updateBtn.Click += new System.EventHandler(this.updateBtn_Click);
            // 
            // openFileBtn
            // 
            resources.ApplyResources(this.openFileBtn, "openFileBtn");
            this.openFileBtn.Name = "openFileBtn";
            this.openFileBtn.UseVisualStyleBackColor = true;
            this.openFileBtn.Click += new System.EventHandler(this.openFileBtn_Click);
            // 
            // updateFileTB
            // 
            resources.ApplyResources(this.updateFileTB, "updateFileTB");
            this.updateFileTB.Name = "updateFileTB";
            this.updateFileTB.ReadOnly = true;
            // 
            // updateFileLB
            // 
            resources.ApplyResources(this.updateFileLB, "updateFileLB");
            this.updateFileLB.Name = "updateFileLB";
            // 
            // updateSoftwareVersionTB
            // 
            resources.ApplyResources(this.updateSoftwareVersionTB, "updateSoftwareVersionTB");
            this.updateSoftwareVersionTB.Name = "updateSoftwareVersionTB";
            this.updateSoftwareVersionTB.ReadOnly = true;
            // 
            // updateSoftwareVersionLB
            // 
            resources.ApplyResources(this.updateSoftwareVersionLB, "updateSoftwareVersionLB");
            this.updateSoftwareVersionLB.Name = "updateSoftwareVersionLB";
            // 
            // nowSoftwareVersionTB
            // 
            resources.ApplyResources(this.nowSoftwareVersionTB, "nowSoftwareVersionTB");
            this.nowSoftwareVersionTB.Name = "nowSoftwareVersionTB";
            this.nowSoftwareVersionTB.ReadOnly = true;
            // 
            // nowSoftwareVersionLB
            // 
            resources.ApplyResources(this.nowSoftwareVersionLB, "nowSoftwareVersionLB");
            this.nowSoftwareVersionLB.Name = "nowSoftwareVersionLB";
            // 
            // deviceCommonTB
            // 
            resources.ApplyResources(this.deviceCommonTB, "deviceCommonTB");
            this.deviceCommonTB.Controls.Add(this.deviceCommonPanel);
            this.deviceCommonTB.Name = "deviceCommonTB";
            this.deviceCommonTB.UseVisualStyleBackColor = true;
            // 
            // deviceCommonPanel
            // 
            resources.ApplyResources(this.deviceCommonPanel, "deviceCommonPanel");
            this.deviceCommonPanel.Controls.Add(this.deviceLogGB);
            this.deviceCommonPanel.Controls.Add(this.switchHostGB);
            this.deviceCommonPanel.Controls.Add(this.blinkGB);
            this.deviceCommonPanel.Name = "deviceCommonPanel";
            // 
            // deviceLogGB
            // 
            resources.ApplyResources(this.deviceLogGB, "deviceLogGB");
            this.deviceLogGB.Controls.Add(this.downloadLogBtn);
            this.deviceLogGB.Name = "deviceLogGB";
            this.deviceLogGB.TabStop = false;
            // 
            // downloadLogBtn
            // 
            resources.ApplyResources(this.downloadLogBtn, "downloadLogBtn");
            this.downloadLogBtn.Name = "downloadLogBtn";
            this.downloadLogBtn.UseVisualStyleBackColor = true;
            this.downloadLogBtn.Click += new System.EventHandler(this.downloadLogBtn_Click);
            // 
            // switchHostGB
            // 
            resources.ApplyResources(this.switchHostGB, "switchHostGB");
            this.switchHostGB.Controls.Add(this.switchHostBtn);
            this.switchHostGB.Name = "switchHostGB";
            this.switchHostGB.TabStop = false;
            // 
            // switchHostBtn
            // 
            resources.ApplyResources(this.switchHostBtn, "switchHostBtn");
            this.switchHostBtn.Name = "switchHostBtn";
            this.switchHostBtn.UseVisualStyleBackColor = true;
            this.switchHostBtn.Click += new System.EventHandler(this.switchHostBtn_Click);
            // 
            // blinkGB
            // 
            resources.ApplyResources(this.blinkGB, "blinkGB");
            this.blinkGB.Controls.Add(this.blinkBtn);
            this.blinkGB.Controls.Add(this.blinkTimeUnitLB);
            this.blinkGB.Controls.Add(this.blinkTimeLB);
            this.blinkGB.Controls.Add(this.blinkTimeTB);
            this.blinkGB.Name = "blinkGB";
            this.blinkGB.TabStop = false;
            // 
            // blinkBtn
            // 
            resources.ApplyResources(this.blinkBtn, "blinkBtn");
            this.blinkBtn.Name = "blinkBtn";
            this.blinkBtn.UseVisualStyleBackColor = true;
            this.blinkBtn.Click += new System.EventHandler(this.blinkBtn_Click);
            // 
            // blinkTimeUnitLB
            // 
            resources.ApplyResources(this.blinkTimeUnitLB, "blinkTimeUnitLB");
            this.blinkTimeUnitLB.Name = "blinkTimeUnitLB";
            // 
            // blinkTimeLB
            // 
            resources.ApplyResources(this.blinkTimeLB, "blinkTimeLB");
            this.blinkTimeLB.Name = "blinkTimeLB";
            // 
            // blinkTimeTB
            // 
            resources.ApplyResources(this.blinkTimeTB, "blinkTimeTB");
            this.blinkTimeTB.Name = "blinkTimeTB";
            this.blinkTimeTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.blinkTimeTB_KeyPress);
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.deviceCommonTB);
            this.tabControl.Controls.Add(this.deviceActivationTB);
            this.tabControl.Controls.Add(this.firmwareTB);
            this.tabControl.Controls.Add(this.deviceSafeTB);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // deviceActivationTB
            // 
            resources.ApplyResources(this.deviceActivationTB, "deviceActivationTB");
            this.deviceActivationTB.Controls.Add(this.deviceActivationPanel);
            this.deviceActivationTB.Name = "deviceActivationTB";
            this.deviceActivationTB.UseVisualStyleBackColor = true;
            // 
            // deviceActivationPanel
            // 
            resources.ApplyResources(this.deviceActivationPanel, "deviceActivationPanel");
            this.deviceActivationPanel.Controls.Add(this.laveTimeUnitLB);
            this.deviceActivationPanel.Controls.Add(this.actBtn);
            this.deviceActivationPanel.Controls.Add(this.actCodeTB);
            this.deviceActivationPanel.Controls.Add(this.infoLB);
            this.deviceActivationPanel.Controls.Add(this.laveTimeTB);
            this.deviceActivationPanel.Controls.Add(this.laveTimeLB);
            this.deviceActivationPanel.Controls.Add(this.actStatusTB);
            this.deviceActivationPanel.Controls.Add(this.actStatusLB);
            this.deviceActivationPanel.Name = "deviceActivationPanel";
            // 
            // laveTimeUnitLB
            // 
            resources.ApplyResources(this.laveTimeUnitLB, "laveTimeUnitLB");
            this.laveTimeUnitLB.Name = "laveTimeUnitLB";
            // 
            // actBtn
            // 
            resources.ApplyResources(this.actBtn, "actBtn");
            this.actBtn.Name = "actBtn";
            this.actBtn.UseVisualStyleBackColor = true;
            this.actBtn.Click += new System.EventHandler(this.actBtn_Click);
            // 
            // actCodeTB
            // 
            resources.ApplyResources(this.actCodeTB, "actCodeTB");
            this.actCodeTB.Name = "actCodeTB";
            // 
            // infoLB
            // 
            resources.ApplyResources(this.infoLB, "infoLB");
            this.infoLB.Name = "infoLB";
            // 
            // laveTimeTB
            // 
            resources.ApplyResources(this.laveTimeTB, "laveTimeTB");
            this.laveTimeTB.Name = "laveTimeTB";
            this.laveTimeTB.ReadOnly = true;
            // 
            // laveTimeLB
            // 
            resources.ApplyResources(this.laveTimeLB, "laveTimeLB");
            this.laveTimeLB.Name = "laveTimeLB";
            // 
            // actStatusTB
            // 
            resources.ApplyResources(this.actStatusTB, "actStatusTB");
            this.actStatusTB.Name = "actStatusTB";
            this.actStatusTB.ReadOnly = true;
            // 
            // actStatusLB
            // 
            resources.ApplyResources(this.actStatusLB, "actStatusLB");
            this.actStatusLB.Name = "actStatusLB";
            // 
            // deviceSafeTB
            // 
            resources.ApplyResources(this.deviceSafeTB, "deviceSafeTB");
            this.deviceSafeTB.Controls.Add(this.deviceSafePanel);
            this.deviceSafeTB.Name = "deviceSafeTB";
            this.deviceSafeTB.UseVisualStyleBackColor = true;
            // 
            // deviceSafePanel
            // 
            resources.ApplyResources(this.deviceSafePanel, "deviceSafePanel");
            this.deviceSafePanel.Controls.Add(this.deviceReboootGB);
            this.deviceSafePanel.Controls.Add(this.deviceResetGB);
            this.deviceSafePanel.Name = "deviceSafePanel";
            // 
            // deviceReboootGB
            // 
            resources.ApplyResources(this.deviceReboootGB, "deviceReboootGB");
            this.deviceReboootGB.Controls.Add(this.deviceRestartLB);
            this.deviceReboootGB.Controls.Add(this.rebootPLCBtn);
            this.deviceReboootGB.Name = "deviceReboootGB";
            this.deviceReboootGB.TabStop = false;
            // 
            // deviceRestartLB
            // 
            resources.ApplyResources(this.deviceRestartLB, "deviceRestartLB");
            this.deviceRestartLB.Name = "deviceRestartLB";
            // 
            // rebootPLCBtn
            // 
            resources.ApplyResources(this.rebootPLCBtn, "rebootPLCBtn");
            this.rebootPLCBtn.Name = "rebootPLCBtn";
            this.rebootPLCBtn.UseVisualStyleBackColor = true;
            this.rebootPLCBtn.Click += new System.EventHandler(this.rebootPLCBtn_Click);
            // 
            // deviceResetGB
            // 
            resources.ApplyResources(this.deviceResetGB, "deviceResetGB");
            this.deviceResetGB.Controls.Add(this.deviceResetLB);
            this.deviceResetGB.Controls.Add(this.resetBtn);
            this.deviceResetGB.Name = "deviceResetGB";
            this.deviceResetGB.TabStop = false;
            // 
            // deviceResetLB
            // 
            resources.ApplyResources(this.deviceResetLB, "deviceResetLB");
            this.deviceResetLB.Name = "deviceResetLB";
            // 
            // resetBtn
            // 
            resources.ApplyResources(this.resetBtn, "resetBtn");
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.resetBtn_Click);
            // 
            // deviceLogSFD
            // 
            resources.ApplyResources(this.deviceLogSFD, "deviceLogSFD");
            // 
            // upgradeFirmwareOFD
            // 
            resources.ApplyResources(this.upgradeFirmwareOFD, "upgradeFirmwareOFD");
            // 
            // CM710ManageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM710ManageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CM710ManageForm_FormClosing);
            this.Load += new System.EventHandler(this.CM710ManageForm_Load);
            this.firmwareTB.ResumeLayout(false);
            this.upgradeFirmwarePanel.ResumeLayout(false);
            this.upgradeFirmwarePanel.PerformLayout();
            this.deviceCommonTB.ResumeLayout(false);
            this.deviceCommonPanel.ResumeLayout(false);
            this.deviceLogGB.ResumeLayout(false);
            this.switchHostGB.ResumeLayout(false);
            this.blinkGB.ResumeLayout(false);
            this.blinkGB.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.deviceActivationTB.ResumeLayout(false);
            this.deviceActivationPanel.ResumeLayout(false);
            this.deviceActivationPanel.PerformLayout();
            this.deviceSafeTB.ResumeLayout(false);
            this.deviceSafePanel.ResumeLayout(false);
            this.deviceReboootGB.ResumeLayout(false);
            this.deviceResetGB.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
