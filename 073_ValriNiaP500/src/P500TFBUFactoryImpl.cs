/*
 * Runs a batch firmware upgrade for one device type. It checks the scan keys on the first device,
 * lets the user pick a firmware file, and then, on a worker thread, asks the server for the file's
 * hardware and software versions. Devices whose HardwareVersion appears in the file's ';'
 * separated list are deep-cloned into a filtered list, which the batch form edits through its Tag
 * on the UI thread. After OK, a second worker thread sends the devices that remain to the batch
 * upgrade route. Every dialog from the worker goes through RootGUI.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using Mimevan.Tools;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.P500.GUI;

namespace ValriNia.P500
{
    /// <summary>
    /// 批量升级固件窗口
    /// 
    /// 序列号 DeviceSerialNumber [string]    
    /// 设备名称 DeviceName [string]
    /// 设备IP地址 DeviceIPAddress [string]
    /// 当前固件版本 DeviceSoftwareVersion [string]
    /// 设备升级 DeviceUpgrade [string] [Y/N]
    /// 
    /// </summary>
    [AppConfig(Name="P500TFBUFactory", Type= typeof(P500TFBUFactoryImpl))]
    public class P500TFBUFactoryImpl: ITFBUFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Name always reads this field; the setter ignores any value, and after Dispose Name
        /// returns null.
        /// </summary>
        private string __Id = "P500FBUFactory";
        public string Name
        {
            get
            {
                return __Id;
            }
            set
            {

            }
        }

        /// <summary>
        /// Checks the parameters, asks the user for a firmware file and then continues on a worker
        /// thread. UI work is marshalled back to RootGUI; the chosen devices are upgraded one after
        /// another by the batch upgrade, each on its row.
        /// </summary>
        public void Startup(JToken param)
        {
            // A null param stops the method before any dialog is shown.
            if (param == null)
            {
                log.Error("无法获取开始固件批量升级的参数");
                return;
            }

            // The toolbar hands the factory name and the devices of one type; the devices carry
            // the scan and type keys.
            JToken device = (param["DeviceList"] as JArray)?.First ?? param;

            //1、通用属性
            string ScanType = device.Value<string>("ScanType");
            // Each required key must be a non-empty string on the first device, or on param itself
            // when there is no DeviceList; otherwise the method logs an error and returns without
            // opening anything.
            if (ScanType == null || ScanType.Length < 1)
            {
                log.Error("无法获取扫描类型");
                return ;
            }

            string ScanInterface = device.Value<string>("ScanInterface");
            if (ScanInterface == null || ScanInterface.Length < 1)
            {
                log.Error("无法获取扫描接口");
                return ;
            }

            string Protocol = device.Value<string>("ScanProtocol");
            if (Protocol == null || Protocol.Length < 1)
            {
                log.Error("无法获取通信类型");
                return ;
            }

            string Product = device.Value<string>("ProductFamily");
            if(Product == null || Product.Length < 1)
            {
                log.Error("无法获取项目类型");
                return ;
            }

            //设备列表
            JArray deviceJArray = param["DeviceList"] as JArray;
            // This check comes after the key checks, so a param with no DeviceList can pass them
            // on its own keys but still stops here.
            if(deviceJArray == null || deviceJArray.Count < 1)
            {
                log.Error("无法获取需要批量升级固件的设备列表");
                return ;
            }

            //2、显示窗口
            OpenFileDialog ofd = new OpenFileDialog();
            // The dialog opens in the user's documents folder, and its filter text comes from the
            // language resources.
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ofd.Filter = LanguageHelper.Translate("${P500.FBU.FileFilter}");
            // The dialog is owned by the top form on the GUI stack; Cancel or an empty file name
            // ends the method without starting any thread.
            DialogResult dr = ofd.ShowDialog(GUIStack.Peek());
            if (dr == DialogResult.OK)
            {
                string filePath = ofd.FileName;
                if (filePath != null && filePath.Length > 0)
                {
                    log.Debug("调用异步任务模块获取文件信息");
                    // The file info request runs on a worker thread so the UI stays responsive.
                    // The versions are read from whatever the success callback stored by the time
                    // Request returns, and an error leaves the field null.
                    new Thread(delegate()
                    {
                        JToken fileInfoJToken = null;
                        ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                        .Success(delegate(object fileInfoObject)
                        {
                            log.Debug("异步任务模块成功获取文件信息");
                            // A result that is not a JToken also leaves the field null, which
                            // leads to the file error box.
                            fileInfoJToken = fileInfoObject as JToken;
                        })
                        .Error(delegate(Exception ex)
                        {
                            log.Error(ex, "异步任务模块未能成功获取文件信息");
                        })
                        .Request();

                        // An archive without its config gives no versions, which leads to the
                        // file error message box.
                        string hardwareVersionString = fileInfoJToken?.Value<string>("HardwareVersion");
                        string softwareVersionString = fileInfoJToken?.Value<string>("SoftwareVersion");
                        if (hardwareVersionString != null && softwareVersionString != null)
                        {
                            // The file lists its supported hardware versions separated by ';', and
                            // only devices whose HardwareVersion equals one of them are kept.
                            List<string> hardwareVersionList = new List<string>();
                            // For example, "1.0;1.1" gives "1.0" and "1.1". Matching is exact and
                            // case-sensitive, so a device with "1.1 " or no HardwareVersion is
                            // dropped.
                            hardwareVersionList.AddRange(hardwareVersionString.Split(new char[]{';'}));

                            JArray filterDeviceJArray = new JArray();
                            foreach (JToken deviceJToken in deviceJArray)
                            {
                                string deviceHardwareVersion = deviceJToken.Value<string>("HardwareVersion");
                                if (hardwareVersionList.Contains(deviceHardwareVersion))
                                {
                                    // The deep clone leaves the caller's device list untouched
                                    // while the form edits the filtered copy.
                                    filterDeviceJArray.Add(deviceJToken.DeepClone());
                                }
                            }

                            // With no matching device, a file mismatch message is shown instead of
                            // the form.
                            if (filterDeviceJArray.Count > 0)
                            {
                                JToken filterDeviceListParam = new JObject();
                                // The form gets the unsplit ';' list together with the software
                                // version and the filtered devices.
                                filterDeviceListParam["HardwareVersion"] = hardwareVersionString;
                                filterDeviceListParam["SoftwareVersion"] = softwareVersionString;
                                filterDeviceListParam["DeviceList"] = filterDeviceJArray;

                                // BeginInvoke queues the form on the UI thread and returns, so
                                // this worker thread ends without waiting for the user.
                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                                {
                                    // The form is fetched from the application session on each
                                    // run, as the bean named BetchUpgradeFirmwareForm.
                                    ValriNia.P700.BetchUpgradeFirmwareForm buff = AppSession.GetAppBean("BetchUpgradeFirmwareForm").GetValue<ValriNia.P700.BetchUpgradeFirmwareForm>();
                                    // DeviceList is read back from the Tag after OK: the form
                                    // leaves the devices the user kept checked.
                                    buff.Tag = filterDeviceListParam;
                                    DialogResult bufdr = buff.ShowDialog(GUIStack.Peek());
                                    if (bufdr == DialogResult.OK)
                                    {
                                        // The list is read after the dialog closes; an empty or
                                        // missing list starts no upgrade.
                                        JArray upgradeDeviceJArray = filterDeviceListParam["DeviceList"] as JArray;
                                        if (upgradeDeviceJArray != null && upgradeDeviceJArray.Count > 0)
                                        {
                                            //启动线程
                                            new Thread(delegate()
                                            {
                                                // The batch upgrades its devices one after another,
                                                // each on its row of the batch page.
                                                log.Debug("调用远程任务模块批量升级固件");
                                                // A new object is built rather than reusing the
                                                // form's, so only FilePath, the versions and the
                                                // kept devices are sent.
                                                JToken paramJToken = new JObject();
                                                paramJToken["FilePath"] = filePath;
                                                // Each device's upgrade sends the list with commas,
                                                // as the single upgrade's panel does.
                                                paramJToken["HardwareVersion"] = hardwareVersionString.Replace(";", ",");
                                                paramJToken["SoftwareVersion"] = softwareVersionString;
                                                paramJToken["DeviceList"] = upgradeDeviceJArray;

                                                // The outcome is only logged; nothing reports back
                                                // to the form or the user.
                                                ServerClient.CreateRequest("/Remoter/BetchUpgradeFirmware", paramJToken)
                                                .Success(delegate(object _)
                                                {
                                                    log.Debug("远程任务模块成功批量升级固件");
                                                })
                                                .Error(delegate(Exception ex)
                                                {
                                                    log.Error(ex, "远程任务模块未能成功批量升级固件");
                                                })
                                                .Request();
                                            }).Start();
                                        }
                                    }
                                    // Only the local reference is cleared here.
                                    buff = null;
                                }));
                            }
                            else
                            {
                                // Both texts are translated on the worker thread and captured by
                                // the UI delegate.
                                string WarningMessage = LanguageHelper.Translate("${P500.MessageType.Warning}");
                                string FileNoMatchText = LanguageHelper.Translate("${P500.FBU.FileNoMatch}");

                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                                {
                                    MessageBox.Show(GUIStack.Peek(), FileNoMatchText, WarningMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                            }
                        }
                        else
                        {
                            // This branch is reached when the info request failed, gave no token,
                            // or lacked either version.
                            string ErrorText = LanguageHelper.Translate("${P500.FBU.FileError}");
                            string ErrorMessage = LanguageHelper.Translate("${P500.MessageType.Error}");

                            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                            {
                                MessageBox.Show(GUIStack.Peek(), ErrorText, ErrorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));
                        }
                    }).Start();
                }
            }
        }
      
        public void Dispose()
        {
            // Drops the injected references and the name, so Name reads null afterwards.
            AppSession = null;
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;
            __Id = null;
        }
    }
}
