/*
 * Runs a remote task that downloads an extension-module list from a device and stores it as a hub
 * under a parent record. AddLOCList builds a TorvoLin task from workers and registers shared
 * resources under fixed names. It then sends a begin request and blocks until the main worker
 * signals. Replies arrive in OnDataReceived: binary frames are added to a receive buffer and
 * answered with a continue request. A JSON end message turns the buffered XML into rows through
 * LOCXmlReader and LOCHubService inside one SQL transaction. OnCheckTask resends when a reply is
 * late, OnCancel sends a cancel request, and subclasses supply the device address and position
 * name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using PelmeDor.P500.Service;
using TorvoLin;
using TorvoLin.Common.TATK;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.CSS;

namespace PelmeDor.P500.Remoter.Abs
{
    /// <summary>
    /// Every helper below finds its state through the task's ResourceWorker under the names
    /// ParentId, NetworkConnector, NetworkCardId, RequestId, RequestMethod and DataBuffer. Renaming
    /// one resource means changing every lookup.
    /// </summary>
    public abstract class LOCRemoterAbs : ILOCRemoter
    {
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        /// <summary>
        /// AddLOCList points this proxy's LoggerGUI at the task page, so ShowMessage in
        /// OnDataReceived writes to the page of the running task.
        /// </summary>
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        /// <summary>
        /// Wraps the hub delete and hub add of one end message, so a failed add leaves the old hub
        /// in place.
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public Mimevan.Tools.DataBase.ITransactionSqlSession SqlSession;

        /// <summary>
        /// Turns the LOC XML nodes of the received document into the JArray that becomes the hub's
        /// module list.
        /// </summary>
        [AppResource("RemoteLOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        [AppResource("DataLinkLOCHubService")]
        public IDataLinkLOCHubService LOCHubService;
        public object Task { get => __Task; set => __Task = value; }
        private object __Task;

        /// <summary>
        /// Must return a token with NetworkCardId and IPAddress for the device named by the param;
        /// returning null makes AddLOCList show the error box instead of connecting.
        /// </summary>
        public abstract JToken GetIPAddress(JToken param);
        /// <summary>
        /// Called with a JObject holding only ParentId; the result is left-padded to two characters
        /// for the hub name, so it must not be null.
        /// </summary>
        public abstract string GetPositionName(JToken param);
        public abstract void UpdateIPAddress(JToken param);

        /// <summary>
        /// Blocks the caller until the task's main worker signals the AutoResetEvent. On the
        /// failure path the event is never created, so the method returns at once after queuing the
        /// error box, whose answer ends the task and closes its page.
        /// </summary>
        public virtual void AddLOCList(JToken param)
        {
            log.Debug("添加扩展模块列表");
            var parentId = param.Value<string>("ParentId");
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // The page is created through this factory; its Form and ILoggerGUI views are read
            // back after Run.
            uiWorker.OnCreateUI = () => new LOCRemoteTaskPage();
            instance.AddObject(uiWorker);

            ITTTimeoutChecker checkTimeout = new TTTimeoutCheckerImpl();
            checkTimeout.Enable = false;
            checkTimeout.IsError = false;
            checkTimeout.BackWait = false;
            checkTimeout.Total = 15;
            // Starts disabled so OnCheckTask cannot fire before DataBuffer and NetworkConnector
            // are registered; it is switched on just before the connector starts.
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            checkWorker.Enable = false;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.ErrorMax = 6;
            instance.AddObject(checkWorker);

            ITTCancelWorker stopWorker = new TTCancelWorkerImpl();
            stopWorker.OnCancel = OnCancel;
            instance.AddObject(stopWorker);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);

            ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
            singletonWorker.Singleton = this;
            instance.AddObject(singletonWorker);

            instance.Run();

            // Without a task lock nothing has been registered, so the task is shut down and the
            // caller returns without waiting.
            var taskLockObject = TTLockHelper.GetTaskLock(instance);
            if (taskLockObject == null)
            {
                instance.Shutdown();
                return;
            }
            var form = uiWorker.TaskUI as Form;
            LoggerGUI.LoggerGUI = uiWorker.TaskUI as ILoggerGUI;
            AutoResetEvent are = null;
            // OnDataReceived takes the lock that GetTaskLock returns for this task. A reply
            // arriving right after the begin request therefore waits until setup inside this block
            // is complete.
            lock (taskLockObject)
            {
                var resourceWorker = null as ITTResourceWorker;
                instance.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                    goto Failed;
                // The subclass decides which network card and remote address are used; the card id
                // is stored for matching incoming frames.
                var ipAddressJT = GetIPAddress(param);
                if (ipAddressJT == null)
                    goto Failed;
                var networkCardId = ipAddressJT.Value<string>("NetworkCardId");
                var hostIPAddress = ipAddressJT.Value<string>("IPAddress");
                INetworkConnector networkConnector = new NetworkConnectorImpl();
                networkConnector.NetworkCardId = networkCardId;
                networkConnector.RemoteIPAddressString = hostIPAddress;
                networkConnector.OnDataReceived = OnDataReceived;
                // OnDataReceived, Restart and Next all reach the connector and buffer through this
                // task instance, so the connector is tied to it here.
                networkConnector.Task = instance;

                resourceWorker.AddResource("ParentId", new TTManagedResourceImpl<string>(parentId));
                resourceWorker.AddResource("NetworkConnector", networkConnector);

                // One id serves the whole download: begin, continue and cancel messages all reuse
                // it, and frames carrying another id are dropped.
                var requestId = RemoteTaskConstClass.GenerateRequestId();
                var timestamp = RemoteTaskConstClass.GenerateTimestamp();
                var requestMethod = "sytavik.event.get.io";
                resourceWorker.AddResource<string>("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));
                resourceWorker.AddResource<string>("RequestId", new TTManagedResourceImpl<string>(requestId));
                resourceWorker.AddResource<string>("RequestMethod", new TTManagedResourceImpl<string>(requestMethod));

                IFileReceiveBuffer dataBufferObject = new FileReceiveBufferImpl();
                resourceWorker.AddResource("DataBuffer", dataBufferObject);
                checkWorker.Enable = true;

                // The connector starts before the begin request, so its data callback is in place
                // when the first frame comes back.
                networkConnector.Startup();

                // The event is created only on the success path; it is the signal for the wait
                // below.
                are = new AutoResetEvent(false);
                mainWorker.ARE = are;
                // Sends the first begin request and stamps the send time that OnCheckTask measures
                // from.
                Restart(instance);
                goto Succeed;
            // Both early exits land here. The error box is posted to the root GUI thread because
            // this method may be running off the UI thread. The task ends once the box is answered:
            // its page, which owns the box, ignores a close under Mono while the box is open.
            Failed:
                var message = LanguageHelper.Translate("${P500.Remote.ConnectableDevicesNULL}");
                var title = LanguageHelper.Translate("${P500.MessageType.Error}");
                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    instance.UpdateStatus("Error");
                }));
            Succeed:;
            }
            // The wait happens after the lock is released; waiting inside it would block
            // OnDataReceived from handling any reply.
            if (are != null)
            {
                are.WaitOne();
                are.Dispose();
            }
        }

        /// <summary>
        /// Returns false when a reply is overdue and true otherwise, including when the task or
        /// buffer cannot be found. It also resends a request, at most 6 times per buffer, because
        /// ErrorCount only rises.
        /// </summary>
        private bool OnCheckTask(object task)
        {
            var result = true;
            if (task == null)
                goto End;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                goto End;
            var resourceWorker = null as ITTResourceWorker;
            taskInstance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                goto End;
            var printReceiveBuffer = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (printReceiveBuffer == null)
                goto End;
            // A stored send time means a request is outstanding; only one at least 12 seconds old
            // counts as late.
            if (printReceiveBuffer.SendTime != null)
            {
                var now = DateTime.Now;
                var duration = now - printReceiveBuffer.SendTime.Value;
                // Example: a request sent at t=0 and checked at t=12 s gives a 12 s duration,
                // which meets the timeout. The check fails and the request is resent.
                var timeout = new TimeSpan(0, 0, 12);
                if (duration >= timeout)
                {
                    result = false;
                    // At ErrorCount 6 the check still reports failure but sends nothing more.
                    if(printReceiveBuffer.ErrorCount < 6)
                    {
                        printReceiveBuffer.ErrorCount += 1;
                        try
                        {
                            // With no offset yet the download starts over from 0. Otherwise it
                            // resumes at the buffered offset, which Next requires to be set.
                            if (printReceiveBuffer.FileSeek == null)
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
            }
            else
            {
                // No send time is recorded, so the check fails at once and a request is sent.
                result = false;
                if (printReceiveBuffer.ErrorCount < 6)
                {
                    printReceiveBuffer.ErrorCount += 1;
                    try
                    {
                        if (printReceiveBuffer.FileSeek == null)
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
        End:
            return result;
        }

        /// <summary>
        /// Asks the device to stop the transfer, using the same id and method as the running
        /// request. It returns true even when the resources are missing and nothing is sent.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task == null)
                goto End;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                goto End;
            var resourceWorker = null as ITTResourceWorker;
            taskInstance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                goto End;
            var networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                goto End;
            var requestId = resourceWorker.GetResource<string>("RequestId");
            var requestMethod = resourceWorker.GetResource<string>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            var cancelObj = new JObject();
            cancelObj["id"] = requestId;
            cancelObj["method"] = requestMethod;
            cancelObj["cmd"] = "cancel";
            cancelObj["time"] = timestamp;
            var cancelBuf = RemoteTaskConstClass.ToByteArray(cancelObj);
            networkConnector.Send(cancelBuf);
        End:
            return true;
        }

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Handles one incoming packet for the task. A JSON packet carries a result code and
        /// command; anything else is tried as a file frame. Every step runs under the task lock
        /// shared with AddLOCList.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return;
            var taskLockObject = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLockObject == null)
                return;
            var mainWorker = null as ITTMainWorker;
            taskInstance.TryGetObject("MainWorker", out mainWorker);
            if (mainWorker == null)
                return;
            var resourceWorker = null as ITTResourceWorker;
            taskInstance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return;
            var checkWorker = null as ITTCheckWorker;
            taskInstance.TryGetObject("CheckWorker", out checkWorker);
            if (checkWorker == null)
                return;
            var uiWorker = null as ITTUIWorker;
            taskInstance.TryGetObject("UIWorker", out uiWorker);
            if (uiWorker == null)
                return;
            var form = uiWorker.TaskUI as Form;
            if (form == null)
                return;
            var dataBufferObject = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBufferObject == null)
                return;
            // The source must be a JToken carrying the sender's IPAddress and NetworkCardId; other
            // packets are ignored.
            var ipAddressObject = source as JToken;
            if (ipAddressObject == null)
                return;
            lock (taskLockObject)
            {
                string jsonString = null;
                // A packet that reads as JSON is a control message; otherwise it is treated as a
                // binary file frame.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
                {
                    if (string.IsNullOrEmpty(jsonString))
                        goto Succeed;
                    var json = JObject.Parse(jsonString);
                    if (json == null)
                        goto Failed;
                    var code = json.Value<string>("code");
                    var cmd = json.Value<string>("cmd");
                    var parentId = resourceWorker.GetResource<string>("ParentId");
                    var hostIpAddress = ipAddressObject.Value<string>("IPAddress");

                    // A missing or empty code is treated as success.
                    if (string.IsNullOrEmpty(code))
                        code = "0";
                    if (code == "0")
                    {
                        if (cmd == "end")
                        {
                            // Turning checks off stops timeout resends, and the page can no longer
                            // be cancelled while the result is stored.
                            checkWorker.Enable = false;
                            checkWorker.Enable = false;
                            TTUIHelper.UpdateCanCancel(taskInstance, false);

                            var LOCInAddingText = LanguageHelper.Translate("${P500.Remote.LOC.AddingIO}");
                            LoggerGUI.ShowMessage(LOCInAddingText);

                            // The accumulated frames form an XML document. If it is empty or
                            // cannot be parsed, the task stops without touching the database.
                            var resultXmlString = dataBufferObject.GetDataString();
                            if (string.IsNullOrEmpty(resultXmlString))
                            {
                                log.Error("无法获取扩展模块列表的字符串");
                                goto Stop;
                            }

                            JArray LOCList = null;
                            XmlNodeList nodeList = null;
                            try
                            {
                                var doc = new XmlDocument();
                                doc.LoadXml(resultXmlString);
                                // Only LOC elements under the root's first child are read. A root
                                // with no children makes ChildNodes[0] null, so the call throws
                                // and lands in the catch.
                                nodeList = doc.DocumentElement.ChildNodes[0].SelectNodes("LOC");
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法解析扩展模块列表");
                                goto Stop;
                            }

                            // An empty list still reaches the transaction with LOCList null, so
                            // the old hub is deleted and no new one is added.
                            if (nodeList == null || nodeList.Count < 1)
                                goto End;
                            var LOCListJa = LOCXmlReader.ToView(nodeList);
                            if (LOCListJa == null || LOCListJa.Count < 1)
                                goto End;
                            LOCList = LOCListJa;
                        End:
                            SqlSession.BeginTransaction();
                            try
                            {
                                // The delete always comes first, so each parent holds at most the
                                // hub from the latest successful download.
                                LOCHubService.DeleteHubByParentId(parentId);
                                if (LOCList != null && LOCList.Count > 0)
                                {
                                    var param = new JObject();
                                    param["ParentId"] = parentId;
                                    var positionName = GetPositionName(param);
                                    var hubItem = new JObject();
                                    hubItem["ParentId"] = parentId;
                                    // Example: position "3" gives the name "A03"; position "12"
                                    // gives "A12".
                                    hubItem["Name"] = "A" + positionName.PadLeft(2, '0');
                                    hubItem["Description"] = "CI510";
                                    LOCHubService.AddHub(hubItem, LOCList);
                                }
                                SqlSession.Commit();
                            }
                            catch (Exception ex)
                            {
                                // On failure the delete is undone too, the task is marked Error
                                // and the Stop status is skipped.
                                SqlSession.Rollback();
                                log.Error(ex, "错误：无法添加扩展模块列表");
                                taskInstance.UpdateStatus("Error");
                                return;
                            }
                        // Reached after a commit or after an unreadable result; both mark the task
                        // as stopped.
                        Stop:
                            taskInstance.UpdateStatus("Stop");
                        }
                        else
                        {
                            // Any command other than end under a success code ends the task with
                            // Error.
                            log.Error("无法识别的命令: Cmd: " + cmd);
                            taskInstance.UpdateStatus("Error");
                        }
                    }
                    else
                    {
                        // The error box is posted to the root GUI thread, while the task status is
                        // set right away on this thread.
                        log.Error("扩展模块列表获取失败: 错误码: Code: " + code);
                        var ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");
                        var FileErrorText = LanguageHelper.Translate("${P500.Remote.LOC.GetIOError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        taskInstance.UpdateStatus("Error");
                    }
                    goto Succeed;
                }
                else
                {
                    object bufferObject = null;
                    if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(ReceiveFileDataStruct), out bufferObject))
                    {
                        // Each frame re-arms the checker, so a stalled transfer is noticed again.
                        checkWorker.Enable = true;
                        var receiveFileDataObject = bufferObject as ReceiveFileDataStruct;
                        if (receiveFileDataObject == null)
                            goto Failed;
                        if (ipAddressObject == null)
                            goto Failed;
                        var localIPAddress = resourceWorker.GetResource<string>("NetworkCardId");
                        var requestId = resourceWorker.GetResource<string>("RequestId");
                        var requestMethod = resourceWorker.GetResource<string>("RequestMethod");
                        var remoteNetworkCardId = ipAddressObject.Value<string>("NetworkCardId");
                        var receiveRequestId = receiveFileDataObject.RequestId;
                        var receiveRequestMethod = receiveFileDataObject.RequestMethod;
                        // A frame is dropped unless the sender's card id, the request id and the
                        // request method all match what AddLOCList stored.
                        if (remoteNetworkCardId != localIPAddress)
                            goto Failed;
                        if (receiveRequestId != requestId)
                            goto Failed;
                        if (receiveRequestMethod != requestMethod)
                            goto Failed;

                        // Only the first BufSize bytes of the frame buffer are payload; they are
                        // stored at the frame's FileSeek offset.
                        dataBufferObject.AddFrame(receiveFileDataObject.FileSeek, receiveFileDataObject.Buffer.Skip(0).Take(receiveFileDataObject.BufSize).ToArray());

                        // Progress is the frame offset over the file size. Example: FileSeek 512
                        // of FileSize 2048 gives 0.25.
                        var percentage = receiveFileDataObject.FileSeek * 1.0 / (receiveFileDataObject.FileSize * 1.0);
                        var percentageFloat = (float)percentage;
                        TTUIHelper.UpdateProgress(Task, percentageFloat);

                        // Each accepted frame is answered at once by a continue request, which
                        // also restarts the timeout clock.
                        Next(task);
                        goto Failed;
                    }
                    else
                        goto Failed;
                }
                // Both labels only leave the lock; no cleanup happens at either.
                Succeed:;
                Failed:;
            }
        }

        /// <summary>
        /// Sends a begin request with file_seek 0 for the stored request id and method. It does
        /// nothing if any resource is missing.
        /// </summary>
        private void Restart(object task)
        {
            if (task == null)
                goto End;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                goto End;
            var resourceWorker = null as ITTResourceWorker;
            taskInstance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                goto End;
            var dataBufferObject = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBufferObject == null)
                goto End;
            var networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                goto End;
            var requestId = resourceWorker.GetResource<string>("RequestId");
            var requestMethod = resourceWorker.GetResource<string>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // Stamped before sending, so OnCheckTask counts the 12 s timeout from this request.
            dataBufferObject.SendTime = DateTime.Now;

            var beginObj = new JObject();
            beginObj["id"] = requestId;
            beginObj["method"] = requestMethod;
            beginObj["cmd"] = "begin";
            beginObj["file_seek"] = 0;
            beginObj["time"] = timestamp;
            var beginBuf = RemoteTaskConstClass.ToByteArray(beginObj);
            networkConnector.Send(beginBuf);
        End:;
        }

        /// <summary>
        /// Sends a continue request asking the device to resume from the buffer's current offset.
        /// The send time is stamped the same way as in Restart.
        /// </summary>
        private void Next(object task)
        {
            if (task == null)
                goto End;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                goto End;
            var resourceWorker = null as ITTResourceWorker;
            taskInstance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                goto End;
            var dataBufferObject = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBufferObject == null)
                goto End;
            var networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                goto End;
            var requestId = resourceWorker.GetResource<string>("RequestId");
            var requestMethod = resourceWorker.GetResource<string>("RequestMethod");
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();

            dataBufferObject.SendTime = DateTime.Now;

            var beginObj = new JObject();
            beginObj["id"] = requestId;
            beginObj["method"] = requestMethod;
            beginObj["cmd"] = "continue";
            // FileSeek.Value throws if the buffer has no offset, so callers must ensure one
            // exists; OnCheckTask checks this first.
            beginObj["file_seek"] = dataBufferObject.FileSeek.Value;
            beginObj["time"] = timestamp;
            var beginBuf = RemoteTaskConstClass.ToByteArray(beginObj);
            networkConnector.Send(beginBuf);
        End:;
        }
    }
}
