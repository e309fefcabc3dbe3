/*
 * Fetches the Modbus IO configuration for channel group A from a device given by its IP address.
 * GetChannelGroupList builds a task from UI, timeout, main and singleton workers and runs it.
 * Under the task lock it queries the device over SNMP v2 for its position, four RTU serial
 * settings and a remote file path, then reads that file's size over SFTP. A missing or empty file
 * makes it return a default configuration from the event server; otherwise it starts an
 * asynchronous download and waits on an AutoResetEvent handed to the main worker.
 * OnDownloadCompleted turns the downloaded XML into JSON, fills in the protocol sections, stores
 * the result in the main worker and stops the task. The helpers share data only through string
 * keys in the task's resource worker, so each has to run after the helpers that store the keys it
 * reads.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using ValriNia.P600;
using ValriNia.P600.XML;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Text;
namespace ValriNia.P600.Remoter.Impl {

    /// <summary>
    /// MODBUS数据采集通道-A组的硬件数据联动工作器实现
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupARemoter", Type = typeof(IDataLinkChannelGroupARemoter))]
    public class DataLinkChannelGroupARemoterImpl
        : IDataLinkChannelGroupARemoter
            , ITTSingleton
    {
        /// <summary>
        /// 声明日志记录器
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 语言帮助组件
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// MODBUS的IO配置文件读取工具
        /// </summary>
        [AppResource("ModBusIOXmlReader")]
        public IModBusIOXmlReader ModBusIOXmlReader;

        #region 实现ITTSingleton接口

        /// <summary>
        /// Backing field for Task, which is set from outside this class. OnDownloadProgress reads
        /// this field as the running task, because the progress callback receives only a byte count
        /// and no task.
        /// </summary>
        object __Task;
        public object Task
        {
            get
            {
                return __Task;
            }
            set
            {
                __Task = value;
            }
        }

        #endregion

        #region 实现IDataLinkChannelGroupARemoter接口

        /// <summary>
        /// Takes the device IP address and returns a JToken, or null. There are three outcomes:
        /// null after any failed step; the event server's default configuration when the remote
        /// file is missing or empty; or the downloaded configuration, read from
        /// mainWorker.TaskResult after the wait. succeedFlag works in reverse: while it stays true,
        /// reaching K0 marks the task as Error. Each handled outcome clears it first.
        /// </summary>
        public JToken GetChannelGroupList(string param)
        {
            log.Debug("获取设备的通道分组列表...");

            JToken result = null;

            #region 如果参数为空则发生错误

            // An empty address returns null before any task is created, so there is nothing to
            // shut down.
            if (string.IsNullOrEmpty (param))
            {
                goto L0;
            }

            #endregion

            #region 一、创建并配置任务

            // The task is put together from the workers below. No resource worker is added here;
            // after Run it is looked up by the name "ResourceWorker", and every helper in this
            // class needs it.
            ITTInstance task = new TTInstanceImpl();

            #region 1. 用户界面工作器

            ITTUIWorker uiWorker = new TTUIWorkerImpl();

            // 当需要创建用户界面时，则执行此函数
            uiWorker.OnCreateUI = ()=>
            {
                // Cancel is off while the device is being queried. BeginDownloadFile turns it on
                // through TTUIHelper.UpdateCanCancel only after a download has actually started.
                ChannelGroupATaskPage page = new ChannelGroupATaskPage();
                page.CanCancel = false;
                return page;
            };

            task.AddObject(uiWorker);

            #endregion

            #region 2. 超时检查器

            ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();

            // The checker stays off during the SNMP and SFTP setup. BeginDownloadFile enables it
            // through TTCheckHelper.UpdateEnable, so the Total limit only runs while a download is
            // in progress.
            timeoutChecker.Enable = false;                  // 默认不启用超时检查器

            timeoutChecker.IsError = true;                  // 一旦超时后，则发生错误

            timeoutChecker.BackWait = false;                // 在取消任务之后，则不需等待工作单元执行完毕

            timeoutChecker.Total = 1200;                    // 设定超时总时长

            task.AddObject(timeoutChecker);

            #endregion

            #region 2. 主工作器

            ITTMainWorker mainWorker = new TTMainWorkerImpl();

            task.AddObject(mainWorker);

            #endregion

            #region 成员3：单次化工作器

            // This instance is given to the singleton worker as the object that implements
            // ITTSingleton, the interface behind the Task property above.
            ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();

            // 设定单次化工作器的单次化对象
            singletonWorker.Singleton = this;

            task.AddObject(singletonWorker);

            #endregion

            #endregion

            #region 二、运行任务

            // The task has to be running before its lock and its resource worker are fetched
            // below.
            task.Run();

            #endregion

            #region 三、访问或修改任务资源

            #region 3.0 获取任务锁

            // If the task has no lock, it is shut down at once and the method returns null without
            // marking an error.
            object taskLock = TTLockHelper.GetTaskLock(task);
            if (taskLock == null)
            {
                task.Shutdown();
                goto L0;
            }

            #endregion

            #region 3.1 访问或修改任务资源

            AutoResetEvent are = null;
            bool succeedFlag = true;
            // Every device query and the start of the download happen while this lock is held.
            // OnDownloadCompleted takes the same lock before it stops the task, so stopping waits
            // until this block has stored the resources and exited.
            lock (taskLock)
            {
                #region 3.1.0 获取资源工作器

                ITTResourceWorker resWorker = null;
                // Without a resource worker the code jumps to K0 with succeedFlag still true, so
                // the task is marked Error. are stays null, so there is no wait and null is
                // returned.
                task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
                if (resWorker == null)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.1 添加IP地址资源

                // The address is stored first because every SNMP helper and OpenSftpClient read it
                // back under the key "IPAddress".
                resWorker.AddResource<string>("IPAddress", new TTManagedResourceImpl<string>(param));

                #endregion

                #region 3.1.2 获取远程设备的当前位置

                // Each SNMP helper always returns a new JObject holding an Error flag, so the null
                // check never fires. If a read succeeds but the value is empty, Error is false and
                // no resource is stored; the default builders later find that key empty and return
                // early.
                JToken getDevicePositionResultJToken = GetDevicePosition (task);
                if (getDevicePositionResultJToken == null)
                {
                    goto K0;
                }
                bool getDevicePositionErrorFlag = getDevicePositionResultJToken.Value<bool>("Error");
                if (getDevicePositionErrorFlag)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.5 获取远程设备的RTU波特率

                // The baud rate, data bits, parity and stop bits are read one after another in the
                // same way. All five values, with the position, must be stored before
                // GetDefaultModBusIOConfig or OnDownloadCompleted read them.
                JToken getRTUBaudRateResultJToken = GetRTUBaudRate (task);
                if (getRTUBaudRateResultJToken == null)
                {
                    goto K0;
                }
                bool getRTUBaudRateErrorFlag = getRTUBaudRateResultJToken.Value<bool>("Error");
                if (getRTUBaudRateErrorFlag)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.6 获取远程设备的RTU数据位

                JToken getRTUDataBitResultJToken = GetRTUDataBit (task);
                if (getRTUDataBitResultJToken == null)
                {
                    goto K0;
                }
                bool getRTUDataBitErrorFlag = getRTUDataBitResultJToken.Value<bool>("Error");
                if (getRTUDataBitErrorFlag)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.7 获取远程设备的RTU校验位

                JToken getRTUCheckBitResultJToken = GetRTUCheckBit (task);
                if (getRTUCheckBitResultJToken == null)
                {
                    goto K0;
                }
                bool getRTUCheckBitErrorFlag = getRTUCheckBitResultJToken.Value<bool>("Error");
                if (getRTUCheckBitErrorFlag)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.8 获取远程设备的RTU停止位

                JToken getRTUStopBitResultJToken = GetRTUStopBit (task);
                if (getRTUStopBitResultJToken == null)
                {
                    goto K0;
                }
                bool getRTUStopBitErrorFlag = getRTUStopBitResultJToken.Value<bool>("Error");
                if (getRTUStopBitErrorFlag)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.9 获取远程文件路径

                // The path is stored as "RemoteFilePath". GetFileSize and BeginDownloadFile both
                // read it from there.
                JToken getRemoteFilePathResultJToken = GetRemoteFilePath (task);
                if (getRemoteFilePathResultJToken == null)
                {
                    goto K0;
                }
                bool getRemoteFilePathErrorFlag = getRemoteFilePathResultJToken.Value<bool>("Error");
                if (getRemoteFilePathErrorFlag)
                {
                    goto K0;
                }
                string remoteFilePath = getRemoteFilePathResultJToken.Value<string>("RemoteFilePath");

                #endregion

                #region 3.1.10 如果远程文件路径为空，则提示不支持

                // An empty path means the device offers no configuration file. succeedFlag is
                // cleared, so the task ends with Stop rather than Error, a warning is shown, and
                // the method returns null.
                if (string.IsNullOrEmpty(remoteFilePath))
                {
                    // 标记当前任务无需置错
                    succeedFlag = false;

                    // 停止任务
                    task.UpdateStatus("Stop");

                    // 显示警示消息框
                    string WarningText = LanguageHelper.Translate("${P600.MessageType.Warning}");
                    // Both texts are translated here, on the calling thread, before the lambda
                    // captures them.
                    string message = LanguageHelper.Translate("${P600.Remoter.ModBus.IO.Unsupported}");
                    // BeginInvoke queues the message box on the UI thread and returns at once, so
                    // this thread, which holds the task lock, never waits for the user to close
                    // the box.
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                        // GUIStack.Peek() is read when the delegate runs on the UI thread. The
                        // owner is whatever window is on top at that moment.
                        MessageBox.Show(GUIStack.Peek(), message, WarningText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }));

                    // 转到下一个语句
                    goto K0;
                }

                #endregion

                #region 3.1.11 创建SFTP客户端

                // OpenSftpClient stores the connected client as the "SftpClient" resource, which
                // GetFileSize and BeginDownloadFile read. It returns null if it could not build
                // the client.
                SftpClient sftpClient = OpenSftpClient (task);
                if (sftpClient == null)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.12 获取远程文件的长度

                // If the remote path does not exist, GetFileSize reports no error and a size of 0.
                // Only other SFTP failures set Error to true.
                JToken getFileSizeResultJToken = GetFileSize (task);
                if (getFileSizeResultJToken == null)
                {
                    goto K0;
                }
                bool getFileSizeErrorFlag = getFileSizeResultJToken.Value<bool>("Error");
                if (getFileSizeErrorFlag)
                {
                    goto K0;
                }
                // This is the size from the JSON result. The "FileSize" resource is stored only
                // when the size is at least 1.
                long fileSize = getFileSizeResultJToken.Value<long>("FileSize");

                #endregion

                #region 3.1.13 如果MODBUS IO组态配置文件不存在

                // A size below 1 covers both a missing file and a zero-length file. The default
                // configuration becomes the result right away. are is never created, so the method
                // returns without waiting for a download.
                if (fileSize < 1)
                {
                    // 标记当前任务无需置错
                    succeedFlag = false;

                    // 获取缺省的MODBUS组态配置
                    result = GetDefaultModBusIOConfig (task);

                    // 停止任务
                    task.UpdateStatus("Stop");

                    goto K0;
                }

                #endregion

                #region 3.1.14 添加内存流资源

                // 创建内存流
                MemoryStream ms = GetMemoryStream (task);
                // GetMemoryStream sizes the stream from the "FileSize" resource. A file longer
                // than Int32.MaxValue (2147483647) bytes makes Convert.ToInt32 throw, and null
                // comes back here.
                if (ms == null)
                {
                    goto K0;
                }

                #endregion

                #region 3.1.15 创建等待句柄

                // 创建等待句柄，并将其保存到MainWorker工作器中
                are = new AutoResetEvent(false);
                // The event is given to the main worker before the download starts, so it is
                // already in place if the download ends at once.
                mainWorker.ARE = are;

                #endregion
                #region 3.1.16 创建异步调用

                // BeginDownloadFile returns null when a resource is missing or SSH.NET refuses to
                // start; the task is then marked Error.
                IAsyncResult iAsyncResult = BeginDownloadFile (task);
                if (iAsyncResult == null)
                {
                    goto K0;
                }

                #endregion

                #region 标记当前任务无需置错

                // Getting here means the download is running. OnDownloadCompleted will supply the
                // result and stop the task, so no error is flagged.
                succeedFlag = false;

                #endregion

                // This is the shared exit of the locked block. Only the jumps taken while
                // succeedFlag is still true, from a missing resource or a failed step, mark the
                // task as Error.
                K0:
                if (succeedFlag)
                {
                    // 将任务状态置错
                    task.UpdateStatus("Error");
                }
            }

            #endregion

            #region 四、关闭任务

            // are is non-null only once the download step was reached. The wait blocks this thread
            // until the event handed to the main worker is set. The result is then whatever
            // OnDownloadCompleted put in TaskResult; if that handler left early, it never assigned
            // it.
            if (are != null) 
            { 
                are.WaitOne(); 
                are.Dispose();

                result = mainWorker.TaskResult as JToken;
            }

            #endregion

            #endregion

            // This is the common return. The result is still null unless the default configuration
            // or the downloaded one was assigned above.
            L0:
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Sends one SNMP v2 GET for the device position to port 161 of the stored address, using
        /// the community from SNMPSettings and a 3000 ms timeout. The reply must hold exactly one
        /// variable. An Integer32 becomes its decimal text (for example 3 gives "3"). An
        /// OctetString goes through ToString() with no encoding argument, and any other type
        /// through its own ToString(). The result is {Error, DevicePosition}, and a non-empty value
        /// is also stored as the "DevicePosition" resource.
        /// </summary>
        private JToken GetDevicePosition(
            object param
            )
        {
            JToken resultJToken = null;

            string devicePosition = null;
            // error starts as true, so each early jump to L0 reports a failure. Only a value
            // actually read from the device clears it.
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程设备的当前位置

            IPAddress iPAddress = null;
            try
            {
                // IPAddress.Parse throws on text that is not an address. The exception is logged
                // and the method reports an error rather than throwing.
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                // Messenger.Get blocks until the reply arrives or the timeout runs out. A timeout
                // or an SNMP error comes back as an exception, which is caught below.
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.1.9")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功请求设备位置");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            // Exactly one variable was asked for, so any other count is treated as a bad reply.
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            // The type code is checked before the cast. A value whose code does not match its
            // class falls to the null check and counts as an error.
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.Integer32)
            {
                Integer32 rInt = rData as Integer32;
                if (rInt == null) { goto L0; }
                devicePosition = rInt.ToInt32().ToString();
            }
            else if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                devicePosition = rString.ToString();
            }
            else
            {
                devicePosition = rData.ToString();
            }

            // Error is cleared as soon as a value exists, before the emptiness check. An empty
            // reply is therefore reported as success, but nothing is stored.
            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty (devicePosition))
            {
                goto L0;
            }
            resWorker.AddResource<string>("DevicePosition", new TTManagedResourceImpl<string>(devicePosition));
            #endregion

            // Every path ends here, so callers always get a new JObject and never null.
            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["DevicePosition"] = devicePosition;
            return resultJToken;
        }
        /// <summary>
        /// Reads the RTU baud rate in the same way as GetDevicePosition, with its own OID. There is
        /// no Integer32 branch: an OctetString is decoded as UTF-8, and any other type, integers
        /// included, is turned into text by its own ToString(). A non-empty value is stored as
        /// "BaudRate".
        /// </summary>
        private JToken GetRTUBaudRate(
            object param
            )
        {
            JToken resultJToken = null;

            string baudRate = null;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程设备的RTU波特率

            IPAddress iPAddress = null;
            try
            {
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.3.1.2")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取设备的RTU波特率");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                // Decoding with UTF-8 here, instead of calling the plain ToString(), turns the raw
                // octets into their text.
                baudRate = rString.ToString(Encoding.UTF8);
            }
            else
            {
                baudRate = rData.ToString();
            }

            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty(baudRate))
            {
                goto L0;
            }
            // This key is read later by the default builders and by OnDownloadCompleted when they
            // fill in the RTU protocol.
            resWorker.AddResource<string>("BaudRate", new TTManagedResourceImpl<string>(baudRate));

            #endregion

            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["BaudRate"] = baudRate;
            return resultJToken;
        }
        /// <summary>
        /// Reads the RTU data bits through the same SNMP GET pattern. Both Integer32 and
        /// OctetString replies are accepted, and a non-empty value is stored as "DataBit".
        /// </summary>
        private JToken GetRTUDataBit(
            object param
            )
        {
            JToken resultJToken = null;

            string dataBit = null;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程设备的RTU数据位

            IPAddress iPAddress = null;
            try
            {
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.3.1.3")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取设备的RTU数据位");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.Integer32)
            {
                Integer32 rInt = rData as Integer32;
                if (rInt == null) { goto L0; }
                // An integer reply such as 8 is stored as the text "8", so all five RTU settings
                // are kept as strings.
                dataBit = rInt.ToInt32().ToString();
            }
            else if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                dataBit = rString.ToString(Encoding.UTF8); ;
            }
            else
            {
                dataBit = rData.ToString();
            }

            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty(dataBit))
            {
                goto L0;
            }
            resWorker.AddResource<string>("DataBit", new TTManagedResourceImpl<string>(dataBit));
            #endregion

            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["DataBit"] = dataBit;
            return resultJToken;
        }
        /// <summary>
        /// Reads the RTU parity setting. Only OctetString gets special handling, decoded as UTF-8;
        /// any other type uses its ToString(). A non-empty value is stored as "CheckBit".
        /// </summary>
        private JToken GetRTUCheckBit(
            object param
            )
        {
            JToken resultJToken = null;

            string checkBit = null;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程设备的RTU校验位

            IPAddress iPAddress = null;
            try
            {
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.3.1.4")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取设备的RTU校验位");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                checkBit = rString.ToString(Encoding.UTF8);
            }
            else
            {
                checkBit = rData.ToString();
            }

            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty(checkBit))
            {
                goto L0;
            }
            resWorker.AddResource<string>("CheckBit", new TTManagedResourceImpl<string>(checkBit));
            #endregion

            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["CheckBit"] = checkBit;
            return resultJToken;
        }
        /// <summary>
        /// Reads the RTU stop bits with the same Integer32 and OctetString handling as
        /// GetRTUDataBit. A non-empty value is stored as "StopBit".
        /// </summary>
        private JToken GetRTUStopBit(
            object param
            )
        {
            JToken resultJToken = null;

            string stopBit = null;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程设备的RTU停止位

            IPAddress iPAddress = null;
            try
            {
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.3.1.5")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取设备的RTU停止位");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.Integer32)
            {
                Integer32 rInt = rData as Integer32;
                if (rInt == null) { goto L0; }
                stopBit = rInt.ToInt32().ToString();
            }
            else if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                stopBit = rString.ToString(Encoding.UTF8); ;
            }
            else
            {
                stopBit = rData.ToString();
            }

            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty(stopBit))
            {
                goto L0;
            }
            resWorker.AddResource<string>("StopBit", new TTManagedResourceImpl<string>(stopBit));
            #endregion

            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["StopBit"] = stopBit;
            return resultJToken;
        }
        /// <summary>
        /// Asks the event server for the default protocol object and writes the five device values
        /// into its RTU part. It returns null if any of the five resources is empty or the request
        /// gives nothing. If the object has no RTU part, it is returned unchanged.
        /// </summary>
        private JToken GetDefaultProtocol(
            object param
            )
        {
            JToken protocolJToken = null;

            // TTResourceHelper takes the task as a plain object. The five keys are the ones the
            // SNMP helpers stored.
            string devicePosition = TTResourceHelper.GetResource<string>(param, "DevicePosition");
            string baudRate = TTResourceHelper.GetResource<string>(param, "BaudRate");
            string dataBit = TTResourceHelper.GetResource<string>(param, "DataBit");
            string checkBit = TTResourceHelper.GetResource<string>(param, "CheckBit");
            string stopBit = TTResourceHelper.GetResource<string>(param, "StopBit");

            // 如果DevicePosition为空，则返回
            if (string.IsNullOrEmpty(devicePosition))
            {
                goto L0;
            }

            // 如果BaudRate为空，则返回
            if (string.IsNullOrEmpty(baudRate))
            {
                goto L0;
            }

            // 如果DataBit为空，则返回
            if (string.IsNullOrEmpty(dataBit))
            {
                goto L0;
            }

            // 如果CheckBit为空，则返回
            if (string.IsNullOrEmpty(checkBit))
            {
                goto L0;
            }

            // 如果StopBit为空，则返回
            if (string.IsNullOrEmpty(stopBit))
            {
                goto L0;
            }

            log.Debug("调用配置模块获取默认的MODBUS组态配置通信协议");
            // The check right after Request() reads the variable that the Success callback sets,
            // so this code counts on the callback having run by the time Request() returns. On
            // failure the Error callback only logs.
            ServerClient.CreateRequest("/Config/ModBus/IO/GetDefaultProtocol", null)
                .Success((object protocolObject) => { 
                    log.Debug("配置模块成功获取默认的MODBUS组态配置通信协议");
                    protocolJToken = protocolObject as JToken;
                })
                .Error((Exception ex) => {log.Error(ex, "配置模块未能成功获取默认的MODBUS组态配置通信协议");})
                .Request();

            // 如果结果通信协议JSON对象为空，则报错
            if (protocolJToken == null)
            {
                log.Error("无法获取默认的MODBUS组态配置通信协议");
                goto L0;
            }

            // 如果结果通信协议JSON对象中没有含有RTU属性，则返回
            JToken rtuJToken = protocolJToken["RTU"];
            if (rtuJToken == null)
            {
                goto L0;
            }

            #region 将资源添加到默认协议中

            // 设置RTU协议的设备位置
            rtuJToken["DevicePosition"] = devicePosition;

            // 设置RTU协议的波特率
            rtuJToken["BaudRate"] = baudRate;

            // 设置RTU协议的数据位
            rtuJToken["DataBit"] = dataBit;

            // 设置RTU协议的校验位
            rtuJToken["CheckBit"] = checkBit;

            // 设置RTU协议的停止位
            rtuJToken["StopBit"] = stopBit;

            #endregion

            L0:
            return protocolJToken;
        }
        /// <summary>
        /// Same as GetDefaultProtocol, but it asks for the RTU part alone and returns it with the
        /// five device values written in. It returns null if any resource is empty or the request
        /// fails. OnDownloadCompleted calls it when the downloaded file has no RTU section.
        /// </summary>
        private JToken GetDefaultRTUProtocol(
            object param
            )
        {
            JToken rtuJToken = null;

            string devicePosition = TTResourceHelper.GetResource<string>(param, "DevicePosition");
            string baudRate = TTResourceHelper.GetResource<string>(param, "BaudRate");
            string dataBit = TTResourceHelper.GetResource<string>(param, "DataBit");
            string checkBit = TTResourceHelper.GetResource<string>(param, "CheckBit");
            string stopBit = TTResourceHelper.GetResource<string>(param, "StopBit");

            // 如果DevicePosition为空，则返回
            if (string.IsNullOrEmpty (devicePosition))
            {
                goto L0;
            }

            // 如果BaudRate为空，则返回
            if (string.IsNullOrEmpty(baudRate))
            {
                goto L0;
            }

            // 如果DataBit为空，则返回
            if (string.IsNullOrEmpty(dataBit))
            {
                goto L0;
            }

            // 如果CheckBit为空，则返回
            if (string.IsNullOrEmpty(checkBit))
            {
                goto L0;
            }

            // 如果StopBit为空，则返回
            if (string.IsNullOrEmpty(stopBit))
            {
                goto L0;
            }

            log.Debug("调用配置模块获取默认的MODBUS组态配置RTU通信协议");
            ServerClient.CreateRequest("/Config/ModBus/IO/GetDefaultRTUProtocol", null)
                .Success((object rtuObject) => { 
                    log.Debug("配置模块成功获取默认的MODBUS组态配置RTU通信协议");
                    rtuJToken = rtuObject as JToken;
                })
                .Error((Exception ex) => {log.Error(ex, "配置模块未能成功获取默认的MODBUS组态配置RTU通信协议");})
                .Request();

            // 如果结果RTU通信协议JSON对象为空，则报错
            if (rtuJToken == null)
            {
                log.Error("无法获取默认的MODBUS组态配置RTU通信协议");
                goto L0;
            }

            #region 将资源添加到默认协议中

            // 设置RTU协议的设备位置
            rtuJToken["DevicePosition"] = devicePosition;

            // 设置RTU协议的波特率
            rtuJToken["BaudRate"] = baudRate;

            // 设置RTU协议的数据位
            rtuJToken["DataBit"] = dataBit;

            // 设置RTU协议的校验位
            rtuJToken["CheckBit"] = checkBit;

            // 设置RTU协议的停止位
            rtuJToken["StopBit"] = stopBit;

            #endregion

            L0:
            return rtuJToken;
        }



        /// <summary>
        /// Fetches the default TCP protocol section. No device values are needed, and it returns
        /// null when the request fails or gives back something that is not a JToken.
        /// </summary>
        private JToken GetDefaultTCPProtocol()
        {
            JToken tcpJToken = null;

            log.Debug("调用配置模块获取默认的MODBUS组态配置TCP通信协议");
            ServerClient.CreateRequest("/Config/ModBus/IO/GetDefaultTCPProtocol", null)
                .Success((object protocolObject) => { 
                    log.Debug("配置模块成功获取默认的MODBUS组态配置TCP通信协议");
                    tcpJToken = protocolObject as JToken;
                })
                .Error((Exception ex) => {log.Error(ex, "配置模块未能成功获取默认的MODBUS组态配置TCP通信协议");})
                .Request();

            return tcpJToken;
        }
        /// <summary>
        /// Fetches the whole default Modbus IO configuration and overwrites Protocol.RTU with the
        /// five device values. GetChannelGroupList returns this directly when the remote file is
        /// missing or empty. It returns null if any value is empty or the request fails, and
        /// returns the configuration unmodified if Protocol or RTU is missing.
        /// </summary>
        private JToken GetDefaultModBusIOConfig(
            object param
            )
        {
            JToken modbusJToken = null;

            string devicePosition = TTResourceHelper.GetResource<string>(param, "DevicePosition");
            string baudRate = TTResourceHelper.GetResource<string>(param, "BaudRate");
            string dataBit = TTResourceHelper.GetResource<string>(param, "DataBit");
            string checkBit = TTResourceHelper.GetResource<string>(param, "CheckBit");
            string stopBit = TTResourceHelper.GetResource<string>(param, "StopBit");

            // 如果DevicePosition为空，则返回
            if (string.IsNullOrEmpty(devicePosition))
            {
                goto L0;
            }

            // 如果BaudRate为空，则返回
            if (string.IsNullOrEmpty(baudRate))
            {
                goto L0;
            }

            // 如果DataBit为空，则返回
            if (string.IsNullOrEmpty(dataBit))
            {
                goto L0;
            }

            // 如果CheckBit为空，则返回
            if (string.IsNullOrEmpty(checkBit))
            {
                goto L0;
            }

            // 如果StopBit为空，则返回
            if (string.IsNullOrEmpty(stopBit))
            {
                goto L0;
            }

            log.Debug("调用配置模块获取默认的MODBUS组态配置");
            // This route differs from the protocol routes above: it asks for the whole
            // configuration, not one section of it.
            ServerClient.CreateRequest("/Config/GetDefaultModBusIO", null)
                .Success((object protocolObject) => { 
                    log.Debug("配置模块成功获取默认的MODBUS组态配置");
                    modbusJToken = protocolObject as JToken;
                })
                .Error((Exception ex) => {log.Error(ex, "配置模块未能成功获取默认的MODBUS组态配置");})
                .Request();

            // 如果结果JSON对象为空，则报错
            if (modbusJToken == null)
            {
                log.Error("无法获取默认的MODBUS组态配置");
                goto L0;
            }

            // 如果结果JSON对象中没有含有Protocol属性，则返回
            JToken protocolJToken = modbusJToken["Protocol"];
            if (protocolJToken == null)
            {
                goto L0;
            }

            // 如果结果协议JSON对象中没有含有RTU属性，则返回
            JToken rtuJToken = protocolJToken["RTU"];
            if (rtuJToken == null)
            {
                goto L0;
            }

            #region 将资源添加到默认协议中

            // 设置RTU协议的设备位置
            rtuJToken["DevicePosition"] = devicePosition;

            // 设置RTU协议的波特率
            rtuJToken["BaudRate"] = baudRate;

            // 设置RTU协议的数据位
            rtuJToken["DataBit"] = dataBit;

            // 设置RTU协议的校验位
            rtuJToken["CheckBit"] = checkBit;

            // 设置RTU协议的停止位
            rtuJToken["StopBit"] = stopBit;

            #endregion

            L0:
            return modbusJToken;
        }
        /// <summary>
        /// Reads the path of the configuration file on the device with the same SNMP GET pattern.
        /// An OctetString is decoded as UTF-8. A non-empty path is stored as "RemoteFilePath", and
        /// an empty one is reported as no error with a null-or-empty path, which
        /// GetChannelGroupList turns into the warning message.
        /// </summary>
        private JToken GetRemoteFilePath(
            object param
            )
        {
            JToken resultJToken = null;

            string filePath = null;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 一、得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 二、得到资源里的IP地址

            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto L0;
            }

            #endregion

            #region 三、得到远程文件存储路径

            IPAddress iPAddress = null;
            try
            {
                iPAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto L0;
            }

            IList<Variable> rVs = null;
            try
            {
                rVs = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(iPAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.1")) },
                        3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取远程文件存储路径");
                goto L0;
            }
            if (rVs == null) { goto L0; }
            if (rVs.Count != 1) { goto L0; }

            var rV = rVs[0];
            if (rV == null) { goto L0; }
            var rData = rV.Data;
            if (rData == null) { goto L0; }
            if (rData.TypeCode == Lextm.SharpSnmpLib.SnmpType.OctetString)
            {
                OctetString rString = rData as OctetString;
                if (rString == null) { goto L0; }
                filePath = rString.ToString(Encoding.UTF8);
            }
            else
            {
                filePath = rData.ToString();
            }

            error = false;

            // 将RESOURCE加入任务资源工作器中
            if (string.IsNullOrEmpty(filePath))
            {
                goto L0;
            }
            resWorker.AddResource<string>("RemoteFilePath", new TTManagedResourceImpl<string>(filePath));

            #endregion

            L0:
            resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["RemoteFilePath"] = filePath;
            return resultJToken;
        }

        /// <summary>
        /// This is the release callback registered with the "SftpClient" resource. It disconnects
        /// only a connected client and always tries Dispose. Both failures are logged and not
        /// thrown, so releasing the resource never throws from here.
        /// </summary>
        private void DisposeSftpClient(SftpClient param)
        {
            if (param == null)
            {
                goto L0;
            }

            if (param.IsConnected)
            {
                try
                {
                    param.Disconnect();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "SFTP连接关闭失败");
                }
            }

            try
            {
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "SFTP客户端释放失败");
            }

            L0:
            return;
        }

        /// <summary>
        /// Builds an SSH.NET SftpClient for the stored address and connects it. The client is then
        /// registered as an unmanaged resource, with DisposeSftpClient as the callback that closes
        /// it.
        /// </summary>
        private SftpClient OpenSftpClient(
            object param
            )
        {
            SftpClient result = null;

            log.Debug("打开SFTP客户端...");

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto L0;
            }

            // 得到资源任务工作器
            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                log.Error("无法获取资源任务");
                goto L0;
            }

            // 得到资源里的IP地址
            string ipAddress = resWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                log.Error("无法获取远程设备IP地址");
                goto L0;
            }

            try
            {
                // Password login on SSH port 22 with a fixed account. The SftpClient constructor
                // only records the connection details; nothing touches the network until Connect
                // below.
                result = new SftpClient(ipAddress, 22, "<sftp-user>", "<sftp-password>");
            }
            catch (Exception ex)
            {
                // If the constructor threw, result is still null, so DisposeSftpClient returns
                // without doing anything.
                log.Error(ex, "未能成功打开SFTP客户端");

                // 释放SFTP客户端
                DisposeSftpClient(result);

                result = null;
                goto L0;
            }

            // 连接SFTP客户端
            try
            {
                // Connect opens the SSH session and the SFTP subsystem. Network or login failures
                // land in the catch below.
                result.Connect();
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功打开FTP连接");

                // 释放SFTP客户端
                DisposeSftpClient(result);

                result = null;
            }

            // 创建一个SftpClient资源，并使用SftpClient对象初始化
            log.Debug("添加SFTP客户端资源");
            // The resource owns the client from here on. Whoever releases the task's resources
            // closes the connection through DisposeSftpClient, so callers must not dispose the
            // returned client themselves.
            resWorker.AddResource<SftpClient>("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(result, DisposeSftpClient));

            L0:
            log.Debug("完成打开SFTP客户端");
            return result;
        }

        /// <summary>
        /// This is the release callback for the "MemoryStream" resource. The flush is wrapped so
        /// that a failure there cannot stop Dispose from running.
        /// </summary>
        private void DisposeMemoryStream(MemoryStream ms)
        {
            if (ms == null) { goto L0; }

            #region 刷新流的缓冲区

            try
            {
                ms.Flush();
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法刷新内存流的缓冲区");
            }

            #endregion

            #region 释放MemoryStream对象

            ms.Dispose();

            #endregion

            #region 将对象置空
            ms = null;
            #endregion

            L0:
            return;
        }

        /// <summary>
        /// Creates the download buffer with its capacity set from "FileSize", so a 4096-byte file
        /// gets a 4096-byte starting buffer. The stream is registered as the "MemoryStream"
        /// resource with DisposeMemoryStream as its release callback. It returns null when the task
        /// or resource worker is missing or the size does not fit in an Int32.
        /// </summary>
        private MemoryStream GetMemoryStream(
            object param
            )
        {
            MemoryStream ms = null;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            // 得到资源任务工作器
            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            // 得到资源里的文件长度
            long fileSize = resWorker.GetResource<long>("FileSize");
            Int32 capacity = 0;
            try
            {
                // Convert.ToInt32 throws OverflowException above 2147483647. MemoryStream capacity
                // is an Int32, so larger files stop here.
                capacity = Convert.ToInt32(fileSize);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将LONG数字转化为INT数字");
                goto L0;
            }

            try
            {
                ms = new MemoryStream(capacity);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法创建内存流");
            }

            // 创建一个MemoryStream资源，并使用MemoryStream对象初始化
            resWorker.AddResource<MemoryStream>("MemoryStream", new TTUnmanagedResourceImpl<MemoryStream>(ms, DisposeMemoryStream));

            L0:
            return ms;
        }
        /// <summary>
        /// Asks the SFTP server for the attributes of the remote file. It returns {Error,
        /// FileSize}. A path that does not exist counts as no error with size 0, so the caller
        /// falls back to the default configuration. Any other exception is an error. Only a size of
        /// at least 1 is stored as "FileSize".
        /// </summary>
        private JToken GetFileSize(
            object param
            )
        {
            long fileSize = 0;
            bool error = true;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 获取资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 得到资源里的文件路径

            string filePath = resWorker.GetResource<string>("RemoteFilePath");
            if (string.IsNullOrEmpty(filePath))
            {
                goto L0;
            }

            #endregion

            #region 得到资源里的SftpClient对象

            SftpClient sftpClient = resWorker.GetResource<SftpClient>("SftpClient");
            if (sftpClient == null)
            {
                goto L0;
            }

            #endregion

            #region 获取文件长度

            ISftpFile sftpFile = null;
            try
            {
                // SftpClient.Get returns the file's attributes without reading its content, so
                // this call costs one round trip whatever the file's size.
                sftpFile = sftpClient.Get(filePath);
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException ex)
            {
                log.Warn(ex, "远程路径不存在: RemoteFilePath: {0}", filePath);
                // A missing file is expected: it means the device has no saved configuration yet.
                // Clearing error here lets the caller take the default path rather than mark the
                // task as Error.
                error = false;
                goto L0;
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取远程文件: RemoteFilePath: {0}", filePath);
                goto L0;
            }
            // Reaching this line means the server answered. A size of 0 is therefore a valid
            // "empty file" result, not a failure.
            error = false;

            fileSize = sftpFile.Length;
            if (fileSize < 1)
            {
                goto L0;
            }

            // 存储文件大小资源
            resWorker.AddResource<long>("FileSize", new TTManagedResourceImpl<long>(fileSize));

            #endregion

            L0:
            JToken resultJToken = new JObject();
            resultJToken["Error"] = error;
            resultJToken["FileSize"] = fileSize;
            return resultJToken;
        }

        /// <summary>
        /// Starts the asynchronous SSH.NET download of the remote file into the memory stream. The
        /// task is the async state, OnDownloadCompleted is the completion callback and
        /// OnDownloadProgress is the progress callback. The IAsyncResult is stored as
        /// "AsyncResult". Timeout checking and cancel are switched on only after the start
        /// succeeds. It returns null on any missing resource or start failure.
        /// </summary>
        private IAsyncResult BeginDownloadFile(
            object param
            )
        {
            IAsyncResult result = null;

            // 得到当前正在执行的任务对象
            ITTInstance task = param as ITTInstance;
            if (task == null) { goto L0; }

            #region 得到资源任务工作器

            ITTResourceWorker resWorker = null;
            task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);
            if (resWorker == null)
            {
                goto L0;
            }

            #endregion

            #region 得到资源里的文件路径

            string filePath = resWorker.GetResource<string>("RemoteFilePath");
            if (string.IsNullOrEmpty(filePath))
            {
                goto L0;
            }

            #endregion

            #region 得到资源里的MemoryStream对象

            MemoryStream ms = resWorker.GetResource<MemoryStream>("MemoryStream");
            if (ms == null)
            {
                goto L0;
            }

            #endregion

            #region  得到资源里的SftpClient对象

            SftpClient sftpClient = resWorker.GetResource<SftpClient>("SftpClient");
            if (sftpClient == null)
            {
                goto L0;
            }

            #endregion

            #region 启动文件下载

            try
            {
                // SSH.NET writes the file into ms as it arrives and calls OnDownloadProgress with
                // the number of bytes received so far. The task passed here comes back as
                // AsyncState in OnDownloadCompleted.
                result = sftpClient.BeginDownloadFile(filePath, ms, OnDownloadCompleted, task, OnDownloadProgress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功开始文件下载任务");
                goto L0;
            }

            // 存储异步调用结果资源
            resWorker.AddResource<IAsyncResult>("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(result));

            #endregion

            #region 允许任务取消
            // These come on only now, so the timeout set in GetChannelGroupList and the user's
            // cancel apply to the running download, not to the SNMP and SFTP setup.
            TTCheckHelper.UpdateEnable(task, true);
            TTUIHelper.UpdateCanCancel(task, true);
            #endregion
            L0:

            return result;
        }


        /// <summary>
        /// Runs when the download ends. It reads the buffer from the task's resources, decodes it
        /// as UTF-8 XML, and converts it to JSON with ModBusIOXmlReader. It fills in missing
        /// Protocol, RTU and TCP sections, stores the JSON as mainWorker.TaskResult, and finally
        /// stops the task under the task lock. Every failure after the task is known skips to that
        /// final stop and leaves no result.
        /// </summary>
        private void OnDownloadCompleted(
            IAsyncResult param
            )
        {
            // SSH.NET can end a short download on the thread that began it, before BeginDownloadFile
            // returns: that thread holds the task's lock, which lets it in again, so the task would
            // stop (and its resources go) under the running start. The end is then handled on a
            // thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnDownloadCompleted))
            {
                return;
            }

            if (param == null) {
                return;
            }

            // AsyncState is the task that BeginDownloadFile passed in. Without it the handler has
            // neither resources nor a task to stop, so it returns at once.
            ITTInstance task = param.AsyncState as ITTInstance;
            if (task == null) {
                return;
            }

            // 得到MemoryStream对象
            MemoryStream ms = TTResourceHelper.GetResource<MemoryStream>(task, "MemoryStream");                        
            if (ms == null) { goto L0; }

            #region 刷新流的缓冲区
            try
            {
                ms.Flush();
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法刷新内存流");
                goto L0;
            }

            #endregion

            #region 读取内存流

            // MemoryStream.ToArray copies the whole content whatever the stream's Position, so the
            // position SSH.NET left after writing does not matter.
            byte[] bytes = ms.ToArray();
            if (bytes == null)
            {
                goto L0;
            }
            // An empty download gives no XML to parse. The task is stopped without a result.
            if (bytes.Length < 1)
            {
                goto L0;
            }

            #endregion

            #region 将字节数组转化为字符串，如果为空，则停止

            string xmlString = null;

            try
            {
                // The file is decoded as UTF-8, without the byte order mark that the save's
                // XmlDocument.Save writes first (LoadXml refuses it).
                xmlString = Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法将字节数组转化为字符串");
            }

            if (string.IsNullOrEmpty(xmlString))
            {
                goto L0;
            }

            #endregion

            #region 加载MODBUS配置文件

            // With XmlResolver set to null, LoadXml does not fetch DTDs or external entities that
            // the downloaded file refers to.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(xmlString);
            }
            catch (Exception ex)
            {
                log.Error(ex, "XML文档加载失败: XMLString: {0}", xmlString);
                goto L0;
            }

            // DocumentElement is null only for a document without a root element. ToView is always
            // handed the root element.
            XmlNode root = xmlDoc.DocumentElement;
            if (root == null)
            {
                goto L0;
            }

            #endregion

            #region 读取MODBUS配置节点
            
            // 得到MODBUS组态配置的JSON对象
            JToken modbusJToken = ModBusIOXmlReader.ToView(root);
            // ModBusIOXmlReader turns the XML tree into the JSON view. A null return ends the
            // handler without a result.
            if (modbusJToken == null)
            {
                goto L0;
            }

            #endregion

            #region 如果协议属性为空，则创建
            // Protocol is created when absent so that the RTU and TCP sections below always have a
            // parent to hang from.
            JToken protocolJToken = modbusJToken["Protocol"];
            if (protocolJToken == null)
            {
                protocolJToken = new JObject();
                modbusJToken["Protocol"] = protocolJToken;
            }
            #endregion

            #region 如果RTU协议属性为空，则取得默认值
            JToken rtuJToken = protocolJToken["RTU"];
            if (rtuJToken == null)
            {
                // When the file has no RTU section, the server default is used with the device
                // values already written in. It can be null if a device value is empty or the
                // request fails.
                rtuJToken = GetDefaultRTUProtocol(task);
                protocolJToken["RTU"] = rtuJToken;
            }
            else
            {
                // When the file has its own RTU section, the values read from the device over SNMP
                // replace the file's values. For example, a file with BaudRate "9600" on a device
                // reporting "19200" comes back as "19200". This happens only when all five values
                // are present; otherwise the file's section is kept as it is.
                string devicePosition = TTResourceHelper.GetResource<string>(task, "DevicePosition");
                string baudRate = TTResourceHelper.GetResource<string>(task, "BaudRate");
                string dataBit = TTResourceHelper.GetResource<string>(task, "DataBit");
                string checkBit = TTResourceHelper.GetResource<string>(task, "CheckBit");
                string stopBit = TTResourceHelper.GetResource<string>(task, "StopBit");

                // 如果DevicePosition为空，则不设置协议属性
                if (string.IsNullOrEmpty(devicePosition))
                {
                    goto K0;
                }

                // 如果BaudRate为空，则不设置协议属性
                if (string.IsNullOrEmpty(baudRate))
                {
                    goto K0;
                }

                // 如果DataBit为空，则不设置协议属性
                if (string.IsNullOrEmpty(dataBit))
                {
                    goto K0;
                }

                // 如果CheckBit为空，则不设置协议属性
                if (string.IsNullOrEmpty(checkBit))
                {
                    goto K0;
                }

                // 如果StopBit为空，则不设置协议属性
                if (string.IsNullOrEmpty(stopBit))
                {
                    goto K0;
                }

                // 设置协议属性
                rtuJToken["DevicePosition"] = devicePosition;
                rtuJToken["BaudRate"] = baudRate;
                rtuJToken["DataBit"] = dataBit;
                rtuJToken["CheckBit"] = checkBit;
                rtuJToken["StopBit"] = stopBit;

                // The labelled empty statement gives the jumps above a target inside the else
                // block. The TCP step below runs either way.
                K0: ;
            }
            #endregion

            #region 如果TCP协议为空，则取得默认的TCP协议
            // Unlike RTU, an existing TCP section is left untouched. Only a missing one is filled
            // from the server default.
            JToken tcpJToken = protocolJToken["TCP"];
            if (tcpJToken == null)
            {
                tcpJToken = GetDefaultTCPProtocol();
                protocolJToken["TCP"] = tcpJToken;
            }
            #endregion

            #region 将结果值存储到MainWorker中
            ITTMainWorker mainWorker = null;
            // The main worker is the one GetChannelGroupList added to the task. Its TaskResult is
            // what that method reads after its wait ends.
            task.TryGetObject<ITTMainWorker>("MainWorker", out mainWorker);
            if (mainWorker == null)
            {
                goto L0;
            }
            mainWorker.TaskResult = modbusJToken;
            #endregion
            L0:
            // The download began under the task's lock: a small file can end on another thread
            // before the task's resources are stored, so the task stops once that lock is free.
            lock (TTLockHelper.GetTaskLock(task) ?? new object())
            {
                // If the task has no lock, locking a new object makes nothing wait, and Stop is
                // set at once.
                task.UpdateStatus("Stop");
            }
            return;
        }

        /// <summary>
        /// Turns the byte count from SSH.NET into a fraction of the file size and passes it to the
        /// task's UI. For example, 512 bytes of a 2048-byte file gives 0.25f, a value from 0 to 1,
        /// not a percentage.
        /// </summary>
        private void OnDownloadProgress(
            ulong param
            )
        {
            // The callback carries only a byte count, so the task comes from the __Task field
            // instead of from the async state.
            ITTInstance task = __Task as ITTInstance;
            if (task == null) { return; }

            // 获取文件总长度
            long fileSize = TTResourceHelper.GetResource<long>(__Task, "FileSize");
            ulong total = 0;
            try
            {
                // Convert.ToUInt64 throws on a negative value. That is logged, and total stays 0.
                total = Convert.ToUInt64(fileSize);
            }
            catch (Exception ex)
            {
                log.Error (ex, "无法将LONG数字转化为ULONG数字");
            }
            double totalDouble = total * 1.0;

            // 获取当前下载的总长度
            double currentDouble = param * 1.0;

            // 计算当前下载的进度
            double progressDouble = currentDouble / totalDouble;
            // The double quotient is cast down to the float that TTUIHelper.UpdateProgress takes.
            float progress = (float)progressDouble;

            // 更新任务的进度
            TTUIHelper.UpdateProgress(__Task, progress);
        }

        #endregion
    }
}
