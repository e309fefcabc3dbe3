/*
 * Manages one networked device whose details arrive as a JToken in the form's Tag. Load pushes the
 * form onto the GUI stack and fills the fields from that token, and FormClosing pops it again.
 * Each action button reads NetworkCardId and IPAddress from the same Tag, builds a small parameter
 * dictionary and sends it to a "/Remote/..." endpoint through ServerClient on a new background
 * thread, only logging the outcome. Firmware upgrade takes two steps: choosing a file asks the
 * server to analyse it and fills the target-version boxes back on the UI thread, then the update
 * button checks those boxes against the current versions before sending.
 */
using ICSharpCode.SharpZipLib.Zip;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700
{
    [AppUIAttribute(Names = new string[] {"CM730ManageForm"}, Types = new Type[] {typeof (CM730ManageForm)})]
	public partial class CM730ManageForm : Form
	{
        // One static logger shared by every instance of the form; the actions below log a debug
        // line before sending and a debug or error line from the callbacks.
        private static Logger log = LogManager.GetCurrentClassLogger();

		// Every request below goes through this field, and nothing in this class assigns it, so it
		// has to be set from outside before any button that sends a request is pressed.
		[AppResource]
		public IEventServerClient ServerClient;

		// Builds the controls first, since the tab removal below needs tabControl and
		// deviceActivationTB to exist.
		public CM730ManageForm()
		{
			this.InitializeComponent();

			// A role value above 2 hides activation, e.g. role 3 loses the tab while role 2 keeps
			// it. Removing the page only detaches it, so actBtn and its handler still exist but
			// cannot be reached.
			if (TorvoLin.TAppManager.TApp.GetService<int>("UserRole") > 2)
			{
				tabControl.TabPages.Remove(deviceActivationTB);
			}
		}

		// Copies device details from the Tag token into the controls; if Tag is not a JToken,
		// every control keeps its designer value and blinkTimeTB stays empty.
		private void Fill()
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string activatedStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Activated}");
                string noActivatedStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.DeviceNotActive}");

                // The host-switch action is offered only for a device reported as host.
                bool IsHost = @params.Value<bool>("IsHost");
                if (IsHost)
                {
                    switchHostBtn.Enabled = true;
                }
                else
                {
                    switchHostBtn.Enabled = false;
                }

                string state = @params.Value<string>("State");
                // Only the exact string "1" counts as activated; any other value, including a
                // missing one, shows the not-activated text.
                if (state == "1")
                {
                    actStatusTB.Text = activatedStr;
                }
                else
                {
                    actStatusTB.Text = noActivatedStr;
                }

                // Remaining days and both current versions are shown as given; updateBtn_Click
                // later reads the version boxes back to validate an upgrade.
                laveTimeTB.Text = @params.Value<string>("RemainDay");

                nowHardwareVersionTB.Text = @params.Value<string>("HardwareVersion");
                nowSoftwareVersionTB.Text = @params.Value<string>("SoftwareVersion");

                // Resets the blink duration to 5 every time Fill runs, overwriting whatever was
                // typed before.
                blinkTimeTB.Text = "5";
            }
		}

		// Only digits, Enter and Backspace get through. Pasted text does not raise KeyPress, so
		// int.TryParse below can still receive other characters.
		private void blinkTimeTB_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter and Backspace pass so the box stays editable; every other key is swallowed.
			if (char.IsNumber(e.KeyChar) || e.KeyChar == '\r' || e.KeyChar == '\b')
			{
				return;
			}
			e.Handled = true;
		}

		// Asks the device to blink for the number in blinkTimeTB, falling back to 5 when the box
		// is blank or the text does not parse. For example "" gives 5, "12" gives 12, and a pasted
		// "abc" or a value past int range such as "99999999999" fails TryParse and also gives 5.
		private void blinkBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string blinkTimeStrTmp = blinkTimeTB.Text.Trim();
                if (blinkTimeStrTmp == null || blinkTimeStrTmp.Length < 1)
                {
                    blinkTimeStrTmp = "5";
                }
                int blinkTime;
                if (!int.TryParse(blinkTimeStrTmp, out blinkTime))
                {
                    blinkTime = 5;
                }

                log.Debug("调用远程任务模块使设备闪烁");

                Dictionary<string, object> blinkParam = new Dictionary<string, object>();
                blinkParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                blinkParam.Add("IPAddress", @params.Value<string>("IPAddress"));
                // BlinkTime is sent as an int, which is why this dictionary holds objects while
                // the other actions use strings.
                blinkParam.Add("BlinkTime", blinkTime);

                // Each click starts its own thread, so the UI stays responsive and several
                // requests can be in flight at once.
                new Thread(() =>
                {
                    // A new thread does not take the UI thread's culture, so the app's Language
                    // service value is applied here for anything localised on this thread.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    // Success and Error register the callbacks and Request sends; neither callback
                    // touches the UI, so the user gets no feedback beyond the log.
                    ServerClient.CreateRequest("/Remote/BlinkDevice", JObject.FromObject(blinkParam)).Success(_ =>
                    {
                        log.Debug("远程任务模块成功使设备闪烁");
                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功使设备闪烁");
                    }).Request();
                }).Start();
            }
		}

		// Sends a host switch for the device named in Tag; the button is enabled only when Fill
		// saw IsHost true.
		private void switchHostBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                log.Debug("调用远程任务模块切换主备机");

                Dictionary<string, string> switchHostParam = new Dictionary<string, string>();
                switchHostParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                switchHostParam.Add("IPAddress", @params.Value<string>("IPAddress"));

                new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remote/SwitchHost", JObject.FromObject(switchHostParam)).Success(_ =>
                    {
                        log.Debug("远程任务模块成功切换主备机");
                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功切换主备机");
                    }).Request();
                }).Start();
            }
		}

		// Lets the user pick a save path and asks the remote endpoint to write the device log
		// there; a cancelled dialog or an empty file name sends nothing.
		private void downloadLogBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                // The dialog is owned by the form on top of the GUI stack, which is this form once
                // Load has pushed it.
                DialogResult dr = deviceLogSFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                if (dr == DialogResult.OK)
                {
                    string logPath = deviceLogSFD.FileName;
                    if (logPath != null && logPath.Length > 0)
                    {
                        log.Debug("调用远程任务模块下载设备日志");

                        Dictionary<string, string> downloadFileParam = new Dictionary<string, string>();
                        downloadFileParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                        downloadFileParam.Add("IPAddress", @params.Value<string>("IPAddress"));
                        // FilePath is the local path chosen in the dialog; the endpoint receives
                        // it as a string alongside the device identifiers.
                        downloadFileParam.Add("FilePath", logPath);

                        new Thread(() =>
                        {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                            ServerClient.CreateRequest("/Remote/GetDeviceLog", JObject.FromObject(downloadFileParam)).Success(_ =>
                            {
                                log.Debug("远程任务模块成功下载设备日志");
                            }).Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功下载设备日志");
                            }).Request();
                        }).Start();
                    }
                }
            }
		}

		// Sends the typed activation code for the device; a blank or whitespace-only code shows a
		// warning and returns before any request.
		private void actBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string warningStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string actCodeIsNullStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Active.CodeNULL}");

                string activeCode = actCodeTB.Text.Trim();
                if (activeCode == null || activeCode.Length < 1)
                {
                    MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), actCodeIsNullStr, warningStr, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                log.Debug("调用远程任务模块激活设备");

                Dictionary<string, string> activeDeviceParam = new Dictionary<string, string>();
                activeDeviceParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                activeDeviceParam.Add("IPAddress", @params.Value<string>("IPAddress"));
                activeDeviceParam.Add("ActivationCode", activeCode);

                new Thread(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    ServerClient.CreateRequest("/Remote/ActiveDevice", JObject.FromObject(activeDeviceParam)).Success(_ =>
                    {
                        log.Debug("远程任务模块成功激活设备");
                    }).Error(ex =>
                    {
                        log.Error(ex, "远程任务模块未能成功激活设备");
                    }).Request();
                }).Start();
            }
		}

		// Unlike the other actions this does not read Tag, so it works even without device
		// details; it only fills the three upgrade boxes and sends no firmware.
		private void openFileBtn_Click(object sender, EventArgs e)
		{
            DialogResult dr = upgradeFirmwareOFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
            if (dr == DialogResult.OK)
            {
                string filePath = upgradeFirmwareOFD.FileName;
                if (filePath != null && filePath.Length > 0)
                {
                    log.Debug("调用业务模块分析固件升级文件");
                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        JToken fileInfoJToken = null;
                        // The request body here is the bare file path string rather than a
                        // dictionary, and the reply is expected as a JToken carrying
                        // HardwareVersion, SoftwareVersion and FilePath.
                        ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath).Success(fileInfoObject =>
                        {
                            log.Debug("业务模块成功分析固件升级文件");
                            fileInfoJToken = fileInfoObject as JToken;
                        }).Error(ex =>
                        {
                            log.Error(ex, "业务模块未能成功分析固件升级文件");
                        }).Request();

                        // fileInfoJToken is read right after Request returns, so this relies on
                        // Request having run the Success callback by then; on an error or a reply
                        // that is not a JToken it stays null and the boxes are left unchanged.
                        if (fileInfoJToken != null)
                        {
                            try
                            {
                                // Controls belong to the UI thread, so the update is marshalled
                                // there with Invoke and this worker waits until it has run.
                                this.Invoke(new MethodInvoker(() =>
                                {
                                    updateHardwareVersionTB.Text = fileInfoJToken.Value<string>("HardwareVersion");
                                    updateSoftwareVersionTB.Text = fileInfoJToken.Value<string>("SoftwareVersion");
                                    // The path shown, and later sent by updateBtn_Click, is the
                                    // one the server returns, not directly the dialog's FileName.
                                    updateFileTB.Text = fileInfoJToken.Value<string>("FilePath");
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                // Closed while the file was analysed: no handle is left to fill.
                            }
                        }
                    }).Start();
                }
            }
		}

		// Validates the upgrade and, after any prompt, sends it. Checks run in order and each
		// later one runs only while valid is still true, so just the first failure is reported: no
		// file, missing file, empty current hardware, empty current software, empty target
		// hardware, empty target software, then hardware mismatch.
		private void updateBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string warningStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string fileNULLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FilePathNULL}");
                string hardwareVersionNULLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionNULL}");
                string softwareVersionNULLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.SoftwareVersionNULL}");
                string updateHardwareVersionNULLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateHardwareVersionNULL}");
                string updateSoftwareVersionNULLStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
                string hardwareVersionNotMatchStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionError}");
                string lessVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.LessVersion}");
                string equalVersionStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.EqualVersion}");
                string fileNotExistStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FileNotExist}");

                bool valid = true;
                string errorMsg = null;

                string nowHardwareVersion = nowHardwareVersionTB.Text.Trim();
                string nowSoftwareVersion = nowSoftwareVersionTB.Text.Trim();
                string updateHardwareVersions = updateHardwareVersionTB.Text.Trim();
                string updateSoftwareVersion = updateSoftwareVersionTB.Text.Trim();
                string updateFile = updateFileTB.Text.Trim();

                if (updateFile == null || updateFile.Length < 1)
                {
                    valid = false;
                    errorMsg = fileNULLStr;
                }
                else
                {
                    // File.Exists is checked on this machine at click time, so a file deleted
                    // after analysis is caught here.
                    if (!File.Exists(updateFile))
                    {
                        valid = false;
                        errorMsg = fileNotExistStr;
                    }
                }

                if (valid)
                {
                    if (nowHardwareVersion == null || nowHardwareVersion.Length < 1)
                    {
                        valid = false;
                        errorMsg = hardwareVersionNULLStr;
                    }
                }

                if (valid)
                {
                    if (nowSoftwareVersion == null || nowSoftwareVersion.Length < 1)
                    {
                        valid = false;
                        errorMsg = softwareVersionNULLStr;
                    }
                }

                if (valid)
                {
                    if (updateHardwareVersions == null || updateHardwareVersions.Length < 1)
                    {
                        valid = false;
                        errorMsg = updateHardwareVersionNULLStr;
                    }
                }

                if (valid)
                {
                    if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
                    {
                        valid = false;
                        errorMsg = updateSoftwareVersionNULLStr;
                    }
                }

                if (valid)
                {
                    // The target hardware field is a semicolon-separated list with empty entries
                    // dropped; the current version must equal one entry exactly and
                    // case-sensitively. For example "H1;H2;" gives [H1, H2], so current "H2"
                    // passes while "h2" or " H2" fails.
                    string[] updateHardwareVersionArray = updateHardwareVersions.Split(';');
                    List<string> updateHardwareVersionList = new List<string>();
                    foreach (string updateHardwareVersion in updateHardwareVersionArray)
                    {
                        if (updateHardwareVersion != null && updateHardwareVersion.Length > 0)
                        {
                            updateHardwareVersionList.Add(updateHardwareVersion);
                        }
                    }
                    if (!updateHardwareVersionList.Contains(nowHardwareVersion))
                    {
                        valid = false;
                        errorMsg = hardwareVersionNotMatchStr;
                    }
                }

                // A failed check shows its single message, owned by this form, and the method then
                // falls through with valid false.
                if (errorMsg != null && errorMsg.Length > 0)
                {
                    MessageBox.Show(this, errorMsg, warningStr, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }

                if (valid)
                {
                    // Versions such as "V1.10" are compared as numbers after a leading "V", so
                    // "1.10" is newer than "1.9"; other text is compared as text. For example, "1.2"
                    // against "1.3" gives a negative result, which triggers the downgrade prompt.
                    Version updateVersion, nowVersion;
                    // TrimStart removes every leading 'V', and the numeric path is taken only when
                    // both sides parse; if either fails, the untrimmed strings are compared with a
                    // culture-sensitive string.Compare. For example "1.10" against "beta" uses the
                    // text comparison.
                    int compare = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(nowSoftwareVersion.TrimStart('V'), out nowVersion)
                        ? updateVersion.CompareTo(nowVersion)
                        : string.Compare(updateSoftwareVersion, nowSoftwareVersion);

                    // 提示范围
                    DialogResult msgResult = DialogResult.Yes;
                    // Downgrades and same-version reinstalls need a Yes from the user; a newer
                    // version is sent without asking. These prompts have no owner window, unlike
                    // the error message above.
                    if (compare < 0)
                    {
                        msgResult = MessageBox.Show(lessVersionStr, warningStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else if (compare == 0)
                    {
                        msgResult = MessageBox.Show(equalVersionStr, warningStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else
                    {
                        msgResult = DialogResult.Yes;
                    }

                    if (msgResult == DialogResult.Yes)
                    {
                        log.Debug("调用远程任务模块升级固件");

                        Dictionary<string, string> upgradeFirmwareParam = new Dictionary<string, string>();
                        upgradeFirmwareParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                        upgradeFirmwareParam.Add("IPAddress", @params.Value<string>("IPAddress"));
                        // FilePath is the trimmed text of updateFileTB, the same path that passed
                        // File.Exists above.
                        upgradeFirmwareParam.Add("FilePath", updateFile);

                        // This worker does not set CurrentUICulture, so it runs with the thread's
                        // default culture, unlike the other request threads.
                        new Thread(() =>
                        {
                            ServerClient.CreateRequest("/Remote/UpgradeFirmware", JObject.FromObject(upgradeFirmwareParam)).Success(_ =>
                            {
                                log.Debug("远程任务模块成功升级固件");
                            }).Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功升级固件");
                            }).Request();
                        }).Start();
                    }
                }
            }
		}

		// Asks for confirmation and, on Yes, sends a factory reset for the device in Tag; No sends
		// nothing.
		private void resetBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string warningStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string resetWaringInfoStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestoreFactorySettings}");
                DialogResult msgResult = MessageBox.Show(this, resetWaringInfoStr, warningStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (msgResult == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重置设备");

                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", @params.Value<string>("IPAddress"));

                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/ResetDevice", JObject.FromObject(resetDeviceParam)).Success(_ =>
                        {
                            log.Debug("远程任务模块成功重置设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "远程任务模块未能成功重置设备");
                        }).Request();
                    }).Start();
                }
            }
		}

		// Same confirm-then-send pattern as the reset, but with a restart prompt and the
		// "/Remote/RestartDevice" endpoint; the dictionary keeps the reset method's name.
		private void rebootPLCBtn_Click(object sender, EventArgs e)
		{
            JToken @params = this.Tag as JToken;
            if (@params != null)
            {
                string warningStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string resetWaringInfoStr = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestartDevice}");
                DialogResult msgResult = MessageBox.Show(this, resetWaringInfoStr, warningStr, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (msgResult == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重启设备");

                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", @params.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", @params.Value<string>("IPAddress"));

                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/RestartDevice", JObject.FromObject(resetDeviceParam)).Success(_ =>
                        {
                            log.Debug("远程任务模块成功重启设备");
                        }).Error(ex =>
                        {
                            log.Error(ex, "远程任务模块未能成功重启设备");
                        }).Request();
                    }).Start();
                }
            }
		}

		private void CM730ManageForm_Load(object sender, EventArgs e)
		{
			// Pushing before Fill makes this form the one Peek returns, so dialogs opened from its
			// buttons are owned by it.
			TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);

			Fill();
		}

		// Pops whatever is on top without checking it is this form, so it relies on each Load push
		// being matched by exactly one pop here.
		private void CM730ManageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
		}
	}
}
