/*
 * Runs a batch firmware upgrade for a set of P700 devices of one type. Startup validates the
 * parameter and lets the user pick a firmware file. A worker thread then asks the event server
 * client for the file's supported hardware versions and keeps only the devices whose
 * HardwareVersion is in that list. Window work goes back to the root GUI through BeginInvoke:
 * either the BetchUpgradeFirmwareForm, whose confirmation starts one more thread that posts the
 * upgrade request, or a warning or error box.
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

namespace ValriNia.P700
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
    [AppConfig(Name="P700TFBUFactory", Type= typeof(P700TFBUFactoryImpl))]
    public class P700TFBUFactoryImpl: ITFBUFactory
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// These injected resources are read by Startup and by the threads it starts, including
        /// after Startup returns; Dispose sets them to null.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        private List<string> DeviceTypeList;
 
        private string __ScanType = "Network";
        public string ScanType
        {
            get
            {
                return __ScanType;
            }
            set
            {

            }
        }

        private string __Protocol = "TUDP2019";
        public string Protocol
        {
            get
            {
                return __Protocol;
            }
            set
            {

            }
        }

        private string __Product = "P700";
        public string Product
        {
            get
            {
                return __Product;
            }
            set
            {

            }
        }

        /// <summary>
        /// Assignments to Name, ScanType, Protocol and Product are ignored; the getters return
        /// these fields, which are null after Dispose.
        /// </summary>
        private string __Id = "P700FBUFactory";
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

        public P700TFBUFactoryImpl()
        {
            DeviceTypeList = new List<string>();
            DeviceTypeList.AddRange(new string[] { "PU710", "PU730", "CI710", "CI730", "CM720" , "CM710" , "CM730" });;
        }

        public void Startup(JToken param)
        {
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
            // device is the first entry of DeviceList when that is a non-empty array, and param
            // itself otherwise; an empty array gives First as null, so the keys are then read from
            // param. Example: {DeviceList:[{DeviceType:"CM720",...}]} reads CM720 from the first
            // device.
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

            // Of these keys only deviceType is used later, to choose between the CM720 endpoint
            // and the general one.
            string deviceType = device.Value<string>("DeviceType");
            if (deviceType == null || deviceType.Length < 1)
            {
                log.Error("无法获取设备类型");
                return;
            }

            //设备列表
            JArray deviceJArray = param["DeviceList"] as JArray;
            // This runs after the key checks, so a param that carries the keys itself but has no
            // DeviceList still fails here.
            if(deviceJArray == null || deviceJArray.Count < 1)
            {
                log.Error("无法获取需要批量升级固件的设备列表");
                return ;
            }

            //2、显示窗口
            OpenFileDialog ofd = new OpenFileDialog();
            // This runs on the caller's thread with GUIStack.Peek() as the dialog's owner, so
            // Startup has to be called on the UI thread.
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ofd.Filter = LanguageHelper.Translate("${P700.FBU.FileFilter}");
            DialogResult dr = ofd.ShowDialog(GUIStack.Peek());
            if (dr == DialogResult.OK)
            {
                string filePath = ofd.FileName;
                // Cancel or an empty file name ends Startup without any message.
                if (filePath != null && filePath.Length > 0)
                {
                    log.Debug("调用异步任务模块获取文件信息");
                    // A worker thread, so the file-info request and the filtering do not hold the
                    // UI thread; Startup returns right after Start.
                    new Thread(delegate()
                    {
                        JToken fileInfoJToken = null;
                        // fileInfoJToken is checked as soon as Request() returns. It is non-null
                        // only if the Success callback has stored a JToken by then; an Error, or a
                        // result that is not a JToken, leads to the error box below.
                        ServerClient.CreateRequest("/UpgradeFirmwareFile/GetFileInfo", filePath)
                        .Success(delegate(object fileInfoObject)
                        {
                            log.Debug("异步任务模块成功获取文件信息");
                            fileInfoJToken = fileInfoObject as JToken;
                        })
                        .Error(delegate(Exception ex)
                        {
                            log.Error(ex, "异步任务模块未能成功获取文件信息");
                        })
                        .Request();

                        if (fileInfoJToken != null)
                        {
                            string hardwareVersionString = fileInfoJToken.Value<string>("HardwareVersion");
                            string softwareVersionString = fileInfoJToken.Value<string>("SoftwareVersion");

                            // HardwareVersion is a semicolon-separated list; for example, "H1;H2"
                            // becomes ["H1","H2"].
                            string[] hardwareVersionArray = hardwareVersionString.Split(new char[]{';'});
                            if (hardwareVersionArray != null && hardwareVersionArray.Length > 0)
                            {
                                List<string> hardwareVersionList = new List<string>();
                                hardwareVersionList.AddRange(hardwareVersionArray);

                                JArray filterDeviceJArray = new JArray();

                                foreach (JToken deviceJToken in deviceJArray)
                                {
                                    string deviceHardwareVersion = deviceJToken.Value<string>("HardwareVersion");
                                    // Exact string match: a device reporting "H2" is kept, while
                                    // one with "H3" or with no HardwareVersion is dropped.
                                    if (hardwareVersionList.Contains(deviceHardwareVersion))
                                    {
                                        // Deep copies leave the original DeviceList untouched by
                                        // anything done through the form's Tag.
                                        JToken deviceJTokenTmp = deviceJToken.DeepClone();
                                        filterDeviceJArray.Add(deviceJTokenTmp);
                                    }
                                }

                                if (filterDeviceJArray.Count > 0)
                                {
                                    // The record handed to the form holds the file's raw version
                                    // strings and the matching devices.
                                    JToken filterDeviceListParam = new JObject();
                                    filterDeviceListParam["HardwareVersion"] = hardwareVersionString;
                                    filterDeviceListParam["SoftwareVersion"] = softwareVersionString;
                                    filterDeviceListParam["DeviceList"] = filterDeviceJArray;

                                    // Marshals onto the thread that owns RootGUI, because WinForms
                                    // windows must be created and shown on that thread.
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                                    {
                                        BetchUpgradeFirmwareForm buff = AppSession.GetAppBean("BetchUpgradeFirmwareForm").GetValue<BetchUpgradeFirmwareForm>();
                                        buff.Tag = filterDeviceListParam;
                                        DialogResult bufdr = buff.ShowDialog(GUIStack.Peek());
                                        if (bufdr == DialogResult.OK)
                                        {
                                            // The list is read back from the same object passed as
                                            // Tag, so what gets upgraded is whatever that object
                                            // holds when the form closes with OK.
                                            JArray upgradeDeviceJArray = filterDeviceListParam["DeviceList"] as JArray;
                                            if (upgradeDeviceJArray != null && upgradeDeviceJArray.Count > 0)
                                            {
                                                // CM720 devices go to their own endpoint; every
                                                // other type uses /Remote/BetchUpgradeFirmware with
                                                // the same FilePath and DeviceList payload.
                                                if (deviceType == "CM720")
                                                {
                                                    //启动线程
                                                    new Thread(delegate()
                                                    {
                                                        // A separate thread keeps the UI thread free while
                                                        // the upgrade request runs; the outcome is only
                                                        // logged.
                                                        log.Debug("调用远程任务模块批量升级CM720设备");
                                                        JToken paramJToken = new JObject();
                                                        paramJToken["FilePath"] = filePath;
                                                        paramJToken["DeviceList"] = upgradeDeviceJArray;

                                                        ServerClient.CreateRequest("/Remote/CM720/BetchUpgradeFirmware", paramJToken)
                                                        .Success(delegate(object _)
                                                        {
                                                            log.Debug("远程任务模块成功批量升级CM720设备");
                                                        })
                                                        .Error(delegate(Exception ex)
                                                        {
                                                            log.Error(ex, "远程任务模块未能成功批量升级CM720设备");
                                                        })
                                                        .Request();
                                                    }).Start();
                                                }
                                                else
                                                {
                                                    //启动线程
                                                    new Thread(delegate()
                                                    {
                                                        log.Debug("调用远程任务模块批量升级设备");
                                                        JToken paramJToken = new JObject();
                                                        paramJToken["FilePath"] = filePath;
                                                        paramJToken["DeviceList"] = upgradeDeviceJArray;

                                                        ServerClient.CreateRequest("/Remote/BetchUpgradeFirmware", paramJToken)
                                                        .Success(delegate(object _)
                                                        {
                                                            log.Debug("远程任务模块成功批量升级设备");
                                                        })
                                                        .Error(delegate(Exception ex)
                                                        {
                                                            log.Error(ex, "远程任务模块未能成功批量升级设备");
                                                        })
                                                        .Request();
                                                    }).Start();
                                                }
                                            }
                                        }
                                        buff = null;
                                    }));
                                }
                                else
                                {
                                    // The texts are translated on the worker thread before
                                    // BeginInvoke; the box itself is shown on the UI thread.
                                    string WarningMessage = LanguageHelper.Translate("${P700.MessageType.Warning}");
                                    string FileNoMatchText = LanguageHelper.Translate("${P700.FBU.FileNoMatch}");

                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                                    {
                                        // Shown when no device matches the file's hardware
                                        // versions; nothing is sent to the server.
                                        MessageBox.Show(GUIStack.Peek(), FileNoMatchText, WarningMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }));
                                }
                            }
                            else
                            {
                                log.Error("无法获取设备固件升级文件支持的硬件版本列表");
                            }
                        }
                        else
                        {
                            // Reached when no file info was obtained, for example after the Error
                            // callback; no upgrade is attempted.
                            string ErrorText = LanguageHelper.Translate("${P700.FBU.FileError}");
                            string ErrorMessage = LanguageHelper.Translate("${P700.MessageType.Error}");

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
            // Only references are dropped here; threads that Startup has already started keep
            // running.
            AppSession = null;
            
            ServerClient = null;
            LanguageHelper = null;
            GUIStack = null;

            if (DeviceTypeList != null)
            {
                if (DeviceTypeList.Count > 0)
                {
                    DeviceTypeList.Clear();
                }
                DeviceTypeList = null;
            }

            __ScanType = null;
            __Product = null;
            __Protocol = null;
            __Id = null;
        }
    }
}
