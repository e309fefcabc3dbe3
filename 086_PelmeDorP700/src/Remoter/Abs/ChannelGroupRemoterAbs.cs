/*
 * Runs a remote task that fetches a module list from a remote address in chunks, parses the joined
 * result as XML and replaces the stored list for one parent record. AddModuleList builds the task
 * from worker objects and registers the connector, request identifiers and a receive buffer as
 * named resources. It then sends the first request and blocks the caller on an event.
 * OnDataReceived handles each reply: it either asks for the next chunk through Next, or on the
 * final chunk converts the XML through the reader and adapter and saves it in one database
 * transaction. OnCheckTask resends a request when a reply is overdue, and OnCancel sends a cancel
 * command. These callbacks share state only through the task's named resources and its lock, and
 * subclasses supply GetIPAddress and UpdateIPAddress.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Abs
{
    /// <summary>
    /// 扩展模块远程信息远程任务
    /// </summary>
    public abstract class ChannelGroupRemoterAbs : IChannelGroupRemoter
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 注册服务

        /// <summary>
        /// 语言翻译辅助类
        /// </summary>
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")] public IGUIStack GUIStack;

        /// <summary>
        /// LoggerGUI
        /// </summary>
        [AppResource("LoggerGUI")] public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// 事务型数据库会话
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 扩展模块XML读取
        /// </summary>
        [AppResource("RemoteChannelGroupXmlReader")]
        public IChannelGroupXmlReader GroupXmlReader;

        /// <summary>
        /// 扩展模块适配器
        /// </summary>
        [AppResource("RemoteChannelGroupAdapter")]
        public IChannelGroupAdapter GroupAdapter;

        /// <summary>
        /// 数据链接扩展模块服务
        /// </summary>
        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService GroupService;

        #endregion

        #region IChannelGroupRemoter

        /// <summary>
        /// 获取IP地址
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public abstract JToken GetIPAddress(JToken param);

        /// <summary>
        /// 更新IP地址
        /// </summary>
        /// <param name="param"></param>
        public abstract void UpdateIPAddress(JToken param);

        /// <summary>
        /// 任务
        /// </summary>
        private object __Task;

        /// <summary>
        /// 任务
        /// </summary>
        public object Task
        {
            get => __Task;
            set => __Task = value;
        }

        /// <summary>
        /// 添加扩展模块列表
        /// </summary>
        /// <param name="param"></param>
        public virtual void AddModuleList(JToken param)
        {
            #region 实例化

            log.Debug("添加扩展模块列表");

            // ParentId identifies the record whose module list is replaced; it is kept as a task
            // resource so that the receive callback can still reach it after this method has gone
            // on to wait.
            var parentId = param.Value<string>("ParentId");

            // The callbacks below find workers by name with TryGetObject, including a
            // ResourceWorker that this method does not add itself; when any lookup fails, the
            // callback quietly does nothing.
            ITTInstance task = new TTInstanceImpl();

            ITTUIWorker ui_worker = new TTUIWorkerImpl();
            ui_worker.OnCreateUI = () => new ChannelGroupRemoteTaskPage();
            task.AddObject(ui_worker);

            var timeout_checker = new TTTimeoutCheckerImpl();
            timeout_checker.Enable = false;
            timeout_checker.IsError = false;
            timeout_checker.BackWait = false;
            timeout_checker.Total = 15;

            // The check worker starts disabled and is switched on only after the connector and all
            // resources are registered. Its ErrorMax of 6 matches the six-resend limit that
            // OnCheckTask keeps through the buffer's ErrorCount.
            ITTCheckWorker check_worker = new TTCheckWorkerImpl();
            check_worker.Enable = false;
            check_worker.OnCheck = OnCheckTask;
            check_worker.ErrorMax = 6;
            task.AddObject(check_worker);

            // Cancelling the task goes through OnCancel, which tells the remote side to stop
            // sending the current request.
            ITTCancelWorker cancel_worker = new TTCancelWorkerImpl();
            cancel_worker.OnCancel = OnCancel;
            task.AddObject(cancel_worker);

            // The main worker receives the completion event further down, once the setup under the
            // lock has succeeded.
            ITTMainWorker main_worker = new TTMainWorkerImpl();
            task.AddObject(main_worker);

            ITTSingletonWorker singleton_worker = new TTSingletonWorkerImpl();
            singleton_worker.Singleton = this;
            task.AddObject(singleton_worker);
            task.Run();

            // Without a lock object for the task, nothing can be guarded, so the task is shut down
            // and no request is ever sent.
            var lockObj = TTLockHelper.GetTaskLock(task);
            if (lockObj == null)
                task.Shutdown();
            else
            {
                #region 任务资源
                // Points the GUI logger at the task page if that page implements ILoggerGUI;
                // otherwise the logger target becomes null.
                LoggerGUI.LoggerGUI = ui_worker.TaskUI as ILoggerGUI;

                // are stays null and isContinue stays true unless every setup step inside the lock
                // succeeds. This pair then decides between waiting for completion and marking the
                // task as Error.
                AutoResetEvent are = null;
                var isContinue = true;
                // Setup runs under the same task lock that OnDataReceived takes, so a reply cannot
                // be processed before every resource below is registered.
                lock (lockObj)
                {
                    ITTResourceWorker resource_worker = null;
                    task.TryGetObject("ResourceWorker", out resource_worker);

                    if (resource_worker != null)
                    {
                        // GetIPAddress is supplied by the subclass; a null result means no address
                        // is known, and the task ends with status Error.
                        var jIPAdressObj = GetIPAddress(param);
                        if (jIPAdressObj != null)
                        {
                            var networkCardId = jIPAdressObj.Value<String>("NetworkCardId");
                            var ipaddress = jIPAdressObj.Value<String>("IPAddress");

                            INetworkConnector connector = new NetworkConnectorImpl
                            {
                                NetworkCardId = networkCardId,
                                RemoteIPAddressString = ipaddress
                            };
                            // The connector hands each incoming frame to OnDataReceived together
                            // with this task, which is how that callback finds the task's
                            // resources.
                            connector.OnDataReceived = OnDataReceived;
                            connector.Task = task;

                            // Resources are keyed by string, and OnDataReceived, OnCheckTask,
                            // OnCancel, Restart and Next all read them back with these exact
                            // names; renaming a key here breaks those lookups.
                            resource_worker.AddResource("ParentId", new TTManagedResourceImpl<String>(parentId));

                            resource_worker.AddResource("NetworkConnector", connector);

                            // One request id and method name are reused for every begin, continue
                            // and cancel message of this task. Replies that carry any other id or
                            // method are ignored by OnDataReceived.
                            var requestId = RemoteTaskConstClass.GenerateRequestId();
                            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
                            var method = "sytavik.event.get.io";

                            resource_worker.AddResource<String>("NetworkCardId", new TTManagedResourceImpl<String>(networkCardId));
                            resource_worker.AddResource<String>("RequestId", new TTManagedResourceImpl<String>(requestId));
                            resource_worker.AddResource<String>("RequestMethod", new TTManagedResourceImpl<String>(method));
                            // The buffer collects chunks by file offset and also holds the last
                            // send time and the retry count that OnCheckTask reads.
                            IFileReceiveBuffer file_receive_buffer = new FileReceiveBufferImpl();
                            resource_worker.AddResource("DataBuffer", file_receive_buffer);

                            //开启超时检查
                            check_worker.Enable = true;
                            //开启文件传输

                            connector.Startup();

                            // The event is given to the main worker before the first request goes
                            // out. Restart then sends the begin command at offset 0.
                            are = new AutoResetEvent(false);
                            main_worker.ARE = are;
                            Restart(task);

                            isContinue = false;
                        }
                    }

                    // Reached when the resource worker or the IP address is missing, so no request
                    // was sent.
                    if (isContinue)
                    {
                        task.UpdateStatus("Error");
                    }
                }
                #endregion

                #region 等待任务完成

                // An AutoResetEvent releases WaitOne only after Set is called, so the calling
                // thread stays here until the event held by the main worker is signalled; the
                // event is disposed afterwards.
                if (are != null)
                {
                    are.WaitOne();
                    are.Dispose();
                }

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// 任务检查
        /// </summary>
        /// <param name="task">任务</param>
        /// <returns>true-继续检查; false-完成检查</returns>
        private Boolean OnCheckTask(Object task)
        {
            // Returning true keeps the check worker polling. When the task, its resource worker or
            // its buffer cannot be found, checking simply continues.
            var next = true;
            if (null == task)
                return next;

            var task_inst = task as ITTInstance;
            if (null == task_inst)
                return next;

            ITTResourceWorker resource_worker = null;
            task_inst.TryGetObject("ResourceWorker", out resource_worker);
            if (null == resource_worker)
                return next;

            var buffer = resource_worker.GetResource<IFileReceiveBuffer>("DataBuffer");

            if (null == buffer)
                return next;
            // A reply is overdue once 12 seconds or more have passed since Restart or Next stamped
            // SendTime. For example, a request sent 13 seconds ago is resent, while one sent 5
            // seconds ago is left alone and checking continues.
            if (buffer.SendTime != null)
            {
                var now = DateTime.Now;
                var span = now - buffer.SendTime.Value;
                var limit = new TimeSpan(0, 0, 12);
                if (span >= limit)
                {
                    next = false;
                    // This allows at most six resends per task: ErrorCount climbs from 0 to 6, and
                    // any later timeout only returns false without sending anything.
                    if (buffer.ErrorCount < 6)
                    {
                        buffer.ErrorCount++;
                        try
                        {
                            // Without a FileSeek no chunk position is known, so the transfer
                            // restarts at offset 0; otherwise Next asks for the chunk at the
                            // stored offset.
                            if (!buffer.FileSeek.HasValue)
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
                            // A failed resend is only logged, and the method still returns false.
                            log.Error(ex, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // With no SendTime at all, the request counts as overdue and is resent under the
                // same six-attempt limit.
                next = false;
                if (buffer.ErrorCount < 6)
                {
                    buffer.ErrorCount++;
                    try
                    {
                        if (!buffer.FileSeek.HasValue)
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
            return next;
        }

        /// <summary>
        /// 任务取消
        /// </summary>
        /// <param name="task">任务</param>
        /// <returns>true-继续取消; false-完成取消</returns>
        private Boolean OnCancel(Object task)
        {
            // Returns true on every path, even when nothing could be sent because the task, its
            // resources or its connector are missing.
            if (null == task)
                return true;

            var task_inst = task as ITTInstance;
            if (null == task_inst)
                return true;

            ITTResourceWorker resource_worker = null;
            task_inst.TryGetObject("ResourceWorker", out resource_worker);
            if (null == resource_worker)
                return true;

            var connector = resource_worker.GetResource<INetworkConnector>("NetworkConnector");
            if (null == connector)
                return true;

            var requestId = resource_worker.GetResource<String>("RequestId");
            var method = resource_worker.GetResource<String>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // The cancel message carries the same id and method as the running request, with cmd
            // set to cancel.
            JToken data = new JObject();
            data["id"] = requestId;
            data["method"] = method;
            data["cmd"] = "cancel";
            data["time"] = timestamp;
            var bytes = RemoteTaskConstClass.ToByteArray(data);
            connector.Send(bytes);

            return true;
        }

        /// <summary>
        /// 数据接收
        /// </summary>
        /// <param name="task">任务</param>
        /// <param name="dataBytes">帧数据</param>
        private void OnDataReceived(Object task, Object source, Byte[] dataBytes)
        {
            // Each failed lookup silently drops the frame. The UI worker's page must be a Form,
            // because the error dialogs below are shown over it.
            if (null == task)
                return;

            var task_inst = task as ITTInstance;
            if (null == task_inst)
                return;

            var lockObj = TTLockHelper.GetTaskLock(task);
            if (null == lockObj)
                return;

            ITTMainWorker main_worker = null;
            task_inst.TryGetObject("MainWorker", out main_worker);
            if (null == main_worker)
                return;

            ITTResourceWorker resource_worker = null;
            task_inst.TryGetObject("ResourceWorker", out resource_worker);
            if (null == resource_worker)
                return;

            ITTCheckWorker check_worker = null;
            task_inst.TryGetObject("CheckWorker", out check_worker);
            if (null == check_worker)
                return;

            ITTUIWorker ui_worker = null;
            task_inst.TryGetObject("UIWorker", out ui_worker);
            if (null == ui_worker)
                return;

            var form = ui_worker.TaskUI as Form;
            if (null == form)
                return;

            var buffer = resource_worker.GetResource<IFileReceiveBuffer>("DataBuffer");

            if (null == buffer)
                return;

            // source carries the sender details of the frame (NetworkCardId and IPAddress); they
            // are checked against the task's network card and used for the IP update.
            var jObjOfMessage = source as JToken;
            if (null == jObjOfMessage)
                return;

            // Frames are handled under the task lock used during setup in AddModuleList, so two
            // frames for the same task are never processed at the same time; returning inside the
            // block releases the lock.
            lock (lockObj)
            {
                #region 数据接收
                Object obj = null;
                // Frames that do not decode as FileDataStruct are ignored.
                if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out obj))
                {
                    if (null == obj)
                        return;

                    var data = (FileDataStruct)obj;

                    if (null == data)
                        return;

                    var networkCardIndex = resource_worker.GetResource<String>("NetworkCardId");
                    var requestId = resource_worker.GetResource<String>("RequestId");
                    var method = resource_worker.GetResource<String>("RequestMethod");

                    var parentId = resource_worker.GetResource<String>("ParentId");

                    var taskNetworkCardIndex = jObjOfMessage.Value<String>("NetworkCardId");
                    var ipaddress = jObjOfMessage.Value<String>("IPAddress");

                    var receiveRequestId = data.RequestId;
                    var receiveMethod = data.MethodName;

                    // A frame is accepted only when the network card id, the method name and the
                    // request id all match this task; anything else returns without effect.
                    if (taskNetworkCardIndex != networkCardIndex) return;
                    if (receiveMethod != method) return;
                    if (receiveRequestId != requestId) return;

                    // Code 0 marks a good chunk. Any other code shows an error dialog and sets the
                    // status to Stop.
                    if (data.Code == 0)
                    {
                        // Only the first BufSize bytes of the frame buffer are payload. For
                        // example, a 1024-byte buffer with BufSize 300 stores bytes 0 to 299 at
                        // offset FileSeek.
                        buffer.AddFrame(data.FileSeek, data.Buffer.Skip(0).Take(data.BufSize).ToArray());

                        // The end command marks the last chunk. Checking and cancelling are
                        // switched off before the result is processed, so no resend or cancel is
                        // started while the list is being saved.
                        if (data.Cmd == "end")
                        {
                            check_worker.Enable = false;
                            TTUIHelper.UpdateCanCancel(task_inst, false);

                            var strAddingIO = LanguageHelper.Translate("${P700.Remote.ChannelGroup.AddingIO}");
                            LoggerGUI.ShowMessage(strAddingIO);

                            // The stored chunks are joined into one string, which is parsed as XML
                            // below.
                            var jContentString = buffer.GetDataString();
                            if (String.IsNullOrEmpty(jContentString))
                            {
                                log.Error("无法获取扩展模块列表的字符串");
                            }
                            else
                            {

                                #region 扩展模块列表
                                JArray jChannelGrouplist = null;
                                var xDoc = new XmlDocument();
                                // With XmlResolver set to null, LoadXml does not resolve external
                                // entities or DTD references.
                                xDoc.XmlResolver = null;
                                try
                                {
                                    xDoc.LoadXml(jContentString);
                                }
                                catch (Exception ex)
                                {
                                    var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                    // BeginInvoke queues the dialog onto the root GUI's thread and
                                    // returns at once, so the task lock is not held while the
                                    // dialog stays open.
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                    {

                                        MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }));
                                    // A parse failure ends the task in Error before the database
                                    // is touched.
                                    task_inst.UpdateStatus("Error");
                                    return;
                                }

                                var rootXml = xDoc.DocumentElement;

                                // Modules are read from the child nodes of the LOC element under
                                // the root. With no LOC element, no children or no resolvable
                                // modules, jChannelGrouplist stays null and the stored list is
                                // simply cleared.
                                var locXml = rootXml.SelectSingleNode("LOC");
                                if (null != locXml)
                                {
                                    var childNodes = locXml.ChildNodes;
                                    if (null != childNodes && childNodes.Count >= 1)
                                    {
                                        var module_jarray = GroupXmlReader.ToView(childNodes);
                                        if (module_jarray != null && module_jarray.Count >= 1)
                                        {
                                            jChannelGrouplist = GroupAdapter.GetModuleList(module_jarray);
                                        }
                                    }
                                }

                                #endregion

                                #region 数据库保存
                                // Clearing the old list, inserting the new one and updating the IP
                                // share one transaction. Either all three are committed, or on any
                                // exception all are rolled back and the task ends in Error.
                                SqlSession.BeginTransaction();
                                try
                                {
                                    GroupService.ClearModuleList(parentId);

                                    if (jChannelGrouplist != null && jChannelGrouplist.Count > 0)
                                    {
                                        JToken jgroup = new JObject();
                                        jgroup["ParentId"] = parentId;
                                        GroupService.AddModuleList(jgroup, jChannelGrouplist);
                                    }

                                    // UpdateIPAddress is supplied by the subclass; it receives the
                                    // parent id and the address reported in the frame's source.
                                    JToken juChObj = new JObject();
                                    juChObj["ParentId"] = parentId;
                                    juChObj["IPAddress"] = ipaddress;
                                    UpdateIPAddress(juChObj);

                                    SqlSession.Commit();
                                }
                                catch (Exception ex)
                                {
                                    SqlSession.Rollback();

                                    log.Error(ex, "错误：无法添加扩展模块列表");
                                    task_inst.UpdateStatus("Error");
                                    return;
                                }
                                #endregion
                            }
                            // Stop is set unless parsing or saving failed.
                            task_inst.UpdateStatus("Stop");
                        }
                        else
                        {
                            // A good chunk that is not the last one triggers a continue request
                            // for the next chunk.
                            Next(task);
                        }
                    }
                    else
                    {
                        log.Error("扩展模块列表获取失败: 错误码: Code: " + data.Code);

                        var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                        var GetIOErrorText = LanguageHelper.Translate("${P700.Remote.ChannelGroup.GetIOError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, GetIOErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        // Here Stop follows an error code reported by the remote side, not a
                        // completed list.
                        task_inst.UpdateStatus("Stop");
                    }
                }
                #endregion


            }
        }

        /// <summary>
        /// 任务重启
        /// </summary>
        /// <param name="task">任务</param>
        private void Restart(Object task)
        {
            if (null == task)
                return;

            var task_inst = task as ITTInstance;
            if (null == task_inst)
                return;

            ITTResourceWorker resource_worker = null;
            task_inst.TryGetObject("ResourceWorker", out resource_worker);
            if (null == resource_worker)
                return;

            var buffer = resource_worker.GetResource<IFileReceiveBuffer>("DataBuffer");

            if (null == buffer)
                return;

            var connector = resource_worker.GetResource<INetworkConnector>("NetworkConnector");
            if (null == connector)
                return;
            var requestId = resource_worker.GetResource<String>("RequestId");
            var method = resource_worker.GetResource<String>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // SendTime is stamped before sending, so OnCheckTask measures the 12-second timeout
            // from this request.
            buffer.SendTime = DateTime.Now;

            JToken data = new JObject();
            data["id"] = requestId;
            data["method"] = method;
            data["cmd"] = "begin";
            data["file_seek"] = 0;
            data["time"] = timestamp;
            var bytes = RemoteTaskConstClass.ToByteArray(data);
            connector.Send(bytes);
        }

        /// <summary>
        /// 任务订阅
        /// </summary>
        /// <param name="task">任务</param>
        private void Next(Object task)
        {
            if (null == task)
                return;

            var task_inst = task as ITTInstance;
            if (null == task_inst)
                return;

            ITTResourceWorker resource_worker = null;
            task_inst.TryGetObject("ResourceWorker", out resource_worker);
            if (null == resource_worker)
                return;

            var buffer = resource_worker.GetResource<IFileReceiveBuffer>("DataBuffer");

            if (null == buffer)
                return;

            var connector = resource_worker.GetResource<INetworkConnector>("NetworkConnector");
            if (null == connector)
                return;

            var requestId = resource_worker.GetResource<String>("RequestId");
            var method = resource_worker.GetResource<String>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // SendTime is stamped here too, so every continue request restarts the timeout window
            // in OnCheckTask.
            buffer.SendTime = DateTime.Now;

            JToken data = new JObject();
            data["id"] = requestId;
            data["method"] = method;
            data["cmd"] = "continue";
            // FileSeek.Value throws InvalidOperationException when FileSeek has no value;
            // OnCheckTask checks HasValue before it chooses Next.
            data["file_seek"] = buffer.FileSeek.Value;
            data["time"] = timestamp;
            var bytes = RemoteTaskConstClass.ToByteArray(data);
            connector.Send(bytes);

        }
        #endregion
    }
}
