/*
 * Carries out a batch firmware upgrade for PU730 devices step by step. It validates the DeviceList
 * in ParamJToken, asks the user for an upgrade file, passes the path to the PU730 GetFile request
 * and filters the devices down to those whose HardwareVersion the parsed file lists. It then opens
 * FBUForm with the combined parameters and, if the form returns Yes, posts them to the PU730
 * batch-upgrade request. UI work goes through GUIStack.RootGUI.Invoke with translated texts
 * prepared first, and each request runs on a thread that Startup joins before moving on. A failed
 * step logs or warns and stops Startup.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using System.IO;
using System.Windows.Forms;
using ValriNia.P600.GUI;
using TorvoLin;

namespace ValriNia.P600.Service.Impl
{
    [AppUI(Name = "DataLinkPU730FBUAService", Type = typeof(IDataLinkPU730FBUAService))]
    public class DataLinkPU730FBUAServiceImpl : IDataLinkPU730FBUAService, System.IDisposable
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds Startup's input, which needs a "DeviceList" array of objects with
        /// "HardwareVersion" and "Name". A null value makes Startup return immediately, including
        /// after Dispose has cleared it.
        /// </summary>
        private Newtonsoft.Json.Linq.JToken __ParamJToken = null;

        /// <summary>
        /// This class never assigns the [AppResource] fields and Startup uses them without null
        /// checks, so all four must be in place before it is called.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        public Newtonsoft.Json.Linq.JToken ParamJToken
        {
            get { return __ParamJToken; }
            set { __ParamJToken = value; }
        }

        /// <summary>
        /// Runs off the UI thread: dialogs and notices go through RootGUI.Invoke, which blocks until
        /// the user answers, so the factory disposes the service only after they are closed.
        /// </summary>
        public void Startup()
        {
            if (__ParamJToken == null)
                return;

            // 获取批量升级固件的设备列表
            var DeviceList = __ParamJToken["DeviceList"] as Newtonsoft.Json.Linq.JArray;
            // The as-cast yields null both when the key is absent and when it is not an array, so
            // those cases share the empty-list warning.
            if (DeviceList == null || DeviceList.Count < 1)
            {
                string WarningText = LanguageHelper.Translate("${P600.MessageType.Warning}");
                string DeviceListEmptyText = LanguageHelper.Translate("${P600.FBU.DeviceListEmpty}");
                GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                {
                    MessageBox.Show(GUIStack.Peek(), DeviceListEmptyText, WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }));
                return;
            }

            // 选择升级文件
            string filePath = null;
            // The delegate writes filePath and the code reads it after Invoke returns, so it
            // relies on Invoke waiting until the dialog closes; a cancelled dialog leaves filePath
            // null and Startup stops silently below.
            string fileFilter = LanguageHelper.Translate("${P600.FBU.FileFilter}");
            GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                openFileDialog.Filter = fileFilter;

                DialogResult dialogResult = openFileDialog.ShowDialog(GUIStack.Peek());
                if (dialogResult == DialogResult.OK)
                    filePath = openFileDialog.FileName;
            }));

            if (string.IsNullOrEmpty(filePath))
                return;

            // 解析升级文件
            Newtonsoft.Json.Linq.JToken fileJToken = null;
            // Join makes Startup wait for this thread, and fileJToken is set only if the Success
            // callback has run by then; an Error callback or a non-JToken result keeps it null,
            // which triggers the error notice.
            System.Threading.Thread GetFileThread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                log.Debug("调用异步任务模块获取固件升级文件");
                ServerClient.CreateRequest("/Actuator/Upgrade/PU730/GetFile", filePath)
                    .Success(delegate (object fileObject)    // 异步执行完毕后触发该回调函数
                    {
                        log.Debug("异步任务模块成功获取固件升级文件");
                        fileJToken = fileObject as Newtonsoft.Json.Linq.JToken;
                    }).Error(delegate (System.Exception ex)  // 异步任务出错或者被取消时触发该回调函数
                    {
                        log.Error(ex, "异步任务模块未能成功获取固件升级文件");
                    }).Request();   // 向任务栈中发起请求
            }));
            GetFileThread.Start();
            GetFileThread.Join();

            if (fileJToken == null)
            {
                string FileErrorText = LanguageHelper.Translate("${P600.FBU.FileError}");
                string ErroText = LanguageHelper.Translate("${P600.MessageType.Error}");
                GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                {
                    MessageBox.Show(GUIStack.Peek(), FileErrorText, ErroText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));

                return;
            }

            // 获取升级文件支持的硬件版本号列表
            var HardwareVersionList = fileJToken["HardwareVersionList"] as Newtonsoft.Json.Linq.JArray;
            // This check and the next end Startup with a log entry only, showing the user nothing.
            if (HardwareVersionList == null || HardwareVersionList.Count < 1)
            {
                log.Error("无法获取固件升级文件中支持的设备硬件版本号列表");
                return;
            }

            // 解析硬件版本号列表JSON数组
            System.Collections.Generic.List<string> HardwareVersionStringList = null;
            try
            {
                // ToObject fails on elements that cannot convert to strings, such as nested
                // objects; the catch leaves the list null and the next check stops Startup.
                HardwareVersionStringList = HardwareVersionList.ToObject<System.Collections.Generic.List<string>>();
            }
            catch (System.Exception ex)
            {
                log.Error(ex, "无法将设备硬件版本号列表JSON对象转化为字符串列表");
            }

            if (HardwareVersionStringList == null || HardwareVersionStringList.Count < 1)
            {
                log.Error("无法获取固件升级文件中支持的设备硬件版本号字符串列表");
                return;
            }

            // 确定批量升级列表中的设备均支持此固件升级包
            var deviceList = new Newtonsoft.Json.Linq.JArray();
            // List.Contains compares exactly and case-sensitively. Example: with ["A","B"] from
            // the file and devices reporting "A", "C" and an empty value, the empty one is logged
            // as an error, "C" is logged at Debug, and only the "A" device is kept.
            foreach (Newtonsoft.Json.Linq.JToken deviceJToken in DeviceList)
            {
                string HardwareVersion = deviceJToken.Value<string>("HardwareVersion");
                if (string.IsNullOrEmpty(HardwareVersion))
                {
                    log.Error("无法获取要升级固件的设备的硬件版本号");
                    continue;
                }

                // 该设备的硬件版本号属于升级文件支持的范围
                if (HardwareVersionStringList.Contains(HardwareVersion))
                {
                    // Cloning keeps the filtered array separate from __ParamJToken, so edits to
                    // fbuParam do not reach the caller's data.
                    Newtonsoft.Json.Linq.JToken deviceJTokenClone = deviceJToken.DeepClone();
                    deviceList.Add(deviceJTokenClone);
                    continue;
                }
                else
                {
                    var DeviceName = deviceJToken.Value<string>("Name");
                    var FileName = Path.GetFileName(filePath);
                    log.Debug("该设备不支持该固件升级包: {DeviceName: [{0}], FileName: [{1}]", DeviceName, FileName);
                }
            }

            // 过滤后的升级列表为空
            if (deviceList.Count < 1)
            {
                // The texts match the empty-input warning, so both cases look the same to the
                // user.
                string WarningText = LanguageHelper.Translate("${P600.MessageType.Warning}");
                string DeviceListEmptyText = LanguageHelper.Translate("${P600.FBU.DeviceListEmpty}");
                GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                {
                    MessageBox.Show(GUIStack.Peek(), DeviceListEmptyText, WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }));
                return;
            }

            // 构造批量升级参数
            Newtonsoft.Json.Linq.JToken fbuParam = fileJToken.DeepClone();
            // fbuParam carries every key of the parsed file result, with DeviceList set to the
            // filtered devices; fileJToken is left unchanged.
            fbuParam["DeviceList"] = deviceList;

            // 弹出批量升级固件窗体
            DialogResult dialogResult1 = DialogResult.Cancel;
            GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
            {
                FBUForm deforeBetchUpgradeForm = AppSession.GetAppBean("FBUForm").GetValue<FBUForm>();
                deforeBetchUpgradeForm.Tag = fbuParam;

                dialogResult1 = deforeBetchUpgradeForm.ShowDialog(GUIStack.Peek());
                deforeBetchUpgradeForm.Dispose();
            }));

            // dialogResult1 defaults to Cancel, so the upgrade request is sent only when
            // ShowDialog returned Yes.
            if (dialogResult1 != DialogResult.Yes)
                return;


            // Uses the same start-and-join pattern as the file request; the result is only logged,
            // and Startup ends after Join without telling the user.
            System.Threading.Thread BetchUpgradeForwardThread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate ()
            {
                log.Debug("调用远程任务模块批量升级固件");
                ServerClient.CreateRequest("/Remoter/PU730/BetchUpgradeFirmware", fbuParam)
                    .Success(delegate (object deviceResult)    // 异步执行完毕后触发该回调函数
                    {
                        log.Debug("远程任务模块成功开始批量升级固件");
                    }).Error(delegate (System.Exception ex)  // 异步任务出错或者被取消时触发该回调函数
                    {
                        log.Error(ex, "远程任务模块未能成功开始批量升级固件");
                    }).Request();   // 向任务栈中发起请求
            }));
            BetchUpgradeForwardThread.Start();
            BetchUpgradeForwardThread.Join();
        }

        public void Dispose()
        {
            AppSession = null;
            ServerClient = null;
            GUIStack = null;
            LanguageHelper = null;
            __ParamJToken = null;
        }
    }
}
