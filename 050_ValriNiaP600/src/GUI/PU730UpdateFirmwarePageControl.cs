/*
 * Shows a device's current hardware and software versions, has a chosen firmware file analysed,
 * and then sends a request to upgrade the device with that file. Device data comes from the
 * control's Tag as a JToken, and RenderUI must run before the handlers because it fills the
 * version boxes and all message texts. The file is picked by dialog or typed followed by Enter;
 * either way a worker thread sends the analysis request, and the result is marshalled back to the
 * UI thread. That result fills the upgrade version boxes and analysedFilePath. The upgrade handler
 * refuses any path other than analysedFilePath, checks hardware compatibility and version order,
 * then sends the upgrade request on its own thread. ShieldEvent is shared by all three handlers to
 * stop re-entry while one is still running on the UI thread.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoLin;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Threading;

namespace ValriNia.P600.GUI
{
    /// <summary>
    /// Hidden from the designer toolbox. RenderUI loads the page from Tag and CloseUI drops the
    /// injected services.
    /// </summary>
    [ToolboxItem(false)]
    [AppUI(Name = "PU730UpdateFirmwarePageControl",Type =typeof(PU730UpdateFirmwarePageControl))]
    public class PU730UpdateFirmwarePageControl : UserControl, IAppUI, IAppUIRender, IAppUICloser
    {
        //静态记录器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set on entry to each handler and cleared on every exit path, so a second click or Enter,
        /// for example one pumped while a modal MessageBox is open, is ignored. It is cleared right
        /// after a worker thread is started, not when that thread ends, so it does not cover the
        /// background request.
        /// </summary>
        private bool ShieldEvent = false;

        /// <summary>
        /// Path written to fileTB by the last successful analysis.
        /// </summary>
        private string analysedFilePath = null;

        /// <summary>
        /// Injected by the host through AppResource. After CloseUI it is null; worker threads
        /// started earlier keep the copy they took.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Turns "${...}" keys into display text in RenderUI.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;


        /// <summary>
        /// Peek() supplies the owner window for dialogs, and RootGUI is the control whose
        /// BeginInvoke moves worker results onto the UI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;


        /// <summary>
        /// This and the texts below stay null until RenderUI has run with a JToken Tag.
        /// </summary>
        string ErrorText;
        string QuestionText;
        string FilePathNULLText;
        string HardwareVersionNULLText;
        string SoftwareVersionNULLText;
        string UpdateHardwareVersionNULLText;
        string UpdateSoftwareVersionNULLText;
        string HardwareVersionErrorText;
        string LessVersionText;
        string EqualVersionText;
        string FileNotExistText;
        string FileErrorText;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button upgradeBtn;
        private System.Windows.Forms.Button fileBtn;
        private System.Windows.Forms.TextBox upgradeSoftwareVersionTB;
        private System.Windows.Forms.TextBox upgradeHardwareVersionTB;
        private System.Windows.Forms.TextBox currentSofewareVersionTB;
        private System.Windows.Forms.TextBox currentHardwareVersionTB;
        private System.Windows.Forms.TextBox fileTB;
        private System.Windows.Forms.Label fileLB;
        private System.Windows.Forms.Label upgradeSoftwareVersionLB;
        private System.Windows.Forms.Label upgradeHardwareVersionLB;
        private System.Windows.Forms.Label currentSoftwareVersionLB;
        private System.Windows.Forms.Label currentHardwareVersionLB;
        private System.Windows.Forms.TableLayoutPanel centerTLP;
        private System.Windows.Forms.TableLayoutPanel topTLP;
        private System.Windows.Forms.Panel currentHardwareVersionLBPanel;
        private System.Windows.Forms.Panel currentSoftwareVersionLBPanel;
        private System.Windows.Forms.Panel upgradeHardwareVersionLBPanel;
        private System.Windows.Forms.Panel upgradeSoftwareVersionLBPanel;
        private System.Windows.Forms.Panel fileLBPanel;
        private System.Windows.Forms.Panel fileTBPanel;
        private System.Windows.Forms.Panel upgradeSoftwareVersionTBPanel;
        private System.Windows.Forms.Panel upgradeHardwareVersionTBPanel;
        private System.Windows.Forms.Panel currentSoftwareVersionTBPanel;
        private System.Windows.Forms.Panel currentHardwareVersionTBPanel;
        private System.Windows.Forms.Panel fileBtnPanel;
        private System.Windows.Forms.TableLayoutPanel buttonTLP;
        /// <summary>
        /// Its filter and title come from the resource file through ApplyResources.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;

        public PU730UpdateFirmwarePageControl()
        {
            InitializeComponent();
            
        }
        /// <summary>
        /// Reads the device JToken from Tag. If Tag is not a JToken it returns before loading any
        /// text, so the version boxes and message texts stay unset.
        /// </summary>
        public void RenderUI()
        {
            JToken deviceJToken = this.Tag as JToken;
            if (deviceJToken == null)
            {
                return;
            }

            // Value<string> yields null for a missing key. A TextBox shows null as empty, and
            // upgradeBtn_Click then stops with HardwareVersionNULLText.
            string currentHardwareVersion = deviceJToken.Value<string>("HardwareVersion");
            currentHardwareVersionTB.Text = currentHardwareVersion;

            string currentSofewareVersion = deviceJToken.Value<string>("SoftwareVersion");
            currentSofewareVersionTB.Text = currentSofewareVersion;

            ErrorText = LanguageHelper.Translate("${P600.MessageType.Error}");
            QuestionText = LanguageHelper.Translate("${P600.MessageType.Question}");
            FilePathNULLText = LanguageHelper.Translate("${P600.Upgrade.FilePathNULL}");
            HardwareVersionNULLText= LanguageHelper.Translate("${P600.Upgrade.HardwareVersionNULL}");
            SoftwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.SoftwareVersionNULL}");
            UpdateHardwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.UpdateHardwareVersionNULL}");
            UpdateSoftwareVersionNULLText = LanguageHelper.Translate("${P600.Upgrade.UpdateSoftwareVersionNULL}");
            HardwareVersionErrorText= LanguageHelper.Translate("${P600.Upgrade.HardwareVersionError}");
            LessVersionText = LanguageHelper.Translate("${P600.Upgrade.LessVersion}");
            EqualVersionText = LanguageHelper.Translate("${P600.Upgrade.EqualVersion}");
            FileNotExistText = LanguageHelper.Translate("${P600.Upgrade.FileNotExist}");
            FileErrorText = LanguageHelper.Translate("${P600.Upgrade.FileError}");
        }
        /// <summary>
        /// Drops the injected services. Threads that were started before this use the copies they
        /// took when they started.
        /// </summary>
        public void CloseUI()
        {
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
        }

        /// <summary>
        /// Lets a path typed into fileTB be analysed the same way as one picked with fileBtn.
        /// </summary>
        private void fileTB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In Windows Forms a plain Enter arrives as '\r' and Ctrl+Enter as '\n'; either one
            // starts the analysis.
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                if (ShieldEvent == false)
                {
                    ShieldEvent = true;

                    JToken deviceJToken = this.Tag as JToken;
                    if (deviceJToken == null)
                    {
                        ShieldEvent = false;
                        return;
                    }

                    // The typed path is trimmed before the existence check. The box itself is
                    // later overwritten by the path the analysis returns.
                    string filePath = fileTB.Text.Trim();
                    
                    if(string.IsNullOrEmpty(filePath))
                    {
                        ShieldEvent = false;
                        return;
                    }
                    // Existence is checked on the UI thread, so a missing file gets an immediate
                    // dialog and no request is sent.
                    if(System.IO.File.Exists(filePath))
                    {
                        log.Debug("调用异步任务模块分析固件升级文件");
                        var serverClient = ServerClient;
                        var guiStack = GUIStack;
                        // A new thread per analysis keeps the UI responsive. fileJToken is read
                        // right after Request() returns, so a result is only used if the Success
                        // callback has already set it by then.
                        new Thread(()=> 
                        {
                            JToken fileJToken = null;
                            // The file path is the request body. The Error callback only logs, so
                            // a failed request and a result that is not a JToken both leave
                            // fileJToken null.
                            serverClient.CreateRequest("/Actuator/Upgrade/PU730/GetFile", filePath).Success((object fileObject) => {
                                    log.Debug("异步任务模块成功分析固件升级文件");
                                    fileJToken = fileObject as JToken;
                            }).Error((Exception ex) => {
                                log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                            }).Request();
                            if(fileJToken!=null)
                            {
                                // Controls may only be touched on the UI thread, so the result is
                                // applied through BeginInvoke on the root window.
                                guiStack.RootGUI.BeginInvoke((MethodInvoker)delegate {

                                    string hardwareVersion = fileJToken.Value<string>("HardwareVersion");
                                    string softwareVersion = fileJToken.Value<string>("SoftwareVersion");
                                    string filePathPaser = fileJToken.Value<string>("FilePath");
                                    upgradeHardwareVersionTB.Text = hardwareVersion; 
                                    upgradeSoftwareVersionTB.Text = softwareVersion;
                                    // The box takes the path reported by the analysis, which may
                                    // differ from what was typed. If FilePath is missing, the box
                                    // becomes empty and the upgrade stops at the empty path check.
                                    fileTB.Text = filePathPaser;
                                    // Read back from the box and trimmed so it matches exactly
                                    // what upgradeBtn_Click compares. For example, " C:\fw.bin "
                                    // in the result gives "C:\fw.bin" here and after the upgrade
                                    // handler's Trim. Any edit to the box after this makes the two
                                    // differ.
                                    analysedFilePath = fileTB.Text.Trim();
                                });
                                
                            }
                            else
                            {
                                // The owner is whatever window is on top of the GUI stack when the
                                // dialog runs, not when the analysis started.
                                guiStack.RootGUI.BeginInvoke((MethodInvoker)delegate {
                                    MessageBox.Show(guiStack.Peek(), FileErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                });
                            }

                        }).Start();
                    }else
                    {
                        MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }



                    // Cleared while the analysis may still be running, so two analyses can
                    // overlap. Whichever result is applied last is what the boxes and
                    // analysedFilePath keep.
                    ShieldEvent = false;
                }
            }

        }

        /// <summary>
        /// Same analysis flow as Enter in fileTB, but the path comes from the file dialog.
        /// </summary>
        private void fileBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                JToken deviceJToken = this.Tag as JToken;
                if (deviceJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                // Modal and owned by the top window; any result other than OK leaves the page
                // unchanged.
                DialogResult dr = openFileDialog.ShowDialog(GUIStack.Peek());
                if (dr != DialogResult.OK)
                {
                    ShieldEvent = false;
                    return;
                }
                // The dialog's full path is used untrimmed. analysedFilePath is still taken from
                // the analysis result, not from this value.
                string filePath = openFileDialog.FileName;
                if (string.IsNullOrEmpty(filePath))
                {
                    ShieldEvent = false;
                    return;
                }
                if (System.IO.File.Exists(filePath))
                {
                    log.Debug("调用异步任务模块分析固件升级文件");
                    var serverClient = ServerClient;
                    var guiStack = GUIStack;
                    new Thread(() =>
                    {
                        JToken fileJToken = null;
                        serverClient.CreateRequest("/Actuator/Upgrade/PU730/GetFile", filePath).Success((object fileObject) => {
                            log.Debug("异步任务模块成功分析固件升级文件");
                            fileJToken = fileObject as JToken;
                        }).Error((Exception ex) => {
                            log.Error(ex, "异步任务模块未能成功分析固件升级文件");
                        }).Request();
                        if (fileJToken != null)
                        {
                            guiStack.RootGUI.BeginInvoke((MethodInvoker)delegate {

                                string hardwareVersion = fileJToken.Value<string>("HardwareVersion");
                                string softwareVersion = fileJToken.Value<string>("SoftwareVersion");
                                string filePathPaser = fileJToken.Value<string>("FilePath");
                                upgradeHardwareVersionTB.Text = hardwareVersion;
                                upgradeSoftwareVersionTB.Text = softwareVersion;
                                fileTB.Text = filePathPaser;
                                analysedFilePath = fileTB.Text.Trim();
                            });

                        }
                        else
                        {
                            guiStack.RootGUI.BeginInvoke((MethodInvoker)delegate {
                                MessageBox.Show(guiStack.Peek(), FileErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            });
                        }

                    }).Start();
                }
                else
                {
                    MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }



                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Validates device data, page fields and the analysed file, asks about downgrades or
        /// reinstalls, then sends the upgrade request on a worker thread.
        /// </summary>
        private void upgradeBtn_Click(object sender, EventArgs e)
        {
            if (ShieldEvent == false)
            {
                ShieldEvent = true;

                JToken deviceJToken = this.Tag as JToken;
                if (deviceJToken == null)
                {
                    ShieldEvent = false;
                    return;
                }

                // Missing network card id or IP address is only logged, with no dialog shown to
                // the user.
                string networkCardId = deviceJToken.Value<string>("NetworkCardId");
                if(string.IsNullOrEmpty(networkCardId))
                {
                    log.Error("无法获取设备的网卡ID");
                    ShieldEvent = false;
                    return;
                }
                string  deviceIPAddress = deviceJToken.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(deviceIPAddress))
                {
                    log.Error("无法获取设备的IP地址");
                    ShieldEvent = false;
                    return;
                }

                // The current versions come from RenderUI and the upgrade versions from the last
                // analysis. All four boxes are read-only, so the user cannot edit them.
                string currentHardwareVersion = currentHardwareVersionTB.Text.Trim();
                string currentSofewareVersion = currentSofewareVersionTB.Text.Trim();
                string updateHardwareVersion = upgradeHardwareVersionTB.Text.Trim();
                string updateSofewareVersion = upgradeSoftwareVersionTB.Text.Trim();

                string filePath = fileTB.Text.Trim();
                if (string.IsNullOrEmpty(currentHardwareVersion))
                {
                    MessageBox.Show(GUIStack.Peek(), HardwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                if (string.IsNullOrEmpty(currentSofewareVersion))
                {
                    MessageBox.Show(GUIStack.Peek(), SoftwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                if (string.IsNullOrEmpty(updateHardwareVersion))
                {
                    MessageBox.Show(GUIStack.Peek(), UpdateHardwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                if (string.IsNullOrEmpty(updateSofewareVersion))
                {
                    MessageBox.Show(GUIStack.Peek(), UpdateSoftwareVersionNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                if (string.IsNullOrEmpty(filePath))
                {
                    MessageBox.Show(GUIStack.Peek(), FilePathNULLText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                // Rechecked because the file may have been moved or deleted since it was analysed.
                if (!System.IO.File.Exists(filePath))
                {
                    MessageBox.Show(GUIStack.Peek(), FileNotExistText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                // An ordinal string compare. If no analysis has succeeded yet, analysedFilePath is
                // null and never equals the non-empty path, so FileErrorText is shown.
                if (filePath != analysedFilePath)
                {
                    MessageBox.Show(GUIStack.Peek(), FileErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }
                // The upgrade hardware field can list several compatible versions separated by
                // ';'. For example "H1;H2;" splits to "H1", "H2" and "", and the empty part is
                // dropped. Parts are not trimmed, so "H1; H2" yields " H2", which does not match a
                // current "H2".
                string[] hardwareVersionArray = updateHardwareVersion.Split(new char[] { ';' });
                List<string> hardwareVersionList = new List<string>();
                foreach(string hardwareVersion in hardwareVersionArray)
                {
                    if(hardwareVersion!=null && hardwareVersion.Length > 0)
                    {
                        hardwareVersionList.Add(hardwareVersion);
                    }
                }
                // An exact, case-sensitive match against one listed version is required.
                if(!hardwareVersionList.Contains(currentHardwareVersion))
                {
                    MessageBox.Show(GUIStack.Peek(), HardwareVersionErrorText, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ShieldEvent = false;
                    return;
                }

                // Versions in dotted numeric form, with or without a leading "V", are compared
                // numerically; any other form falls back to a textual, culture-aware comparison.
                Version updateVersionNumber;
                Version currentVersionNumber;
                // Examples: "V1.10" against "v1.9" compares 1.10 with 1.9 and gives a positive
                // result. "1.2" against "1.2.0" gives a negative result, because a Version without
                // a build number sorts before one with build 0. "V2" fails Version.TryParse, since
                // it needs at least two parts, and falls back to the string comparison.
                int versionResult = (Version.TryParse(updateSofewareVersion.TrimStart('V', 'v'), out updateVersionNumber) && Version.TryParse(currentSofewareVersion.TrimStart('V', 'v'), out currentVersionNumber))
                    ? updateVersionNumber.CompareTo(currentVersionNumber)
                    : String.Compare(updateSofewareVersion, currentSofewareVersion);
                // A negative result asks about a downgrade and zero asks about reinstalling the
                // same version; a positive result goes ahead without asking.
                DialogResult dr = DialogResult.Yes;
                if (versionResult < 0)
                {
                    dr = MessageBox.Show(GUIStack.Peek(), LessVersionText, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }else if (versionResult == 0)
                {
                    dr = MessageBox.Show(GUIStack.Peek(), EqualVersionText, QuestionText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    dr = DialogResult.Yes;
                }
                if (dr != DialogResult.Yes)
                {
                    ShieldEvent = false;
                    return;
                }
                log.Debug("调用远程任务模块升级固件");
                // The device is addressed by its network card id and IP address, together with the
                // analysed file path.
                JToken upgradeFirmwareParam = new JObject();
                upgradeFirmwareParam["NetworkCardId"] = networkCardId;
                upgradeFirmwareParam["IPAddress"] = deviceIPAddress;
                upgradeFirmwareParam["FilePath"] = filePath;
                var serverClient = ServerClient;
                // Fire-and-forget: success and failure are only logged, and the user gets no
                // dialog about the outcome.
                new Thread(() =>
                {
                    serverClient.CreateRequest("/Remoter/PU730/UpgradeFirmware", upgradeFirmwareParam).Success((object _) => {
                        log.Debug("远程任务模块成功升级固件");
                    }).Error((Exception ex) => {
                        log.Error(ex, "远程任务模块未能成功升级固件");
                    }).Request();
                }).Start();
                


                // Cleared as soon as the request thread starts, so another upgrade can be sent
                // before the first one finishes.
                ShieldEvent = false;
            }
        }

        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// centerTLP stacks topTLP in row 0 above buttonTLP in row 1. topTLP places each label
        /// panel in column 0 and each text box panel in column 1 of rows 1, 3, 5, 7 and 9, with the
        /// file button in column 2 of row 9. Texts, sizes and positions come from the resource
        /// file, so they can be localized. Only fileTB is editable; the four version boxes are
        /// read-only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PU730UpdateFirmwarePageControl));
            this.upgradeBtn = new System.Windows.Forms.Button();
            this.fileBtn = new System.Windows.Forms.Button();
            this.upgradeSoftwareVersionTB = new System.Windows.Forms.TextBox();
            this.upgradeHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.currentSofewareVersionTB = new System.Windows.Forms.TextBox();
            this.currentHardwareVersionTB = new System.Windows.Forms.TextBox();
            this.fileTB = new System.Windows.Forms.TextBox();
            this.fileLB = new System.Windows.Forms.Label();
            this.upgradeSoftwareVersionLB = new System.Windows.Forms.Label();
            this.upgradeHardwareVersionLB = new System.Windows.Forms.Label();
            this.currentSoftwareVersionLB = new System.Windows.Forms.Label();
            this.currentHardwareVersionLB = new System.Windows.Forms.Label();
            this.centerTLP = new System.Windows.Forms.TableLayoutPanel();
            this.topTLP = new System.Windows.Forms.TableLayoutPanel();
            this.currentHardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.currentSoftwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.upgradeHardwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.upgradeSoftwareVersionLBPanel = new System.Windows.Forms.Panel();
            this.fileLBPanel = new System.Windows.Forms.Panel();
            this.fileTBPanel = new System.Windows.Forms.Panel();
            this.upgradeSoftwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.upgradeHardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.currentSoftwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.currentHardwareVersionTBPanel = new System.Windows.Forms.Panel();
            this.fileBtnPanel = new System.Windows.Forms.Panel();
            this.buttonTLP = new System.Windows.Forms.TableLayoutPanel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.centerTLP.SuspendLayout();
            this.topTLP.SuspendLayout();
            this.currentHardwareVersionLBPanel.SuspendLayout();
            this.currentSoftwareVersionLBPanel.SuspendLayout();
            this.upgradeHardwareVersionLBPanel.SuspendLayout();
            this.upgradeSoftwareVersionLBPanel.SuspendLayout();
            this.fileLBPanel.SuspendLayout();
            this.fileTBPanel.SuspendLayout();
            this.upgradeSoftwareVersionTBPanel.SuspendLayout();
            this.upgradeHardwareVersionTBPanel.SuspendLayout();
            this.currentSoftwareVersionTBPanel.SuspendLayout();
            this.currentHardwareVersionTBPanel.SuspendLayout();
            this.fileBtnPanel.SuspendLayout();
            this.buttonTLP.SuspendLayout();
            this.SuspendLayout();
            // 
            // upgradeBtn
            // 
            resources.ApplyResources(this.upgradeBtn, "upgradeBtn");
            this.upgradeBtn.Name = "upgradeBtn";
            this.upgradeBtn.UseVisualStyleBackColor = true;
            this.upgradeBtn.Click += new System.EventHandler(this.upgradeBtn_Click);
            // 
            // fileBtn
            // 
            resources.ApplyResources(this.fileBtn, "fileBtn");
            this.fileBtn.Name = "fileBtn";
            this.fileBtn.UseVisualStyleBackColor = true;
            this.fileBtn.Click += new System.EventHandler(this.fileBtn_Click);
            // 
            // upgradeSoftwareVersionTB
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionTB, "upgradeSoftwareVersionTB");
            this.upgradeSoftwareVersionTB.Name = "upgradeSoftwareVersionTB";
            this.upgradeSoftwareVersionTB.ReadOnly = true;
            // 
            // upgradeHardwareVersionTB
            // 
            resources.ApplyResources(this.upgradeHardwareVersionTB, "upgradeHardwareVersionTB");
            this.upgradeHardwareVersionTB.Name = "upgradeHardwareVersionTB";
            this.upgradeHardwareVersionTB.ReadOnly = true;
            // 
            // currentSofewareVersionTB
            // 
            resources.ApplyResources(this.currentSofewareVersionTB, "currentSofewareVersionTB");
            this.currentSofewareVersionTB.Name = "currentSofewareVersionTB";
            this.currentSofewareVersionTB.ReadOnly = true;
            // 
            // currentHardwareVersionTB
            // 
            resources.ApplyResources(this.currentHardwareVersionTB, "currentHardwareVersionTB");
            this.currentHardwareVersionTB.Name = "currentHardwareVersionTB";
            this.currentHardwareVersionTB.ReadOnly = true;
            // 
            // fileTB
            // 
            resources.ApplyResources(this.fileTB, "fileTB");
            this.fileTB.Name = "fileTB";
            this.fileTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fileTB_KeyPress);
            // 
            // fileLB
            // 
            resources.ApplyResources(this.fileLB, "fileLB");
            this.fileLB.Name = "fileLB";
            // 
            // upgradeSoftwareVersionLB
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionLB, "upgradeSoftwareVersionLB");
            this.upgradeSoftwareVersionLB.Name = "upgradeSoftwareVersionLB";
            // 
            // upgradeHardwareVersionLB
            // 
            resources.ApplyResources(this.upgradeHardwareVersionLB, "upgradeHardwareVersionLB");
            this.upgradeHardwareVersionLB.Name = "upgradeHardwareVersionLB";
            // 
            // currentSoftwareVersionLB
            // 
            resources.ApplyResources(this.currentSoftwareVersionLB, "currentSoftwareVersionLB");
            this.currentSoftwareVersionLB.Name = "currentSoftwareVersionLB";
            // 
            // currentHardwareVersionLB
            // 
            resources.ApplyResources(this.currentHardwareVersionLB, "currentHardwareVersionLB");
            this.currentHardwareVersionLB.Name = "currentHardwareVersionLB";
            // 
            // centerTLP
            // 
            resources.ApplyResources(this.centerTLP, "centerTLP");
            this.centerTLP.Controls.Add(this.topTLP, 0, 0);
            this.centerTLP.Controls.Add(this.buttonTLP, 0, 1);
            this.centerTLP.Name = "centerTLP";
            // 
            // topTLP
            // 
            resources.ApplyResources(this.topTLP, "topTLP");
            this.topTLP.Controls.Add(this.currentHardwareVersionLBPanel, 0, 1);
            this.topTLP.Controls.Add(this.currentSoftwareVersionLBPanel, 0, 3);
            this.topTLP.Controls.Add(this.upgradeHardwareVersionLBPanel, 0, 5);
            this.topTLP.Controls.Add(this.upgradeSoftwareVersionLBPanel, 0, 7);
            this.topTLP.Controls.Add(this.fileLBPanel, 0, 9);
            this.topTLP.Controls.Add(this.fileTBPanel, 1, 9);
            this.topTLP.Controls.Add(this.upgradeSoftwareVersionTBPanel, 1, 7);
            this.topTLP.Controls.Add(this.upgradeHardwareVersionTBPanel, 1, 5);
            this.topTLP.Controls.Add(this.currentSoftwareVersionTBPanel, 1, 3);
            this.topTLP.Controls.Add(this.currentHardwareVersionTBPanel, 1, 1);
            this.topTLP.Controls.Add(this.fileBtnPanel, 2, 9);
            this.topTLP.Name = "topTLP";
            // 
            // currentHardwareVersionLBPanel
            // 
            resources.ApplyResources(this.currentHardwareVersionLBPanel, "currentHardwareVersionLBPanel");
            this.currentHardwareVersionLBPanel.Controls.Add(this.currentHardwareVersionLB);
            this.currentHardwareVersionLBPanel.Name = "currentHardwareVersionLBPanel";
            // 
            // currentSoftwareVersionLBPanel
            // 
            resources.ApplyResources(this.currentSoftwareVersionLBPanel, "currentSoftwareVersionLBPanel");
            this.currentSoftwareVersionLBPanel.Controls.Add(this.currentSoftwareVersionLB);
            this.currentSoftwareVersionLBPanel.Name = "currentSoftwareVersionLBPanel";
            // 
            // upgradeHardwareVersionLBPanel
            // 
            resources.ApplyResources(this.upgradeHardwareVersionLBPanel, "upgradeHardwareVersionLBPanel");
            this.upgradeHardwareVersionLBPanel.Controls.Add(this.upgradeHardwareVersionLB);
            this.upgradeHardwareVersionLBPanel.Name = "upgradeHardwareVersionLBPanel";
            // 
            // upgradeSoftwareVersionLBPanel
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionLBPanel, "upgradeSoftwareVersionLBPanel");
            this.upgradeSoftwareVersionLBPanel.Controls.Add(this.upgradeSoftwareVersionLB);
            this.upgradeSoftwareVersionLBPanel.Name = "upgradeSoftwareVersionLBPanel";
            // 
            // fileLBPanel
            // 
            resources.ApplyResources(this.fileLBPanel, "fileLBPanel");
            this.fileLBPanel.Controls.Add(this.fileLB);
            this.fileLBPanel.Name = "fileLBPanel";
            // 
            // fileTBPanel
            // 
            resources.ApplyResources(this.fileTBPanel, "fileTBPanel");
            this.fileTBPanel.Controls.Add(this.fileTB);
            this.fileTBPanel.Name = "fileTBPanel";
            // 
            // upgradeSoftwareVersionTBPanel
            // 
            resources.ApplyResources(this.upgradeSoftwareVersionTBPanel, "upgradeSoftwareVersionTBPanel");
            this.upgradeSoftwareVersionTBPanel.Controls.Add(this.upgradeSoftwareVersionTB);
            this.upgradeSoftwareVersionTBPanel.Name = "upgradeSoftwareVersionTBPanel";
            // 
            // upgradeHardwareVersionTBPanel
            // 
            resources.ApplyResources(this.upgradeHardwareVersionTBPanel, "upgradeHardwareVersionTBPanel");
            this.upgradeHardwareVersionTBPanel.Controls.Add(this.upgradeHardwareVersionTB);
            this.upgradeHardwareVersionTBPanel.Name = "upgradeHardwareVersionTBPanel";
            // 
            // currentSoftwareVersionTBPanel
            // 
            resources.ApplyResources(this.currentSoftwareVersionTBPanel, "currentSoftwareVersionTBPanel");
            this.currentSoftwareVersionTBPanel.Controls.Add(this.currentSofewareVersionTB);
            this.currentSoftwareVersionTBPanel.Name = "currentSoftwareVersionTBPanel";
            // 
            // currentHardwareVersionTBPanel
            // 
            resources.ApplyResources(this.currentHardwareVersionTBPanel, "currentHardwareVersionTBPanel");
            this.currentHardwareVersionTBPanel.Controls.Add(this.currentHardwareVersionTB);
            this.currentHardwareVersionTBPanel.Name = "currentHardwareVersionTBPanel";
            // 
            // fileBtnPanel
            // 
            resources.ApplyResources(this.fileBtnPanel, "fileBtnPanel");
            this.fileBtnPanel.Controls.Add(this.fileBtn);
            this.fileBtnPanel.Name = "fileBtnPanel";
            // 
            // buttonTLP
            // 
            resources.ApplyResources(this.buttonTLP, "buttonTLP");
            this.buttonTLP.Controls.Add(this.upgradeBtn, 1, 0);
            this.buttonTLP.Name = "buttonTLP";
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, "openFileDialog");
            // 
            // PU730UpdateFirmwarePageControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.centerTLP);
            this.Name = "PU730UpdateFirmwarePageControl";
            this.centerTLP.ResumeLayout(false);
            this.topTLP.ResumeLayout(false);
            this.currentHardwareVersionLBPanel.ResumeLayout(false);
            this.currentHardwareVersionLBPanel.PerformLayout();
            this.currentSoftwareVersionLBPanel.ResumeLayout(false);
            this.currentSoftwareVersionLBPanel.PerformLayout();
            this.upgradeHardwareVersionLBPanel.ResumeLayout(false);
            this.upgradeHardwareVersionLBPanel.PerformLayout();
            this.upgradeSoftwareVersionLBPanel.ResumeLayout(false);
            this.upgradeSoftwareVersionLBPanel.PerformLayout();
            this.fileLBPanel.ResumeLayout(false);
            this.fileLBPanel.PerformLayout();
            this.fileTBPanel.ResumeLayout(false);
            this.fileTBPanel.PerformLayout();
            this.upgradeSoftwareVersionTBPanel.ResumeLayout(false);
            this.upgradeSoftwareVersionTBPanel.PerformLayout();
            this.upgradeHardwareVersionTBPanel.ResumeLayout(false);
            this.upgradeHardwareVersionTBPanel.PerformLayout();
            this.currentSoftwareVersionTBPanel.ResumeLayout(false);
            this.currentSoftwareVersionTBPanel.PerformLayout();
            this.currentHardwareVersionTBPanel.ResumeLayout(false);
            this.currentHardwareVersionTBPanel.PerformLayout();
            this.fileBtnPanel.ResumeLayout(false);
            this.buttonTLP.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
