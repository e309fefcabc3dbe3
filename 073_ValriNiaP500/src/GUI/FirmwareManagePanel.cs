/*
 * Shows a device's current hardware and software versions and sends it a firmware upgrade.
 * RenderUI fills the current-version boxes from the JToken in Tag. The open-file button sends the
 * chosen path to "/UpgradeFirmwareFile/GetFileInfo" on a background thread and puts the returned
 * versions and path into the update boxes. The update button runs Check, which validates those
 * boxes against Tag and the current versions, and then sends the resulting parameters to
 * "/Remoter/UpgradeFirmware" on another thread. ServerClient, LanguageHelper and GUIStack are
 * filled through AppResource, and CloseUI clears them, so both handlers expect CloseUI to come
 * last.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RemoterClient = Mimevan.Tools.CSS.Local.IEventServerClient;

namespace ValriNia.P500.GUI
{
    public partial class FirmwareManagePanel : UserControl, IAppUI
    {
        /**
         * 远程任务模块
         */
        [AppResource]
        public RemoterClient ServerClient;

        /// <summary>
        /// Only the error caption in Check comes from this field; the other texts in Check come
        /// from the "LanguageHelper" service that TorvoLin.TAppManager.TApp returns.
        /// </summary>
        [AppResource(nameof(LanguageHelper))]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// Peek() gives the owner window for every message box in Check.
        /// </summary>
        [AppResource(nameof(GUIStack))]
        public TorvoLin.IGUIStack GUIStack;

        //屏蔽用户的连续操作和关联操作
        private bool ShieldEvent = false;
        /**
         * 构造方法
         */
        public FirmwareManagePanel()
        {
            InitializeComponent();
        }

        /**
         * 检查用户的输入是否正确
         */
        private JToken Check()
        {
            // Returns the upgrade parameters, or null when Tag is not a JToken, a check fails or
            // the user answers No; each failure shows its own error box first.
            log.Debug("检查用户的输入是否正确...");
            JToken param = null;
            // Tag gives NetworkCardId and IPAddress. Without a JToken in Tag, Check returns null
            // and shows no message.
            JToken json = this.Tag as JToken;
            if (json == null)
            {
                log.Debug("检查完成");
                return param;
            }
            string networkCardId = json.Value<string>("NetworkCardId");
            string ipAddress = json.Value<string>("IPAddress");
            string hardwareVersion = nowHardwareVersionTB.Text.Trim();
            string softwareVersion = nowSoftwareVersionTB.Text.Trim();
            string updateHardwareVersion = updateHardwareVersionTB.Text.Trim();
            string updateSoftwareVersion = updateSoftwareVersionTB.Text.Trim();
            string filePath = updateFileTB.Text.Trim();
            string error = LanguageHelper.Translate("${P500.MessageType.Error}");
            string warning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.MessageType.Warning}");
            string filePathNull = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.FilePathNULL}");
            string hardwareVersionNull = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.HardwareVersionNULL}");
            string softwareVersionNull = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.SoftwareVersionNULL}");
            string updateHardwareVersionNull = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.UpdateHardwareVersionNULL}");
            string updateSoftwareVersionNull = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
            string hardwareVersionError = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.HardwareVersionError}");
            string lessVersion = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.LessVersion}");
            string equalVersion = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.EqualVersion}");
            string fileNotExist = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P500.Firmware.Upgrade.FileNotExist}");

            // The checks run in a fixed order (file path, file existence, current hardware,
            // current software, update hardware, update software), and only the first one that
            // fails is reported.
            if (filePath == null || filePath.Length < 1)
            {
                MessageBox.Show(GUIStack.Peek(), filePathNull, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            if (!File.Exists(filePath))
            {
                MessageBox.Show(GUIStack.Peek(), fileNotExist, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            if (hardwareVersion == null || hardwareVersion.Length < 1)
            {
                MessageBox.Show(GUIStack.Peek(), hardwareVersionNull, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            if (softwareVersion == null || softwareVersion.Length < 1)
            {
                MessageBox.Show(GUIStack.Peek(), softwareVersionNull, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            if (updateHardwareVersion == null || updateHardwareVersion.Length < 1)
            {
                MessageBox.Show(GUIStack.Peek(), updateHardwareVersionNull, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
            {
                MessageBox.Show(GUIStack.Peek(), updateSoftwareVersionNull, error, 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            // For example, "A;B;" splits into "A", "B" and "", and the empty part is dropped, so
            // the list is ["A", "B"].
            string[] updateHardwareVersions = updateHardwareVersion.Split(';');
            List<string> updateHardwareVersionList = new List<string>();
            foreach (string _updateHardwareVersion in updateHardwareVersions)
            {
                if (_updateHardwareVersion != null && _updateHardwareVersion.Length > 0)
                {
                    updateHardwareVersionList.Add(_updateHardwareVersion);
                }
            }
            // The current hardware version must equal one of the listed parts exactly. The parts
            // themselves are not trimmed, so "A; B" yields " B", which does not match "B".
            if (!updateHardwareVersionList.Contains(hardwareVersion))
            {
                MessageBox.Show(GUIStack.Peek(), hardwareVersionError, error,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                log.Debug("检查完成");
                return param;
            }
            // Versions such as "V1.10" are compared as numbers after a leading "V", so moving from
            // 10.0 to 2.0 asks first; other text is compared as text.
            Version updateVersion, nowVersion;
            // TrimStart removes every leading upper-case 'V', but not 'v', so "v1.2" falls back to
            // text comparison. Example: "V2.0" against "V2.0.1" parses to 2.0 and 2.0.1; 2.0 has
            // no build part and sorts lower, so the result is negative.
            int compareResult = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(softwareVersion.TrimStart('V'), out nowVersion)
                ? updateVersion.CompareTo(nowVersion)
                : string.Compare(updateSoftwareVersion, softwareVersion);
            DialogResult result = DialogResult.Yes;
            // Installing an older or the same version goes ahead only if the user answers Yes.
            if (compareResult < 0)
            {
                result = MessageBox.Show(GUIStack.Peek(), lessVersion, warning,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else if (compareResult == 0)
            {
                result = MessageBox.Show(GUIStack.Peek(), equalVersion, warning,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                // A newer version goes ahead without asking.
                result = DialogResult.Yes;
            }

            if (result == DialogResult.Yes)
            {
                log.Debug("调用远程任务模块升级固件");
                param = new JObject();
                // The separator is changed only in the value that is sent: "A;B;" becomes "A,B,",
                // including the trailing comma.
                string UpgradeHardwareVersion = updateHardwareVersion.Replace(";", ",");
                param["NetworkCardId"] = networkCardId;
                param["IPAddress"] = ipAddress;
                param["FilePath"] = filePath;
                param["HardwareVersion"] = UpgradeHardwareVersion;
                param["SoftwareVersion"] = updateSoftwareVersion;
                log.Debug("检查完成");
                return param;
            }

            // Reached when the user answers No to a downgrade or same-version prompt.
            log.Debug("检查完成");
            return param;
        }

        /// <summary>
        /// Call this after Tag is set. A missing key in Tag leaves its box empty, and a Tag that is
        /// not a JToken clears both boxes.
        /// </summary>
        public void RenderUI()
        {
            JToken json = this.Tag as JToken;
            if (json != null)
            {
                string hardwareVersion = json.Value<string>("HardwareVersion");
                string softwareVersion = json.Value<string>("SoftwareVersion");

                nowHardwareVersionTB.Text = hardwareVersion;
                nowSoftwareVersionTB.Text = softwareVersion;
            }
            else
            {
                nowHardwareVersionTB.Text = "";
                nowSoftwareVersionTB.Text = "";
            }
        }

        /// <summary>
        /// Clears the injected services that both click handlers and Check rely on.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        private void openFileBtn_Click(object sender, EventArgs e)
        {
            log.Debug("获取固件升级文件事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // The dialog's owner comes from the "GUIStack" service, not from the GUIStack
                // field.
                var result = openFileDialog.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                if (result == DialogResult.OK)
                {
                    string filePath = openFileDialog.FileName;
                    if (filePath != null && filePath.Length > 0)
                    {
                        log.Debug("调用异步任务模块分析固件升级文件");
                        // The analysis runs off the UI thread, and its results return to the
                        // control through BeginInvoke.
                        new Thread(() =>
                        {
                            JToken fileInfoJToken = null;
                            // Only the chosen path is sent; the update boxes are filled from the
                            // reply.
                            ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                            .Success((fileInfoObject) =>
                            {
                                log.Debug("异步任务模块成功分析固件升级文件");
                                fileInfoJToken = fileInfoObject as JToken;
                            })
                            .Error((ex) =>
                            {
                                log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                            })
                            .Request();
                            // Stays null if the Error callback ran, or if the reply was not a
                            // JToken; in that case the update boxes keep their previous values.
                            if (fileInfoJToken != null)
                            {
                                try
                                {
                                    this.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        updateHardwareVersionTB.Text = fileInfoJToken.Value<string>("HardwareVersion");
                                        updateSoftwareVersionTB.Text = fileInfoJToken.Value<string>("SoftwareVersion");
                                        // The path shown comes from the reply, and Check later
                                        // reads this box as the file to send.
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
                // Cleared as soon as the thread has started, so the flag covers only the dialog; a
                // second choice can be made while an analysis is still running.
                ShieldEvent = false;
            }
            log.Debug("事件完成");
        }

        private void updateBtn_Click(object sender, EventArgs e)
        {
            log.Debug("固件升级事件...");
            if (!ShieldEvent)
            {
                ShieldEvent = true;
                // Runs on the UI thread and may block on its message boxes before any request is
                // made.
                JToken upgradeFirmwareParam = Check();
                if (upgradeFirmwareParam != null)
                {
                    log.Debug("调用远程任务模块升级固件");
                    // The result is only logged; the panel shows no success or failure message to
                    // the user.
                    new Thread(() =>
                    {
                        ServerClient.CreateRequest("/Remoter/UpgradeFirmware", upgradeFirmwareParam)
                        .Success((_) =>
                        {
                            log.Debug("远程任务模块成功升级固件");
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "远程任务模块未能成功升级固件");
                        })
                        .Request();
                    }).Start();
                }
                // Cleared once the thread has started, so another upgrade can be sent before the
                // first one finishes.
                ShieldEvent = false;
            }
            log.Debug("升级完成");
        }
    }
}
