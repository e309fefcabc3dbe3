/*
 * Adds a controller by fetching its configuration from a remote device over the network and saving
 * it to the database. AddCPU builds a task from UI, check, cancel, main, singleton and resource
 * workers, stores the request parameters as named resources, and sends a begin request through
 * Restart. It then blocks until the task's wait event is set. Replies arrive in OnDataReceived,
 * which appends each accepted frame to the shared receive buffer and asks for more through Next
 * until a frame with cmd end arrives; the collected string is then parsed as XML, turned into a
 * controller object and saved in a transaction. OnCheckTask resends when a reply is late, OnCancel
 * sends a cancel message, and every callback finds its per-task state through the task's resource
 * worker rather than through fields.
 */
namespace PelmeDor.P700.Remoter.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.DataBase;
    using Newtonsoft.Json.Linq;
    using NLog;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using PelmeDor.P700.Remoter.CPU;
    using PelmeDor.P700.Remoter.Impl;
    using PelmeDor.P700.Service;
    using TorvoLin.Common.TATK;

    /// <summary>
    /// Registered as the CPURemoter service for ICPURemoter. The injected members below are shared
    /// by every task, while each transfer's state lives in its own task resources.
    /// </summary>
    [AppService(Names = new[] { "CPURemoter" }, Types = new[] { typeof(ICPURemoter) })]
    public class CPURemoterImpl : ICPURemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        // AddCPU points this proxy at the current task's UI, so ShowMessage in OnDataReceived
        // writes to that task's page.
        [AppResource("LoggerGUI")]
        public TorvoLin.ILoggerGUIProxy LoggerGUI;

        // Used only when the end frame has arrived, to bracket the single CPUService.AddCPU call
        // with BeginTransaction, Commit or Rollback.
        [AppResource("TransactionSqlSession")]
        public Mimevan.Tools.DataBase.ITransactionSqlSession SqlSession;
        
        // Converts the root element of the received XML into a JSON view; CPUAdapter then extracts
        // the controller from that view, and CPUService stores it.
        [AppResource("RemoteCPUXmlReader")]
        public ICPUXmlReader CPUXmlReader;

        [AppResource("RemoteCPUAdapter")]
        public ICPUAdapter CPUAdapter;

        [AppResource("DataLinkCPUAService")]
        public PelmeDor.P700.Service.IDataLinkCPUAService CPUService;

        /// <summary>
        /// 添加控制器
        /// </summary>
        /// <param name="param"></param>
        public void AddCPU(JToken param)
        {
            // Value<string> yields null for a missing key, and that null is stored unchanged.
            // ipAddress becomes the connector's remote address, while the mask, gateway and names
            // are only carried in resources until the controller is saved.
            var networkCardId = param.Value<string>("NetworkCardId");
            var ipAddress = param.Value<string>("IPAddress");
            var subNetMask = param.Value<string>("SubNetMask");
            var gateway = param.Value<string>("Gateway");
            var cpuName = param.Value<string>("CPUName");
            var pnName = param.Value<string>("PNName");
            // The workers are added before Run. Each callback below receives this task object and
            // looks up the other workers and resources by name.
            TorvoLin.Common.TATK.ITTInstance task = new TorvoLin.Common.TATK.TTInstanceImpl();
            TorvoLin.Common.TATK.ITTUIWorker uiw = new TorvoLin.Common.TATK.TTUIWorkerImpl();
            uiw.OnCreateUI = () =>
            {
                return new CPURemoteTaskPage();
            };
            task.AddObject(uiw);
            TorvoLin.Common.TATK.ITTCheckWorker cteck = new TorvoLin.Common.TATK.TTCheckWorkerImpl();
            // Kept disabled until the buffer and connector that OnCheckTask reads have been added;
            // it is enabled just before the first request.
            cteck.Enable = false;
            cteck.OnCheck = OnCheckTask;
            // Same count as the ErrorCount < 6 limit that OnCheckTask applies before it stops
            // resending.
            cteck.ErrorMax = 6;
            task.AddObject(cteck);
            TorvoLin.Common.TATK.ITTCancelWorker cw = new TorvoLin.Common.TATK.TTCancelWorkerImpl();
            cw.OnCancel = OnCancel;
            task.AddObject(cw);
            TorvoLin.Common.TATK.ITTMainWorker mw = new TorvoLin.Common.TATK.TTMainWorkerImpl();
            task.AddObject(mw);
            TorvoLin.Common.TATK.ITTSingletonWorker sw = new TorvoLin.Common.TATK.TTSingletonWorkerImpl();
            sw.Singleton = this;
            task.AddObject(sw);
            // ----------------
            task.Run();

            // Get Object Lock
            var lockObj = TorvoLin.Common.TATK.TTLockHelper.GetTaskLock(task);
            // Without a task lock the task is shut down at once, no request is sent, and the
            // method returns without waiting.
            if (lockObj == null)
            {
                task.Shutdown();
                return;
            }
            // Set Logger GUI
            LoggerGUI.LoggerGUI = uiw.TaskUI as TorvoLin.ILoggerGUI;
            // Stays null unless the resource worker is found, and that decides below whether the
            // method blocks.
            AutoResetEvent are = null;
            // 开始执行任务
            bool error = true;
            // OnDataReceived also takes the lock that TTLockHelper returns for the task; all
            // resources and the first request are set up while it is held here.
            lock (lockObj)
            {
                TorvoLin.Common.TATK.ITTResourceWorker rw = null;
                task.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
                if (rw != null)
                {
                    TorvoLin.Common.TATK.INetworkConnector nc = new TorvoLin.Common.TATK.NetworkConnectorImpl();
                    nc.NetworkCardId = networkCardId;
                    nc.RemoteIPAddressString = ipAddress;
                    nc.OnDataReceived = OnDataReceived;
                    nc.Task = task;
                    rw.AddResource<TorvoLin.Common.TATK.INetworkConnector>("NetworkConnector", nc);
                    // 添加资源
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("NetworkCardId",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(networkCardId));
                    // 添加请求方法
                    var requestMethod = "sytavik.event.get.config";
                    // 添加请求Id
                    var requestId = TorvoLin.Common.TATK.RemoteTaskConstClass.GenerateRequestId();
                    // Every outgoing message carries RequestMethod and RequestId, and
                    // OnDataReceived drops replies whose id or method differ from these stored
                    // values.
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("RequestMethod",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(requestMethod));
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("RequestId",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(requestId));
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("SubNetMask",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(subNetMask));
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("Gateway",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(gateway));
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("CPUName",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(cpuName));
                    rw.AddResource<TorvoLin.Common.TATK.TTManagedResourceImpl<string>>("PNName",
                        new TorvoLin.Common.TATK.TTManagedResourceImpl<string>(pnName));
                    // 添加数据接收Buffer
                    var fb = new TorvoLin.Common.TATK.FileReceiveBufferImpl();
                    // The buffer collects frames by seek position and holds SendTime, FileSeek and
                    // ErrorCount, which OnCheckTask, Restart, Next and OnDataReceived all read or
                    // update.
                    rw.AddResource<TorvoLin.Common.TATK.IFileReceiveBuffer>("DataBuffer", fb);
                    // 启动检查
                    cteck.Enable = true;
                    // 启动LifeController
                    nc.Startup();
                    // The event is handed to the main worker before the first request is sent;
                    // AddCPU waits on it only after leaving the lock.
                    are = new AutoResetEvent(false);
                    mw.ARE = are;
                    // 发送消息到远端
                    Restart(task);
                    error = false;
                }
                // Reached with error still true only when the task had no resource worker. Nothing
                // was sent and are is still null, so the method returns without blocking.
                if (error)
                {
                    task.UpdateStatus("Error");
                }
            }
            // Task 工作Task
            // 确认是否在运行中
            if (are != null)
            {
                // Waiting after the lock is released keeps it free for the callbacks that also
                // take it while frames arrive.
                are.WaitOne();
                are.Dispose();
            }
        }

        /// <summary>
        /// 执行检查任务
        /// </summary>
        /// <param name="task"></param>
        private bool OnCheckTask(object task)
        {
            // Returns true when any lookup fails or the last request is under 12 seconds old.
            // Returns false when no send time is recorded or it is at least 12 seconds old.
            bool flag = true;
            if (task == null) return flag;
            var t = task as TorvoLin.Common.TATK.ITTInstance;
            if (t == null) return flag;
            TorvoLin.Common.TATK.ITTResourceWorker rw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
            if (rw == null) return flag;
            var fb = rw.GetResource<TorvoLin.Common.TATK.IFileReceiveBuffer>("DataBuffer");
            if (fb == null) return flag;
            if (fb.SendTime != null)
            {
                var now = DateTime.Now;
                var s = now - fb.SendTime.Value;
                // Example: a request sent 11 s ago passes. At 12 s the check fails, ErrorCount
                // goes from 0 to 1, and the request is sent again.
                var ms = new TimeSpan(0, 0, 12);
                if (s >= ms)
                {
                    // Timeout
                    // 检查出错误， 或者收到的是错误的回复
                    flag = false;
                    // Resends happen only while ErrorCount is below 6, so a task gets at most six
                    // of them; later timeouts still return false but send nothing.
                    if (fb.ErrorCount < 6)
                    {
                        fb.ErrorCount += 1;
                        try
                        {
                            // With no FileSeek yet, nothing has been stored, so the begin request
                            // is repeated; otherwise a continue request with the current FileSeek
                            // is sent.
                            if (fb.FileSeek == null)
                            {
                                Restart(task);
                            }
                            else
                            {
                                Next(task);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Send failures are logged and swallowed, so the check still returns
                            // false.
                            log.Error(ex, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // With no SendTime recorded the check fails immediately, and the same bounded
                // resend applies.
                flag = false;
                if (fb.ErrorCount < 6)
                {
                    fb.ErrorCount += 1;
                    try
                    {
                        if (fb.FileSeek == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Next(task);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务检查时发生错误");
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// 取消操作
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool OnCancel(object task)
        {
            // Always returns true, including when a lookup fails and no message is sent.
            if (task == null) return true;
            var t = task as TorvoLin.Common.TATK.ITTInstance;
            if (t == null) return true;
            TorvoLin.Common.TATK.ITTResourceWorker rw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
            if (rw == null) return true;
            var nc = rw.GetResource<TorvoLin.Common.TATK.INetworkConnector>("NetworkConnector");
            if (nc == null) return true;
            var requestId = rw.GetResource<string>("RequestId");
            var requestMethod = rw.GetResource<string>("RequestMethod");
            var ts = TorvoLin.Common.TATK.RemoteTaskConstClass.GenerateTimestamp();
            // The cancel message carries the same id and method as the begin and continue
            // requests, with cmd set to cancel and a fresh timestamp.
            JToken obj = new JObject();
            obj["id"] = requestId;
            obj["method"] = requestMethod;
            obj["cmd"] = "cancel";
            obj["time"] = ts;
            byte[] bytes = TorvoLin.Common.TATK.RemoteTaskConstClass.ToByteArray(obj);
            nc.Send(bytes);
            return true;
        }

        /// <summary>
        /// 接收远端返回的消息
        /// </summary>
        /// <param name="task"></param>
        /// <param name="source"></param>
        /// <param name="dataBytes"></param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            // A missing task part, lock, UI form or buffer makes the reply be ignored silently:
            // nothing is logged and the status is unchanged.
            if (task == null) return;
            var t = task as TorvoLin.Common.TATK.ITTInstance;
            if (t == null) return;
            // Get Object Lock
            var lockObj = TorvoLin.Common.TATK.TTLockHelper.GetTaskLock(t);
            if (lockObj == null) return;
            TorvoLin.Common.TATK.ITTMainWorker mw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTMainWorker>("MainWorker", out mw);
            if (mw == null) return;
            TorvoLin.Common.TATK.ITTResourceWorker rw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
            if (rw == null) return;
            TorvoLin.Common.TATK.ITTCheckWorker cw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTCheckWorker>("CheckWorker", out cw);
            if (cw == null) return;
            TorvoLin.Common.TATK.ITTUIWorker uw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTUIWorker>("UIWorker", out uw);
            if (uw == null) return;
            var form = uw.TaskUI as System.Windows.Forms.Form;
            if (form == null) return;
            var fb = rw.GetResource<TorvoLin.Common.TATK.IFileReceiveBuffer>("DataBuffer");
            if (fb == null) return;
            // 分析接收到的Data Bytes
            // ----- 检查
            JToken ipj = source as JToken;
            // source must be a JToken describing the sender; its NetworkCardId and IPAddress are
            // read below.
            if (ipj == null) return;
            lock (lockObj)
            {
                object dataObj = null;
                // Bytes that do not deserialize into FileDataStruct are dropped.
                if (!TorvoLin.Common.TATK.RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out dataObj))
                {
                    return;
                }
                if (dataObj == null) return;
                var fds = (FileDataStruct)dataObj;
                if (fds == null) return;
                var networkCardId = rw.GetResource<string>("NetworkCardId");
                var rcv_requestId = rw.GetResource<string>("RequestId");
                var rcv_requestMethod = rw.GetResource<string>("RequestMethod");
                // ----- 检查网卡Id, 要请求的方法， 请求的Id
                var rcv_networkCardId = ipj.Value<string>("NetworkCardId");
                // The IP address saved with the controller comes from the sender of this reply,
                // not from the AddCPU parameters. The mask, gateway and names come from the stored
                // resources and overwrite the values read from the device.
                var rcv_ipAddress = ipj.Value<string>("IPAddress");
                var rcv_subNetMask = rw.GetResource<string>("SubNetMask");
                var rcv_gateway = rw.GetResource<string>("Gateway");
                var rcv_cpuName = rw.GetResource<string>("CPUName");
                var rcv_pnName = rw.GetResource<string>("PNName");
                var id = fds.RequestId;
                var rcv_method = fds.MethodName;
                // Replies from another network card, for another method or with another request id
                // are ignored, so they never enter this task's buffer.
                if (rcv_networkCardId != networkCardId) return;
                if (rcv_method != rcv_requestMethod) return;
                // A frame that passes with Code 0 is stored at its FileSeek, cut to the first
                // BufSize bytes of Buffer (fewer if Buffer is shorter). Any Cmd other than end
                // triggers Next, while end starts the save below.
                if (id != rcv_requestId) return;
                // 检查返回的消息！
                if (fds.Code == 0)
                {
                    // 追加Buffer
                    fb.AddFrame(fds.FileSeek, fds.Buffer.Skip(0).Take(fds.BufSize).ToArray());
                    // 检查是否结束， 判断返回数据的Cmd
                    if (fds.Cmd == "end")
                    {
                        // 是最后一个数据包
                        // 停止任务检查
                        cw.Enable = false;
                        // 取消任务已经不能接受
                        TorvoLin.Common.TATK.TTUIHelper.UpdateCanCancel(t, false);
                        // 添加中
                        var AddingCPUMessage = LanguageHelper.Translate("${P700.Remote.CPU.AddingCPU}");
                        // From here on the check worker is off and cancelling is no longer
                        // offered, so no resend or cancel message can interleave with the save.
                        LoggerGUI.ShowMessage(AddingCPUMessage);
                        // 从缓冲获取设备的配置信息
                        var cfg = fb.GetDataString();
                        log.Debug($"获取到的设备配置数据: {cfg}\r\n");
                        // An empty or null configuration is only logged; the method then falls
                        // through and still sets the status to Stop.
                        if (String.IsNullOrEmpty(cfg))
                        {
                            log.Error($"无法获取设备配置的字符串");
                        }
                        else
                        {
                            // 转成XML
                            XmlDocument doc = new XmlDocument();
                            // For invalid XML, the parser message goes into a dialog queued on the
                            // UI thread with BeginInvoke, which does not wait. The status is set
                            // to Error at once.
                            try
                            {
                                doc.LoadXml(cfg);
                            }
                            catch(Exception ex)
                            {
                                var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                                t.UpdateStatus("Error");
                                return;
                            }
                            var docNode = doc.DocumentElement;
                            // Reader 读取 Json 
                            JToken docJson = null;
                            JToken cpu = null;
                            // Reader or adapter exceptions are only logged, with no dialog, and
                            // the task ends with Error.
                            try
                            {
                                docJson = CPUXmlReader.ToView(docNode);
                                if (docJson != null)
                                {
                                    cpu = CPUAdapter.GetCPU(docJson);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "错误：无法解析控制器设备配置");
                                t.UpdateStatus("Error");
                                return;
                            }
                            // If the reader returns null or the adapter finds no controller,
                            // nothing is saved and the task still ends with Stop.
                            if (docJson != null)
                            {
                                if (cpu != null)
                                {
                                    cpu["IPAddress"] = rcv_ipAddress;
                                    cpu["SubNetMask"] = rcv_subNetMask;
                                    cpu["Gateway"] = rcv_gateway;
                                    cpu["Name"] = rcv_cpuName;
                                    cpu["PNName"] = rcv_pnName;
                                    // Adding the controller runs inside one transaction. On
                                    // failure it is rolled back, reported, and the task ends in
                                    // the Error state.
                                    SqlSession.BeginTransaction();
                                    try
                                    {
                                        CPUService.AddCPU(cpu);
                                        SqlSession.Commit();
                                    }
                                    catch(Exception ex)
                                    {
                                        SqlSession.Rollback();
                                        log.Error(ex, $"错误：无法添加控制器设备");
                                        var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                        {
                                            MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        }));
                                        t.UpdateStatus("Error");
                                        return;
                                    }
                                }
                            }
                        }
                        // 更改UI状态为Done
                        t.UpdateStatus("Stop");
                    }
                    else
                    {
                        Next(task);
                    }
                }
                else
                {
                    // A non-zero Code ends the transfer: it is logged, an error dialog is queued
                    // on the root GUI, and the status becomes Error. The check worker is left
                    // enabled.
                    log.Error($"控制器设备获取失败: 错误码: Code: {fds.Code}");
                    // 弹出结果异常
                    var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                    var GetCPUErrorText = LanguageHelper.Translate("${P700.Remote.CPU.GetCPUError}");
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(form, GetCPUErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    // 更改UI状态为Error
                    t.UpdateStatus("Error");
                }
            }
        }

        // Sends the begin request with file_seek 0 for the stored request id and method. SendTime
        // is stamped first, so OnCheckTask measures the reply time from this moment. Returns
        // silently if any task part is missing, and leaves FileSeek in the buffer as it is.
        private void Restart(object task)
        {
            if (task == null) return;
            // Interface Task
            var t = task as TorvoLin.Common.TATK.ITTInstance;
            if (t == null) return;
            TorvoLin.Common.TATK.ITTResourceWorker rw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
            if (rw == null) return;
            TorvoLin.Common.TATK.IFileReceiveBuffer fb = rw.GetResource<TorvoLin.Common.TATK.IFileReceiveBuffer>("DataBuffer");
            if (fb == null) return;
            TorvoLin.Common.TATK.INetworkConnector nc = rw.GetResource<TorvoLin.Common.TATK.INetworkConnector>("NetworkConnector");
            if (nc == null) return;
            var requestId = rw.GetResource<string>("RequestId");
            var requestMethod = rw.GetResource<string>("RequestMethod");
            var ts = TorvoLin.Common.TATK.RemoteTaskConstClass.GenerateTimestamp();
            // 设置发放时间
            fb.SendTime = DateTime.Now;
            // 发送数据
            JToken obj = new JObject();
            obj["id"] = requestId;
            obj["method"] = requestMethod;
            obj["cmd"] = "begin";
            obj["file_seek"] = 0;
            obj["time"] = ts;
            byte[] bytes = TorvoLin.Common.TATK.RemoteTaskConstClass.ToByteArray(obj);
            nc.Send(bytes);
        }

        // Sends a continue request carrying the buffer's current FileSeek, stamping SendTime first
        // as Restart does. OnCheckTask calls it only when FileSeek is set, and OnDataReceived
        // calls it right after storing a frame.
        private void Next(object task)
        {
            if (task == null) return;
            // Interface Task
            var t = task as TorvoLin.Common.TATK.ITTInstance;
            if (t == null) return;
            TorvoLin.Common.TATK.ITTResourceWorker rw = null;
            t.TryGetObject<TorvoLin.Common.TATK.ITTResourceWorker>("ResourceWorker", out rw);
            if (rw == null) return;
            TorvoLin.Common.TATK.IFileReceiveBuffer fb = rw.GetResource<TorvoLin.Common.TATK.IFileReceiveBuffer>("DataBuffer");
            if (fb == null) return;
            TorvoLin.Common.TATK.INetworkConnector nc = rw.GetResource<TorvoLin.Common.TATK.INetworkConnector>("NetworkConnector");
            if (nc == null) return;
            var requestId = rw.GetResource<string>("RequestId");
            var requestMethod = rw.GetResource<string>("RequestMethod");
            var ts = TorvoLin.Common.TATK.RemoteTaskConstClass.GenerateTimestamp();
            // 设置发放时间
            fb.SendTime = DateTime.Now;
            // 发送数据
            JToken obj = new JObject();
            obj["id"] = requestId;
            obj["method"] = requestMethod;
            obj["cmd"] = "continue";
            obj["file_seek"] = fb.FileSeek.Value;
            obj["time"] = ts;
            byte[] bytes = TorvoLin.Common.TATK.RemoteTaskConstClass.ToByteArray(obj);
            nc.Send(bytes);
        }
    }
}
