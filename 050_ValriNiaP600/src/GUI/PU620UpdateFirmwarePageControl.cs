/*
 * Firmware-update page for one device whose record arrives as a JToken in Tag; RenderUI shows the
 * record's hardware and software versions and stores translated message texts. Choosing a file
 * with the browse button, or typing a path and pressing Enter, sends that path on a background
 * thread to the "/Actuator/Upgrade/PU620/GetFile" request. The reply's versions and path are
 * posted back to the UI thread, where they fill the upgrade boxes and AnalysedFilePath. The
 * upgrade button checks those boxes against the current ones, asks for confirmation on a lower or
 * equal version, and sends network card ID, IP address and path to
 * "/Remoter/PU620/UpgradeFirmware" on another thread. RenderUI must run before the handlers so the
 * message texts exist.
 */
namespace ValriNia.P600.GUI
{

    using Mimevan.Tools.UI.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using TorvoLin;
    using Newtonsoft.Json.Linq;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows.Forms;
    using Mimevan.Tools;
    using NLog;

    [ToolboxItem(false)]
    [AppUI(Type = typeof(PU620UpdateFirmwarePageControl), Name = "PU620UpdateFirmwarePageControl")]
    public partial class PU620UpdateFirmwarePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These injected services are assigned in this class only to null, in CloseUI.
        /// ServerClient carries both requests, LanguageHelper supplies the texts, and GUIStack
        /// gives the owner window for dialogs (Peek) and the UI thread to post to (RootGUI).
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// This re-entry guard is shared by all three handlers. Each early return clears it, and
        /// each handler clears it right after starting its thread. It therefore covers only the
        /// synchronous part of a handler, not the background request.
        /// </summary>
        private bool ShieldEvent = false;
        /// <summary>
        /// These message texts are filled in RenderUI; until that runs they are null.
        /// </summary>
        private string ErrorText;
        private string QuestionText;
        private string FilePathNULLText;
        private string HardwareVersionNULLText;
        private string SoftwareVersionNULLText;
        private string UpdateHardwareVersionNULLText;
        private string UpdateSoftwareVersionNULLText;
        private string HardwareVersionErrorText;
        private string LessVersionText;
        private string EqualVersionText;
        private string FileNotExistText;
        private string FileErrorText;
        /// <summary>
        /// This holds the trimmed path that the last successful analysis wrote back into fileTB,
        /// and is null before the first success. upgradeBtn_Click compares the current trimmed
        /// fileTB text against it.
        /// </summary>
        private string AnalysedFilePath;

        public void RenderUI()
        {
            // Without a device record in Tag nothing is filled, including the message texts.
            JToken actuatorJToken = this.Tag as JToken;
            if (actuatorJToken == null)
            {
                return;
            }

            // Value<String> yields null for a missing key, which leaves the box empty and later
            // trips the empty checks in upgradeBtn_Click.
            String currentHardwareVersion = actuatorJToken.Value<String>("HardwareVersion");
            this.currentHardwareVersionTB.Text = currentHardwareVersion;

            String currentSoftwareVersion = actuatorJToken.Value<String>("SoftwareVersion");
            this.currentSofewareVersionTB.Text = currentSoftwareVersion;

            // Each key is translated once per render; the handlers only read the stored strings.
            this.ErrorText = this.LanguageHelper.Translate("${P600.MessageType.Error}");
            this.QuestionText = this.LanguageHelper.Translate("${P600.MessageType.Question}");
            this.FilePathNULLText = this.LanguageHelper.Translate("${P600.Upgrade.FilePathNULL}");
            this.HardwareVersionNULLText = this.LanguageHelper.Translate("${P600.Upgrade.HardwareVersionNULL}");
            this.SoftwareVersionNULLText = this.LanguageHelper.Translate("${P600.Upgrade.SoftwareVersionNULL}");
            this.UpdateHardwareVersionNULLText = this.LanguageHelper.Translate("${P600.Upgrade.UpdateHardwareVersionNULL}");
            this.UpdateSoftwareVersionNULLText = this.LanguageHelper.Translate("${P600.Upgrade.UpdateSoftwareVersionNULL}");
            this.HardwareVersionErrorText = this.LanguageHelper.Translate("${P600.Upgrade.HardwareVersionError}");
            this.LessVersionText = this.LanguageHelper.Translate("${P600.Upgrade.LessVersion}");
            this.EqualVersionText = this.LanguageHelper.Translate("${P600.Upgrade.EqualVersion}");
            this.FileNotExistText = this.LanguageHelper.Translate("${P600.Upgrade.FileNotExist}");
            this.FileErrorText = this.LanguageHelper.Translate("${P600.Upgrade.FileError}");
        }

        /// <summary>
        /// Drops the injected services. Any handler that runs after this would dereference null;
        /// the analysis threads use the references they took before they started.
        /// </summary>
        public void CloseUI()
        {
            this.ServerClient = null;
            this.LanguageHelper = null;
            this.GUIStack = null;
        }

        public PU620UpdateFirmwarePageControl()
        {
            this.InitializeComponent();
        }

        private void fileTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter (as a '\r' character) starts analysis of the typed path; any other key is
            // left to the text box.
            if (e.KeyChar != '\r')
            {
                return;
            }

            // A handler still inside its synchronous part makes this key press do nothing.
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            // The record itself is not used further here; its absence only ends the handler.
            JToken actuatorJToken = this.Tag as JToken;
            if (actuatorJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }
           
            // Whitespace around the typed path is removed before the existence check and before it
            // is sent.
            String filePath = this.fileTB.Text.Trim();


            if (string.IsNullOrEmpty(filePath))
            {
                this.ShieldEvent = false;
                return;
            }

            // A missing file is reported on the UI thread before any thread is started.
            if (!System.IO.File.Exists(filePath))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.FileNotExistText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            log.Debug("调用异步任务模块分析固件升级文件");

            IEventServerClient serverClient = this.ServerClient;
            IGUIStack guiStack = this.GUIStack;
            new System.Threading.Thread(() => {
                // fileJToken stays null unless Success has run with a JToken by the time Request
                // returns. A null, from Error or from a reply that is not a JToken, shows
                // FileErrorText instead.
                JToken fileJToken = null;
                serverClient
                    .CreateRequest("/Actuator/Upgrade/PU620/GetFile", filePath)
                    .Success((object fileObject) => {
                        log.Debug("异步任务模块成功分析固件升级文件");
                        fileJToken = fileObject as JToken;
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                    })
                    .Request();

                if (fileJToken != null)
                {
                    // The control updates are posted to the root GUI's thread with BeginInvoke,
                    // because this thread must not touch the text boxes; the background thread
                    // does not wait for them.
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                        String upgradeHardwareVersion = fileJToken.Value<String>("HardwareVersion");
                        String upgradeSoftwareVersion = fileJToken.Value<String>("SoftwareVersion");
                        String upgradeFilePath = fileJToken.Value<String>("FilePath");
                        this.upgradeHardwareVersionTB.Text = upgradeHardwareVersion;
                        this.upgradeSoftwareVersionTB.Text = upgradeSoftwareVersion;
                        // The box takes the path the reply reports, and AnalysedFilePath is read
                        // back from the box afterwards. Both therefore match until the user edits
                        // the path.
                        this.fileTB.Text = upgradeFilePath;
                        this.AnalysedFilePath = this.fileTB.Text.Trim();
                    }));
                }
                else
                {
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                        MessageBox.Show(guiStack.Peek(), this.FileErrorText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                
            }).Start();

            // This runs right after Start, so a second Enter can begin another analysis while this
            // one is still running.
            this.ShieldEvent = false;
        }

        /// <summary>
        /// This follows the same analysis flow as Enter in fileTB, but the path comes from
        /// openFileDialog and is sent untrimmed.
        /// </summary>
        private void fileBtn_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true; 

            JToken actuatorJToken = this.Tag as JToken;
            if (actuatorJToken == null) {
                this.ShieldEvent = false;
                return;
            }

            // Cancelling the dialog, or any result other than OK, ends the handler without
            // changing the boxes.
            DialogResult openFileResult = this.openFileDialog.ShowDialog(this.GUIStack.Peek());
            if (openFileResult != DialogResult.OK)
            {
                this.ShieldEvent = false;
                return;
            }

            String filePath = this.openFileDialog.FileName;
            if (string.IsNullOrEmpty(filePath))
            {
                this.ShieldEvent = false;
                return;
            }

            if (!System.IO.File.Exists(filePath))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.FileNotExistText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            log.Debug("调用异步任务模块分析固件升级文件");

            IEventServerClient serverClient = this.ServerClient;
            IGUIStack guiStack = this.GUIStack;
            new System.Threading.Thread(() => {
                JToken fileJToken = null;
                serverClient
                    .CreateRequest("/Actuator/Upgrade/PU620/GetFile", filePath)
                    .Success((object fileObject) => {
                        log.Debug("异步任务模块成功分析固件升级文件");
                        fileJToken = fileObject as JToken;
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                    })
                    .Request();

                if (fileJToken != null)
                {
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                        String upgradeHardwareVersion = fileJToken.Value<String>("HardwareVersion");
                        String upgradeSoftwareVersion = fileJToken.Value<String>("SoftwareVersion");
                        String upgradeFilePath = fileJToken.Value<String>("FilePath");
                        this.upgradeHardwareVersionTB.Text = upgradeHardwareVersion;
                        this.upgradeSoftwareVersionTB.Text = upgradeSoftwareVersion;
                        this.fileTB.Text = upgradeFilePath;
                        this.AnalysedFilePath = this.fileTB.Text.Trim();
                    }));
                }
                else
                {
                    guiStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                        MessageBox.Show(guiStack.Peek(), this.FileErrorText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }

            }).Start();

            this.ShieldEvent = false;
        }

        private void upgradeBtn_Click(object sender, EventArgs e)
        {
            if (this.ShieldEvent)
            {
                return;
            }

            this.ShieldEvent = true;

            JToken actuatorJToken = this.Tag as JToken;
            if (actuatorJToken == null)
            {
                this.ShieldEvent = false;
                return;
            }

            // A missing network card ID or IP address is only logged, and the user sees no
            // message.
            String networkCardId = actuatorJToken.Value<String>("NetworkCardId");
            if (string.IsNullOrEmpty(networkCardId))
            {
                log.Error("无法获取设备的网卡ID");
                this.ShieldEvent = false;
                return;
            }

            String ipAddress = actuatorJToken.Value<String>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                log.Error("无法获取设备的IP地址");
                this.ShieldEvent = false;
                return;
            }


            // Version checks use the text boxes, not Tag. The upgrade boxes are only filled by a
            // successful file analysis, so an unanalysed file (or a path changed since its
            // analysis) fails the empty checks below.
            String currentHardwareVersion = this.currentHardwareVersionTB.Text.Trim();

            String currentSofewareVersion = this.currentSofewareVersionTB.Text.Trim();

            String upgradeHardwareVersion = this.upgradeHardwareVersionTB.Text.Trim();

            String upgradeSoftwareVersion = this.upgradeSoftwareVersionTB.Text.Trim();

            String filePath = this.fileTB.Text.Trim();

            if (filePath != this.AnalysedFilePath)
            {
                upgradeHardwareVersion = String.Empty;
                upgradeSoftwareVersion = String.Empty;
            }

            // The checks run in a fixed order and stop at the first failure, so only one message
            // appears: current hardware, current software, upgrade hardware, upgrade software,
            // path, then file existence. Example: with an empty current software box, only
            // SoftwareVersionNULLText is shown, whatever else is wrong.
            if (string.IsNullOrEmpty(currentHardwareVersion))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.HardwareVersionNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(currentSofewareVersion))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.SoftwareVersionNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(upgradeHardwareVersion))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.UpdateHardwareVersionNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(upgradeSoftwareVersion))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.UpdateSoftwareVersionNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            if (string.IsNullOrEmpty(filePath))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.FilePathNULLText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            if (!System.IO.File.Exists(filePath))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.FileNotExistText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            // The file's hardware field may list several versions separated by semicolons. Empty
            // entries are dropped, and the unit's version must equal one of the rest exactly,
            // including case. Example: "A;B;" gives [A, B], so current "B" passes and "b" fails.
            String[] upgradeHardwareVersionConfigArray = upgradeHardwareVersion.Split(';');
            System.Collections.Generic.List<String> upgradeHardwareVersionList = new System.Collections.Generic.List<string>();
            foreach (String upgradeHardwareVersionConfig in upgradeHardwareVersionConfigArray)
            {
                if (upgradeHardwareVersionConfig == null || upgradeHardwareVersionConfig.Length <= 0)
                {
                    continue;
                }
                upgradeHardwareVersionList.Add(upgradeHardwareVersionConfig);
            }
            if (!upgradeHardwareVersionList.Contains(currentHardwareVersion))
            {
                MessageBox.Show(this.GUIStack.Peek(), this.HardwareVersionErrorText, this.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.ShieldEvent = false;
                return;
            }

            // Dotted numeric versions, with or without a leading "V", are compared numerically;
            // anything else falls back to string comparison. Less than zero means the file's
            // version is lower than the unit's, zero means the two are equal.
            Version upgradeVersion;
            Version currentVersion;
            // Example: "V1.2.10" against "V1.2.9" parses to 1.2.10 and 1.2.9, giving a positive
            // result and no prompt, whereas as strings "1.2.10" would sort first. TrimStart strips
            // every leading 'V' but not a lowercase 'v', and a lowercase 'v' makes parsing fail
            // and forces the string comparison.
            int compareSoftwareVersion = Version.TryParse(upgradeSoftwareVersion.TrimStart('V'), out upgradeVersion) && Version.TryParse(currentSofewareVersion.TrimStart('V'), out currentVersion)
                ? upgradeVersion.CompareTo(currentVersion)
                : String.Compare(upgradeSoftwareVersion, currentSofewareVersion);
            // A higher file version proceeds without asking; a lower or equal one needs an
            // explicit Yes.
            DialogResult dialogResult = DialogResult.Yes;
            if (compareSoftwareVersion < 0)
            {
                dialogResult = MessageBox.Show(this.GUIStack.Peek(), this.LessVersionText, this.QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else if (compareSoftwareVersion == 0)
            {
                 dialogResult = MessageBox.Show(this.GUIStack.Peek(), this.EqualVersionText, this.QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            }
            else
            {
                dialogResult = DialogResult.Yes;
            }

            if (dialogResult != DialogResult.Yes)
            {
                this.ShieldEvent = false;
                return;
            }

            log.Debug("调用远程任务模块升级固件");

            // The request carries only the device's address values and the path; the versions
            // checked above are not sent.
            JToken upgradeFirmwareParam = new JObject();
            upgradeFirmwareParam["NetworkCardId"] = networkCardId;
            upgradeFirmwareParam["IPAddress"] = ipAddress;
            upgradeFirmwareParam["FilePath"] = filePath;

            // The upgrade runs on its own thread and its outcome is only logged. This thread reads
            // this.ServerClient when it runs, not a copy taken beforehand.
            new System.Threading.Thread(() => {
                this.ServerClient
                    .CreateRequest("/Remoter/PU620/UpgradeFirmware", upgradeFirmwareParam)
                    .Success((object parma) => {
                        log.Debug("远程任务模块成功升级固件");
                    })
                    .Error((Exception ex) => {
                        log.Error(ex, "远程任务模块未能成功升级固件");
                    })
                    .Request();
            }).Start();

            // The flag is cleared as soon as the thread starts, so the button can be pressed again
            // while an upgrade request is still running.
            this.ShieldEvent = false;
        }
    }
}
