/*
 * A WinForms management window for one networked device whose details come from a JToken placed in
 * the form's Tag. Load registers the form on a shared GUI stack and copies activation state,
 * remaining days and current hardware and software versions from the Tag into read-only fields.
 * Each button builds a small dictionary keyed by the Tag's NetworkCardId and IPAddress plus any
 * inputs, then sends it on a new thread through ServerClient to a "/Remote/..." route, where the
 * outcome is only logged. The firmware tab first has the server read a chosen file's versions,
 * then checks them against the device's current versions before sending an upgrade. FormClosing
 * pops the stack entry that Load pushed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ValriNia.P700 {

    [AppUI(Names = new string[] { "CM720ManageForm" }, Types = new Type[] { typeof(CM720ManageForm) })]
    public class CM720ManageForm : Form {

        // Every remote action goes through this client's CreateRequest, Success, Error and Request
        // chain. No code in this class assigns it, so it has to be set before any button handler
        // runs.
        [AppResource]
        public IEventServerClient ServerClient;

        private System.Windows.Forms.TabPage firmwareTB;
        private System.Windows.Forms.TabPage deviceCommonTB;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage deviceActivationTB;
        private System.Windows.Forms.TabPage deviceSafeTB;
        private System.Windows.Forms.SaveFileDialog deviceLogSFD;
        private System.Windows.Forms.OpenFileDialog upgradeFirmwareOFD;
        private System.Windows.Forms.Panel deviceActivationPanel;
        // Label for the laveTimeTB box, which Fill sets from the Tag's "RemainDay" value.
        private System.Windows.Forms.Label laveTimeUnitLB;
        private System.Windows.Forms.Button actBtn;
        // The activation code the user types; actBtn_Click trims it and refuses to send an empty
        // one.
        private System.Windows.Forms.TextBox actCodeTB;
        private System.Windows.Forms.Label infoLB;
        // Read-only; Fill copies "RemainDay" into it unchanged, with no parsing or formatting.
        private System.Windows.Forms.TextBox laveTimeTB;
        private System.Windows.Forms.Label laveTimeLB;
        // Read-only; shows the translated "activated" text when the Tag's State is "1", and the
        // "not active" text otherwise.
        private System.Windows.Forms.TextBox actStatusTB;
        private System.Windows.Forms.Label actStatusLB;
        private System.Windows.Forms.Panel deviceCommonPanel;
        private System.Windows.Forms.GroupBox deviceLogGB;
        private System.Windows.Forms.Button downloadLogBtn;
        private System.Windows.Forms.GroupBox switchHostGB;
        // Fill enables this button only when the Tag's IsHost is true.
        private System.Windows.Forms.Button switchHostBtn;
        private System.Windows.Forms.GroupBox blinkGB;
        private System.Windows.Forms.Button blinkBtn;
        private System.Windows.Forms.Label blinkTimeUnitLB;
        private System.Windows.Forms.Label blinkTimeLB;
        // Keystrokes are filtered by blinkTimeTB_KeyPress, and Fill sets it to "5" each time the
        // form loads.
        private System.Windows.Forms.TextBox blinkTimeTB;
        private System.Windows.Forms.Panel upgradeFirmwarePanel;
        // Read-only; holds the ';'-separated list of hardware versions that openFileBtn_Click gets
        // back for the chosen file, which updateBtn_Click checks against nowHardwareVersionTB.
        private System.Windows.Forms.TextBox updateHardwareVersionTB;
        private System.Windows.Forms.Label updateHardwareVersionLB;
        // Read-only; set by Fill from the Tag's "HardwareVersion" and compared with the entries of
        // updateHardwareVersionTB.
        private System.Windows.Forms.TextBox nowHardwareVersionTB;
        private System.Windows.Forms.Label nowHardwareVersionLB;
        private System.Windows.Forms.Button updateBtn;
        private System.Windows.Forms.Button openFileBtn;
        // Read-only; holds the "FilePath" that the server returned for the analysed file, and this
        // path is what the upgrade request sends.
        private System.Windows.Forms.TextBox updateFileTB;
        private System.Windows.Forms.Label updateFileLB;
        // Read-only; the analysed file's software version, compared with nowSoftwareVersionTB
        // before an upgrade.
        private System.Windows.Forms.TextBox updateSoftwareVersionTB;
        private System.Windows.Forms.Label updateSoftwareVersionLB;
        // Read-only; set by Fill from the Tag's "SoftwareVersion".
        private System.Windows.Forms.TextBox nowSoftwareVersionTB;
        private System.Windows.Forms.Label nowSoftwareVersionLB;
        private System.Windows.Forms.Panel deviceSafePanel;
        private System.Windows.Forms.GroupBox deviceReboootGB;
        private System.Windows.Forms.GroupBox deviceResetGB;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Button rebootPLCBtn;
        private System.Windows.Forms.Label deviceResetLB;
        private System.Windows.Forms.Label deviceRestartLB;
        // InitializeComponent never assigns this, so it stays null unless other code sets it;
        // Dispose checks for null before using it.
        private System.ComponentModel.IContainer components = null;

        private static Logger log = LogManager.GetCurrentClassLogger();

        // Builds the controls first, because the role check below removes a tab page that
        // InitializeComponent creates. Any "UserRole" above 2 loses the activation tab; for
        // example role 3 sees three tabs and role 2 sees all four.
        public CM720ManageForm() {
            InitializeComponent();
            if (TorvoLin.TAppManager.TApp.GetService<int>("UserRole") > 2) {
                tabControl.TabPages.Remove(deviceActivationTB);
            }
        }
        // Runs from the Load handler, so Tag has to hold the device JToken before the form is
        // shown. If Tag is null or is not a JToken, every field keeps its designer value. Any
        // State other than the string "1", including a missing one, shows as not active.
        private void Fill() {
           
            JToken data = Tag as JToken;
            
            if (data != null)
            {
                string activated = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Activated}");
                string nonactivation = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.NotActive}");
                bool isHost = data.Value<bool>("IsHost");
                if (isHost)
                {
                    switchHostBtn.Enabled = true;
                }
                else
                {
                    switchHostBtn.Enabled = false;
                }

                string status = data.Value<string>("State");
                if (status == "1")
                {
                    actStatusTB.Text = activated;
                }
                else
                {
                    actStatusTB.Text = nonactivation;
                }

                laveTimeTB.Text = data.Value<string>("RemainDay");

                nowHardwareVersionTB.Text = data.Value<string>("HardwareVersion");
                nowSoftwareVersionTB.Text = data.Value<string>("SoftwareVersion");
                // The blink duration is reset to the default of 5 on every load, whatever was
                // typed before.
                blinkTimeTB.Text = "5";
                
                
                

            }
        }

        // Lets only characters for which char.IsNumber is true, plus Enter and Backspace, reach
        // the box. IsNumber also accepts non-ASCII numerals such as '²', which int.TryParse
        // rejects, so blinkBtn_Click still parses the text with a fallback.
        private void blinkTimeTB_KeyPress(object sender, KeyPressEventArgs e) {
            if (!char.IsNumber(e.KeyChar) && e.KeyChar != (char)Keys.Enter && e.KeyChar != (char)Keys.Back) {
                e.Handled = true;
            }
        }

        // Works out the blink time and sends it to "/Remote/BlinkDevice". Trimmed text that is
        // empty becomes "5", and text that fails int.TryParse also becomes 5. For example "12"
        // gives 12, "" gives 5, and "99999999999" overflows Int32, fails the parse and gives 5.
        private void blinkBtn_Click(object sender, EventArgs e) {
            JToken data = Tag as JToken;
            
            if (data != null)
            {
                string blinkTime = blinkTimeTB.Text.Trim();
                if (blinkTime == null || blinkTime.Length < 1)
                {
                    blinkTime = "5";
                }
                int bTime;
                if (!int.TryParse(blinkTime, out bTime))
                {
                    bTime = 5;
                }
                
                log.Debug("调用远程任务模块使设备闪烁");
                
                Dictionary<string, object> blinkParam = new Dictionary<string, object>();
                blinkParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                blinkParam.Add("IPAddress", data.Value<string>("IPAddress"));
                // Unlike the other actions this dictionary holds objects, so BlinkTime is
                // serialised as a JSON number rather than a string.
                blinkParam.Add("BlinkTime", bTime);
                
                // The request runs on its own thread so the form stays responsive while it waits.
                // Because success and failure are only written to the log, the user sees no result
                // in the form.
                new Thread(() =>
                {
                    
                    // Sets the worker's UI culture to the configured "Language" so
                    // culture-dependent text produced along the request path matches the
                    // application's language.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                    
                    ServerClient.CreateRequest("/Remote/BlinkDevice", JObject.FromObject(blinkParam))
                       .Success(_ =>
                       {
                           log.Debug("远程任务模块成功使设备闪烁");                          
                       })
                       .Error(ex =>
                       {
                           log.Error(ex, "远程任务模块未能成功使设备闪烁");
                       })
                       .Request();                   
                }).Start();
                                                   




            }
        }

        // Sends the device's NetworkCardId and IPAddress to "/Remote/SwitchHost". Fill has already
        // disabled the button unless the Tag's IsHost is true.
        private void switchHostBtn_Click(object sender, EventArgs e) {
            JToken data = Tag as JToken;
            if (data != null)
            {
                log.Debug("调用远程任务模块切换主备机");
           
                Dictionary<string, string> switchHostParam = new Dictionary<string, string>();
                switchHostParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                switchHostParam.Add("IPAddress", data.Value<string>("IPAddress"));

                new Thread(() =>
                    {
                        
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/SwitchHost", JObject.FromObject(switchHostParam))
                            .Success(_ =>
                                {
                                    log.Debug("远程任务模块成功切换主备机");
                                })
                            .Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功切换主备机");
                                })
                            .Request();

                    }).Start();
            
            }
        }

        // Asks for a save location first, with the dialog owned by the window on top of the GUI
        // stack, which is this form while it is open. The request goes out only when the user
        // presses OK and the path is not empty. The chosen path is passed to the server as
        // "FilePath".
        private void downloadLogBtn_Click(object sender, EventArgs e) {
            JToken data = Tag as JToken;
            
            if (data != null)
            {
                DialogResult r = deviceLogSFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
                if(r == DialogResult.OK){
                    string filePath = deviceLogSFD.FileName;
                    if (filePath != null && filePath.Length > 0)
                    {
                        log.Debug("调用远程任务模块下载设备日志");
                
                        Dictionary<string, string> downloadFileParam = new Dictionary<string, string>();
                        downloadFileParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                        downloadFileParam.Add("IPAddress", data.Value<string>("IPAddress"));
                        downloadFileParam.Add("FilePath", filePath);

                        new Thread(() =>
                            {
                                
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                                ServerClient.CreateRequest("/Remote/GetDeviceLog", JObject.FromObject(downloadFileParam))
                                .Success(_ =>
                                    {
                                        log.Debug("远程任务模块成功下载设备日志");
                                    })
                                .Error(ex =>
                                    {
                                        log.Error(ex, "远程任务模块未能成功下载设备日志");
                                    })
                                .Request();
                            }).Start();

              
                    }                    
                }               
            }
        }

        // Shows an error box owned by the top window of the GUI stack when the trimmed code is
        // empty, and sends nothing in that case. Otherwise it sends the code with the device's
        // NetworkCardId and IPAddress to "/Remote/ActiveDevice".
        private void actBtn_Click(object sender, EventArgs e) {

            JToken data = Tag as JToken;

            if (data != null)
            {
                string messageWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string nullActivationCodeWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Active.CodeNULL}");

                string actCode = actCodeTB.Text.Trim();
                if (actCode == null || actCode.Length < 1)
                {
                    System.Windows.Forms.MessageBox.Show(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek(), nullActivationCodeWarning, messageWarning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    log.Debug("调用远程任务模块激活设备");
                    Dictionary<string, string> activeDeviceParam = new Dictionary<string, string>();
                    activeDeviceParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                    activeDeviceParam.Add("IPAddress", data.Value<string>("IPAddress"));
                    activeDeviceParam.Add("ActivationCode", actCode);

                    new Thread(() =>
                    {
                        
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/ActiveDevice", JObject.FromObject(activeDeviceParam))
                             .Success(_ =>
                             {
                                 log.Debug("远程任务模块成功激活设备");
                             })
                             .Error(ex =>
                             {
                                 log.Error(ex, "远程任务模块未能成功激活设备");
                             })
                             .Request();

                    }).Start();
                
                }             
            }
        }

        // Has the server read the chosen upgrade file, and passes the path as a plain string
        // rather than a JObject. When the server answers, the returned hardware version, software
        // version and file path are copied into the firmware tab's read-only boxes, which
        // updateBtn_Click then checks.
        private void openFileBtn_Click(object sender, EventArgs e)
        {
            DialogResult r = upgradeFirmwareOFD.ShowDialog(TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Peek());
            if (r == DialogResult.OK)
            {
                string filePath =upgradeFirmwareOFD.FileName;
                if (filePath != null && filePath.Length > 0)
                {
                    log.Debug("调用业务模块分析固件升级文件");

                    new Thread(() => {

                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        JToken fileInfoJToken = null;
                        
                        ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                           .Success(fileInfoObject =>
                           {
                               log.Debug("业务模块成功分析固件升级文件");
                               fileInfoJToken = fileInfoObject as JToken;                               
                           })
                           .Error(ex =>
                           {
                               log.Error(ex, "业务模块未能成功分析固件升级文件");
                           })
                           .Request();

                        // This check runs only after Request() returns, so it depends on the
                        // Success callback having run by then. If analysis fails or returns
                        // something other than a JToken, the three boxes keep their old values.
                        if (fileInfoJToken != null)
                        {
                            try
                            {
                                // The boxes belong to the UI thread, so the update is sent there
                                // through Invoke. Invoke throws InvalidOperationException when the
                                // form's handle is gone.
                                this.Invoke(new MethodInvoker(() => {
                                    updateHardwareVersionTB.Text = fileInfoJToken.Value<string>("HardwareVersion");
                                    updateSoftwareVersionTB.Text = fileInfoJToken.Value<string>("SoftwareVersion");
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

        // Checks that an upgrade can go ahead, then sends it. Each check after the first runs only
        // while check is still true, so only the first failure is reported. Example: an empty file
        // path and an empty current hardware version show only the file-path warning.
        private void updateBtn_Click(object sender, EventArgs e)
        {
            
            JToken data = Tag as JToken;

            if (data != null)
            {
                string messageWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");

                string nullUpdateFileWarning= TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FilePathNULL}");
                string nullHardwareVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionNULL}");
                string nullSoftwareVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.SoftwareVersionNULL}");
                string nullUpdateHardwareVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateHardwareVersionNULL}");
                string nullUpdateSoftwareVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.UpdateSoftwareVersionNULL}");
                string errorHardwareVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.HardwareVersionError}");
                string lessVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.LessVersion}");
                string equalVersionWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.EqualVersion}");
                string notExistFileWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.FileNotExist}");

                bool check = true;
                //错误信息
                string errorMessage = null;

                string nowHardwareVersion = nowHardwareVersionTB.Text.Trim();
                string nowSoftwareVersion = nowSoftwareVersionTB.Text.Trim();
                string updateHardwareVersion = updateHardwareVersionTB.Text.Trim();
                string updateSoftwareVersion = updateSoftwareVersionTB.Text.Trim();
                string upgradeFilePath= updateFileTB.Text.Trim(); 

                // The path comes from the server's analysis result, and it is checked on this
                // machine with File.Exists before anything is sent.
                if (upgradeFilePath == null || upgradeFilePath.Length < 1)
                {
                    check = false;
                    errorMessage = nullUpdateFileWarning;   
                }
                else
                {
                    if (!File.Exists(upgradeFilePath)){
                        check = false;
                        errorMessage = notExistFileWarning;   
                    
                    }                
                }

                if (check)
                {
                    if (nowHardwareVersion == null || nowHardwareVersion.Length < 1)
                    {
                        check = false;
                        errorMessage = nullHardwareVersionWarning; 
                    }                                  
                }

                if (check)
                {
                    if (nowSoftwareVersion == null || nowSoftwareVersion.Length < 1)
                    {
                        check = false;
                        errorMessage = nullSoftwareVersionWarning; 
                    } 
                }

                if (check)
                {
                    if (updateHardwareVersion == null || updateHardwareVersion.Length < 1)
                    {
                        check = false;
                        errorMessage = nullUpdateHardwareVersionWarning; 
                    } 
                }

                 if (check)
                {
                    if (updateSoftwareVersion == null || updateSoftwareVersion.Length < 1)
                    {
                        check = false;
                        errorMessage = nullUpdateSoftwareVersionWarning; 
                    } 
                }

                 if (check)
                 {
                     // Empty entries are dropped, so "H1;;H2;" gives ["H1", "H2"]. The current
                     // hardware version has to match one entry exactly, with case counting; for
                     // example "h2" fails against that list.
                     string[] supportHardwareVersionArray = updateHardwareVersion.Split(';');
                     List<string> supportHardwareVersionList = new List<string>();
                     foreach (string hv in supportHardwareVersionArray)
                     {
                         if (hv != null && hv.Length > 0)
                         {
                             supportHardwareVersionList.Add(hv);
                         }
                     }
                     if (!supportHardwareVersionList.Contains(nowHardwareVersion)) { 
                        check = false;
                        errorMessage = errorHardwareVersionWarning;
                     }
                 }

                 // At most one error box is shown, and once check is false the version comparison
                 // and the request below are skipped.
                 if (errorMessage != null && errorMessage.Length > 0)
                 {
                     System.Windows.Forms.MessageBox.Show(this, errorMessage, messageWarning, MessageBoxButtons.OK, MessageBoxIcon.Error);
                 }


                 if (check)
                 {
                     // Versions such as "V1.10" are compared as numbers after a leading "V", other
                     // text as text. Below zero means the file is older than the running version,
                     // zero means the same. Either case asks the user to confirm. Above zero goes
                     // ahead with no prompt.
                     Version updateVersion, nowVersion;
                     // TrimStart removes every leading 'V', so "VV2.0" parses as 2.0. Example:
                     // "V1.10" against "V1.9" parses to 1.10 and 1.9, and CompareTo gives 1, so
                     // the upgrade goes ahead. A plain text comparison of the same strings would
                     // have ranked "V1.10" lower. If either side fails to parse, such as
                     // "1.2-beta", both are compared with culture-sensitive String.Compare.
                     int version = Version.TryParse(updateSoftwareVersion.TrimStart('V'), out updateVersion) && Version.TryParse(nowSoftwareVersion.TrimStart('V'), out nowVersion)
                         ? updateVersion.CompareTo(nowVersion)
                         : String.Compare(updateSoftwareVersion, nowSoftwareVersion);

                     DialogResult result = DialogResult.Yes;
                     if (version < 0)
                     {
                         result = System.Windows.Forms.MessageBox.Show(lessVersionWarning, messageWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                     }
                     else if (version == 0)
                     {
                         result = System.Windows.Forms.MessageBox.Show(equalVersionWarning, messageWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                     }
                     else
                     {
                         result = DialogResult.Yes;
                     }

                     // Choosing No in either confirmation box ends the upgrade with nothing sent.
                     if (result == DialogResult.Yes)
                     {
                         log.Debug("调用远程任务模块升级固件");

                         Dictionary<string, string> upgradeFirmwareParam = new Dictionary<string, string>();
                         upgradeFirmwareParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                         upgradeFirmwareParam.Add("IPAddress", data.Value<string>("IPAddress"));
                         // Sends the file path from updateFileTB; the firmware file's content is
                         // not put into the request.
                         upgradeFirmwareParam.Add("FilePath", upgradeFilePath);

                         new Thread(() =>
                         {
                             ServerClient.CreateRequest("/Remote/CM720/UpgradeFirmware", JObject.FromObject(upgradeFirmwareParam))
                                 .Success(_ =>
                                 {
                                     log.Debug("远程任务模块成功升级固件");
                                 })
                                 .Error(ex =>
                                 {
                                     log.Error(ex, "远程任务模块未能成功升级固件");
                                 })
                                 .Request();

                         }).Start();
                     }
                 }
                
            }

        }

        // Asks for confirmation with the translated factory-settings text, and sends
        // "/Remote/ResetDevice" with the device's NetworkCardId and IPAddress only when the answer
        // is Yes.
        private void resetBtn_Click(object sender, EventArgs e)
        {
            JToken data = Tag as JToken;

            if (data != null)
            {
                string messageWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string resetDevice = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestoreFactorySettings}");
                DialogResult result = System.Windows.Forms.MessageBox.Show(this, resetDevice, messageWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重置设备");

                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", data.Value<string>("IPAddress"));
                    
                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/ResetDevice", JObject.FromObject(resetDeviceParam))
                            .Success(_ => {
                                log.Debug("远程任务模块成功重置设备");
                                
                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功重置设备");
                            })
                            .Request();

                    }).Start();

                
                }
            }
        }

        // Works like resetBtn_Click but with the restart text and the "/Remote/RestartDevice"
        // route. The local names resetDevice and resetDeviceParam here hold the restart prompt and
        // restart parameters.
        private void rebootPLCBtn_Click(object sender, EventArgs e)
        {
            JToken data = Tag as JToken;

            if (data != null)
            {
                string messageWarning = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Warning}");
                string resetDevice = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.RestartDevice}");
                DialogResult result = System.Windows.Forms.MessageBox.Show(this, resetDevice, messageWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    log.Debug("调用远程任务模块重启设备");

                    Dictionary<string, string> resetDeviceParam = new Dictionary<string, string>();
                    resetDeviceParam.Add("NetworkCardId", data.Value<string>("NetworkCardId"));
                    resetDeviceParam.Add("IPAddress", data.Value<string>("IPAddress"));

                    new Thread(() =>
                    {
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(TorvoLin.TAppManager.TApp.GetService<string>("Language"));
                        ServerClient.CreateRequest("/Remote/RestartDevice", JObject.FromObject(resetDeviceParam))
                            .Success(_ => {
                                log.Debug("远程任务模块成功重启设备");

                            })
                            .Error(ex =>
                            {
                                log.Error(ex, "远程任务模块未能成功重启设备");
                            })
                            .Request();

                    }).Start();


                }
            }
        }
        // Pushes the form onto the GUI stack before filling it, so dialogs and message boxes that
        // use Peek() as their owner are attached to this form. The Tag is read only here, so
        // changing Tag after the form loads does not update the fields.
        private void CM720ManageForm_Load(object sender, EventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Push(this);
            Fill();
        }

        // Pops the entry that the Load handler pushed. Pop takes whatever is on top, so this
        // relies on later windows having popped their own entries before this form closes.
        private void CM720ManageForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            TorvoLin.TAppManager.TApp.GetService<TorvoLin.IGUIStack>("GUIStack").Pop();
        } 

        // Disposes the component container when there is one, then lets the Form base class
        // release the controls and the window handle.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Creates every control, applies position, size and text from the form's resource file,
        // nests the panels and group boxes, marks the display boxes read-only and wires the click,
        // key-press, Load and FormClosing handlers. The tabs are added in this order: common,
        // activation, firmware and safety. Layout is suspended while the controls are built and
        // resumed at the end so the layout runs only once.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CM720ManageForm));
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
            // CM720ManageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CM720ManageForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CM720ManageForm_FormClosing);
            this.Load += new System.EventHandler(this.CM720ManageForm_Load);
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
