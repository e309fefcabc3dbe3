/*
 * Runs the batch firmware upgrade flow for PU620 devices. It takes the device list from
 * ParamJToken, asks the user for an upgrade file and has the event server load it. It then keeps
 * only the devices whose hardware version the file supports, shows FBUForm for confirmation and,
 * on Yes, sends the filtered file to the batch upgrade route. Every dialog and form runs through
 * RootGUI.Invoke, and both server requests run on worker threads that Startup joins, so Startup
 * returns only after all of them have ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.P600.Service.Impl
{
    [AppUI(Name = "DataLinkPU620FBUAService", Type = typeof(IDataLinkPU620FBUAService))]
    public class DataLinkPU620FBUAServiceImpl :
        IDataLinkPU620FBUAService,
        IDisposable
    {
        /// <summary>
        /// Input for Startup; only its "DeviceList" array is read, and that array is never modified
        /// because kept devices are deep-cloned.
        /// </summary>
        private JToken __ParamJToken;

        public JToken ParamJToken
        {
            get { return this.__ParamJToken; }
            set { this.__ParamJToken = value; }
        }

        /// <summary>
        /// Supplies the FBUForm bean; this field and the three below are the resources named by
        /// their AppResource attributes, and Dispose sets all of them to null.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Sends both the file-loading and the batch-upgrade requests; Success and Error callbacks
        /// are attached before Request is called.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// RootGUI is the control whose Invoke moves each dialog onto the UI thread, and Peek
        /// supplies the owner window passed to every dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Translates the ${...} keys used for box titles, box texts and the file-dialog filter.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Static, so shared by all instances; it records Debug traces around each request and
        /// Error entries on the failure paths that show no message box.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void Startup()
        {
            // A null ParamJToken, including after Dispose, makes Startup return without showing
            // anything.
            if (this.__ParamJToken == null)
            {
                // intentional empty
            }
            else
            {
                // The as cast yields null when DeviceList is missing or is not an array, and that
                // case gets the same warning as an empty list.
                JArray DeviceJArray = this.__ParamJToken["DeviceList"] as JArray;

                if (DeviceJArray == null || DeviceJArray.Count < 1)
                {
                    string WarningText = LanguageHelper.Translate("${P600.MessageType.Warning}");
                    string DeviceListEmptyText = LanguageHelper.Translate("${P600.FBU.DeviceListEmpty}");

                    // Invoke waits for the box: the factory disposes the service (and its
                    // GUIStack) once Startup returns.
                    GUIStack.RootGUI.Invoke(
                        new MethodInvoker(
                            () =>
                            {
                                MessageBox.Show(
                                     GUIStack.Peek(),
                                     DeviceListEmptyText,
                                     WarningText,
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Warning);
                            }));
                }
                else
                {
                    // Assigned inside the Invoke lambda below; Control.Invoke runs the delegate
                    // synchronously, so the value is already set when it is tested after the call.
                    string filePath = null;

                    string fileFilter = LanguageHelper.Translate("${P600.FBU.FileFilter}");

                    // 打开文件
                    GUIStack.RootGUI.Invoke(
                        new MethodInvoker(
                            () =>
                            {
                                OpenFileDialog dialog = new OpenFileDialog();
                                // The dialog opens in the user's documents folder, and the
                                // translated filter limits which files are listed.
                                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                                dialog.Filter = fileFilter;

                                DialogResult dResult = dialog.ShowDialog(GUIStack.Peek());
                                // Any result other than OK, such as Cancel, leaves filePath null
                                // and Startup ends without a message.
                                if (dResult == DialogResult.OK)
                                {
                                    filePath = dialog.FileName;
                                }
                            }));

                    if (string.IsNullOrEmpty(filePath))
                    {
                        // intentional empty
                    }
                    else
                    {
                        // Set by the Success callback and read only after Join, so it holds a
                        // value only if Success ran before the worker thread ended; otherwise the
                        // error box is shown.
                        JToken fileJToken = null;

                        // 加载文件
                        Thread rThread = new Thread(new ThreadStart(() =>
                        {
                            log.Debug("调用异步任务模块获取固件升级文件");
                            // The selected path is the payload for the GetFile route; on success
                            // the result is kept only if it is a JToken.
                            this.ServerClient
                                .CreateRequest(
                                    "/Actuator/Upgrade/PU620/GetFile",
                                    filePath)
                                .Success(new Action<object>((fileObject) =>
                                {
                                    log.Debug("异步任务模块成功获取固件升级文件");
                                    fileJToken = fileObject as JToken;
                                }))
                                .Error(new Action<Exception>((Exception ex) =>
                                {
                                    log.Error(ex, "异步任务模块未能成功获取固件升级文件");
                                }))
                                .Request();
                        }));
                        rThread.Start();
                        // Join blocks Startup until the request thread ends, so the steps stay in
                        // order even though the request runs off the calling thread.
                        rThread.Join();

                        // 加载文件错误报错
                        if (fileJToken == null)
                        {
                            // Shown both when loading failed and when the result was not a JToken.
                            string FileErrorText = LanguageHelper.Translate("${P600.FBU.FileError}");
                            string ErroText = LanguageHelper.Translate("${P600.MessageType.Error}");

                            GUIStack.RootGUI.Invoke(
                                new MethodInvoker(
                                    () =>
                                    {
                                        MessageBox.Show(
                                             GUIStack.Peek(),
                                             FileErrorText,
                                             ErroText,
                                             MessageBoxButtons.OK,
                                             MessageBoxIcon.Error);
                                    }));
                        }
                        else
                        {
                            // The file must carry a non-empty HardwareVersionList array; without
                            // it the flow stops with only a log entry and no message to the user.
                            JArray HardwareListJArray = fileJToken["HardwareVersionList"] as JArray;
                            if (HardwareListJArray == null || HardwareListJArray.Count < 1)
                            {
                                log.Error("无法获取固件升级文件中支持的设备硬件版本号列表");
                            }
                            else
                            {
                                // 获取文件内的硬件版本号列表
                                List<string> hardwareVersionList = null;
                                try
                                {
                                    // A conversion error is caught and logged, which leaves the
                                    // list null so the check below ends the flow.
                                    hardwareVersionList = HardwareListJArray
                                        .ToObject<List<string>>();
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法将设备硬件版本号列表JSON对象转化为字符串列表");
                                }

                                if (hardwareVersionList == null ||
                                    hardwareVersionList.Count < 1)
                                {
                                    log.Error("无法获取固件升级文件中支持的设备硬件版本号字符串列表");
                                }
                                else
                                {
                                    // 此处需要进行设备硬件版本过滤处理
                                    // 因为UI端全部设备必须符合这个文件支持的前提下，FBU才会显示
                                    var FilterDeviceJArray = new JArray();
                                    // Same rule as FBUHardwareVersionFilterHelper.Filter: a device
                                    // is kept only if its HardwareVersion equals an entry in the
                                    // file's list exactly.
                                    foreach (JToken dToken in DeviceJArray)
                                    {
                                        string hardwareVersion = dToken
                                            .Value<string>("HardwareVersion");

                                        if (string.IsNullOrEmpty(hardwareVersion))
                                        {
                                            log.Error("无法获取要升级固件的设备的硬件版本号");
                                        }
                                        else if (hardwareVersionList
                                            .Contains(hardwareVersion))
                                        {
                                            // The deep clone gives the filtered array its own
                                            // tokens, so the devices stay in the input DeviceList.
                                            JToken add = dToken.DeepClone();
                                            FilterDeviceJArray.Add(add);
                                        }
                                        else
                                        {
                                            string deviceName = dToken
                                                .Value<string>("Name");

                                            // Only the file name, not the full path, goes into the
                                            // debug entry.
                                            string fileName = Path.GetFileName(filePath);

                                            log
                                                .Debug("该设备不支持该固件升级包: {DeviceName: [{0}], FileName: [{1}]", deviceName, fileName);
                                        }
                                    }

                                    // When no device matches, the user sees the same warning as
                                    // for an empty device list, so the two cases look alike.
                                    if (FilterDeviceJArray.Count < 1)
                                    {
                                        string WarningText = LanguageHelper.Translate("${P600.MessageType.Warning}");
                                        string DeviceListEmptyText = LanguageHelper.Translate("${P600.FBU.DeviceListEmpty}");

                                        GUIStack.RootGUI.Invoke(
                                            new MethodInvoker(
                                                () =>
                                                {
                                                    MessageBox.Show(
                                                         GUIStack.Peek(),
                                                         DeviceListEmptyText,
                                                         WarningText,
                                                         MessageBoxButtons.OK,
                                                         MessageBoxIcon.Warning);
                                                }));
                                    }
                                    else
                                    {
                                        // 将文件内容替换为可用的设备列表
                                        var newFileJToken = fileJToken.DeepClone();
                                        // The clone leaves fileJToken untouched; for example, a
                                        // file listing versions A1 and B2, with devices on A1, C3
                                        // and B2, ends up carrying only the A1 and B2 devices.
                                        newFileJToken["DeviceList"] = FilterDeviceJArray;

                                        // Stays Cancel unless the form returns something else, and
                                        // only Yes leads to the upgrade; OK or No also end the
                                        // flow.
                                        var dialogResult = DialogResult.Cancel;

                                        // 打开批量升级窗体，用于确认要升级的设备
                                        GUIStack.RootGUI.Invoke(
                                            new MethodInvoker(
                                                () =>
                                                {
                                                    // The form is handed the filtered file through Tag
                                                    // before it is shown modally over the top GUI, and
                                                    // it is disposed once it closes.
                                                    var fbuForm = AppSession
                                                        .GetAppBean("FBUForm")
                                                        .GetValue<GUI.FBUForm>();
                                                    fbuForm.Tag = newFileJToken;

                                                    dialogResult = fbuForm
                                                        .ShowDialog(GUIStack.Peek());
                                                    fbuForm.Dispose();
                                                }));

                                        if (dialogResult == DialogResult.Yes)
                                        {
                                            // 执行固件升级操作
                                            Thread uThread = new Thread(new ThreadStart(() =>
                                            {
                                                log.Debug("调用远程任务模块批量升级固件");
                                                // Sends the filtered file, not the loaded one, so
                                                // only supported devices go into the batch; the
                                                // result is only logged and the user gets no message
                                                // either way.
                                                this.ServerClient
                                                    .CreateRequest(
                                                        "/Remoter/PU620/BetchUpgradeFirmware",
                                                        newFileJToken
                                                    )
                                                    .Success(new Action<object>(_ =>
                                                    {
                                                        log.Debug("远程任务模块成功开始批量升级固件");
                                                    }))
                                                    .Error(new Action<Exception>((Exception ex) =>
                                                    {
                                                        log.Error(ex, "远程任务模块未能成功开始批量升级固件");
                                                    }))
                                                    .Request();
                                            }));
                                            uThread.Start();
                                            // Startup waits here until the upgrade request thread
                                            // ends.
                                            uThread.Join();
                                        }
                                        else
                                        {
                                            // intentional empty
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every instance reference to null; the static logger is left as it is.
        /// </summary>
        public void Dispose()
        {
            this.AppSession = null;
            this.ServerClient = null;
            this.GUIStack = null;
            this.LanguageHelper = null;
            this.__ParamJToken = null;
        }
    }
}
