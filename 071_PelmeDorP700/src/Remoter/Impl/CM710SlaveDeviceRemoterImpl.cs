/*
 * Fetches a slave device's configuration from a remote unit in chunks over the network, then
 * parses it as XML and saves it as a new device under a given parent. AddDevice builds a task
 * instance from UI, check, cancel, main and singleton workers, stores the connector, request
 * identifiers and a receive buffer as named resources, and sends the first "begin" request.
 * OnDataReceived appends each matching frame and either asks for the next chunk through Next or,
 * on "end", builds and saves the device. OnCheckTask resends a request after 12 seconds of
 * silence. Every step reads its state from the task's resource worker, and setup and frame
 * handling both run under the task lock.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// Registered under the name CM710SlaveDeviceRemoter for ICM710SlaveDeviceRemoter. The
    /// AppResource fields below are never assigned in this class, so they must be filled in before
    /// AddDevice runs.
    /// </summary>
    [AppService(Names = new string[] { "CM710SlaveDeviceRemoter" },
        Types = new Type[] { typeof(ICM710SlaveDeviceRemoter) })]
    public class CM710SlaveDeviceRemoterImpl : ICM710SlaveDeviceRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public IGUIStack GUIStack;
        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;
        // DeviceXmlReader turns the received XML root into a view token, and DeviceAdapter turns
        // that view into the device record that DeviceService saves.
        [AppResource("RemoteCM710SingleDeviceXmlReader")]
        public ICM710SingleDeviceXmlReader DeviceXmlReader;
        [AppResource("RemoteCM710SlaveDeviceAdapter")]
        public ICM710SlaveDeviceAdapter DeviceAdapter;
        [AppResource("CM710SlaveDeviceService")]
        public ICM710SlaveDeviceService DeviceService;
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;
        // Supplies JudgeLocation, which decides whether the device's PositionName may be placed
        // under the parent; a false result skips the save.
        [AppResource("SlaveDeviceRemoterUtils")]
        public ISlaveDeviceRemoterUtils DeviceRemoterUtils;
        // Reads ParentId, NetworkCardId and IPAddress from param and wires up a task. It sends the
        // first request and then blocks the calling thread on the main worker's AutoResetEvent, so
        // it returns only after that event is set. If the task lock or the resource worker cannot
        // be found, it returns without waiting.
        public void AddDevice(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string networkCardId = param.Value<string>("NetworkCardId");
            string ipAddress = param.Value<string>("IPAddress");
            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // The page is created by the UI worker. Its TaskUI is later cast to ILoggerGUI here
            // and to Form in OnDataReceived, so the page must be both for messages and dialogs to
            // appear.
            uiWorker.OnCreateUI = () => new SlaveDeviceRemoteTaskPage();
            instance.AddObject(uiWorker);
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            // The check stays off until the connector and buffer are registered further down.
            // ErrorMax 6 matches the cap of six resends that OnCheckTask keeps in the buffer's
            // ErrorCount.
            checkWorker.Enable = false;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.ErrorMax = 6;
            instance.AddObject(checkWorker);
            ITTCancelWorker cancelWorker = new TTCancelWorkerImpl();
            cancelWorker.OnCancel = OnCancel;
            instance.AddObject(cancelWorker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            instance.AddObject(mainWorker);
            ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
            singletonWorker.Singleton = this;
            instance.AddObject(singletonWorker);
            // The task must be running before its lock can be fetched; without a lock the task is
            // shut down at once and nothing is sent.
            instance.Run();
            var taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock == null)
            {
                instance.Shutdown();
                return;
            }
            AutoResetEvent are = null;
            bool result = true;
            // LoggerGUI is a field shared by every call on this service, so ShowMessage output
            // goes to the page of the most recently started task.
            LoggerGUI.LoggerGUI = uiWorker.TaskUI as ILoggerGUI;
            lock (taskLock)
            {
                // The do/while(false) lets a missing resource worker break out with result still
                // true, which marks the task "Error". The success path sets result to false before
                // leaving.
                do
                {
                    ITTResourceWorker resourceWorker = null;
                    instance.TryGetObject("ResourceWorker", out resourceWorker);

                    // 如果为空，则返回
                    if (resourceWorker == null)
                        break;
                    // The connector carries the task and the receive callback, so each reply
                    // reaches OnDataReceived together with this task instance.
                    INetworkConnector networkConnector = new NetworkConnectorImpl();
                    networkConnector.NetworkCardId = networkCardId;
                    networkConnector.RemoteIPAddressString = ipAddress;
                    networkConnector.OnDataReceived = OnDataReceived;
                    networkConnector.Task = instance;
                    resourceWorker.AddResource("NetworkConnector", networkConnector);
                    resourceWorker.AddResource("ParentId", new TTManagedResourceImpl<string>(parentId));
                    resourceWorker.AddResource("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));
                    // The method name and the generated id are stored so that every request
                    // (begin, continue, cancel) reuses them. OnDataReceived drops any reply whose
                    // method or id differ, such as a reply meant for another AddDevice call.
                    string method = "sytavik.event.get.config";
                    string uid = RemoteTaskConstClass.GenerateRequestId();
                    resourceWorker.AddResource("RequestMethod", new TTManagedResourceImpl<string>(method));
                    resourceWorker.AddResource("RequestId", new TTManagedResourceImpl<string>(uid));
                    // 添加文件接收缓冲区
                    IFileReceiveBuffer dataBuffer = new FileReceiveBufferImpl();
                    resourceWorker.AddResource("DataBuffer", dataBuffer);
                    // The check is enabled before the connector starts and before the first send,
                    // so a first request that gets no answer is still retried.
                    checkWorker.Enable = true;
                    networkConnector.Startup();
                    // The event is created only on the success path, so only a started transfer
                    // waits. The wait happens after the lock is released, which lets
                    // OnDataReceived, using the same lock, proceed.
                    are = new AutoResetEvent(false);
                    mainWorker.ARE = are;
                    // Restart sends "begin" at offset 0 and stamps SendTime. Because this runs
                    // inside the lock, a fast reply waits until setup finishes.
                    Restart(instance);
                    result = false;
                    break;
                } while (false);
                if (result)
                {
                    instance.UpdateStatus("Error");
                }
            }
            if (are != null)
            {
                are.WaitOne();
                are.Dispose();
            }
        }
        // Returns true when the task looks healthy, including when the task, resource worker or
        // buffer cannot be found. It returns false when no request has been sent or the last one
        // is at least 12 seconds old, and in those cases it resends up to six times. Example:
        // SendTime 10:00:00, check at 10:00:12; 12 s >= 12 s, so ErrorCount goes from 0 to 1 and
        // the request is sent again. When ErrorCount reaches 6, it returns false without sending.
        private bool OnCheckTask(object task)
        {
            bool result = true;
            if (task == null)
                return result;
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
                return result;
            ITTResourceWorker resourceWorker = null;
            instance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return result;
            IFileReceiveBuffer dataBuffer = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return result;
            if (dataBuffer.SendTime.HasValue)
            {
                DateTime now = DateTime.Now;
                TimeSpan total = now - dataBuffer.SendTime.Value;
                TimeSpan max = new TimeSpan(0, 0, 12);
                if (total >= max)
                {
                    result = false;

                    if (dataBuffer.ErrorCount < 6)
                    {
                        dataBuffer.ErrorCount++;
                        try
                        {
                            // With no FileSeek the transfer is asked for again from offset 0.
                            // Otherwise it resumes from the stored offset, which keeps Next from
                            // reading an empty FileSeek.
                            if (dataBuffer.FileSeek.HasValue == false)
                                Restart(task);
                            else
                                Next(task);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // A buffer with no SendTime is treated like an overdue request, so it is resent
                // under the same six-try cap.
                result = false;
                if (dataBuffer.ErrorCount < 6)
                {
                    dataBuffer.ErrorCount++;
                    try
                    {
                        if (dataBuffer.FileSeek.HasValue == false)
                            Restart(task);
                        else
                            Next(task);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "执行任务检查时发生错误");
                    }
                }
            }
            return result;
        }
        // Sends a "cancel" message carrying the same id and method, so the remote side can match
        // it to the running transfer. It does not wait for an answer and returns true whether or
        // not anything was sent.
        private bool OnCancel(object task)
        {
            if (task == null)
                return true;
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
                return true;
            ITTResourceWorker resourceWorker = null;
            instance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return true;
            INetworkConnector networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return true;
            string requestId = resourceWorker.GetResource<string>("RequestId");
            string method = resourceWorker.GetResource<string>("RequestMethod");
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken container = new JObject();
            container["id"] = requestId;
            container["method"] = method;
            container["cmd"] = "cancel";
            container["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(container);
            networkConnector.Send(dataBytes);
            return true;
        }
        // Handles one incoming frame. source must be a JToken holding the sender's NetworkCardId
        // and IPAddress. If any worker, the Form, the buffer or source is missing, the frame is
        // ignored and the task status is left unchanged.
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
                return;
            var taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock == null)
                return;
            ITTMainWorker mainWorker = null;
            instance.TryGetObject("MainWorker", out mainWorker);
            if (mainWorker == null)
                return;
            ITTResourceWorker resourceWorker = null;
            instance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return;
            ITTCheckWorker checkWorker = null;
            instance.TryGetObject("CheckWorker", out checkWorker);
            if (checkWorker == null)
                return;
            ITTUIWorker uiWorker = null;
            instance.TryGetObject("UIWorker", out uiWorker);
            if (uiWorker == null)
                return;
            Form form = uiWorker.TaskUI as Form;
            if (form == null)
                return;
            IFileReceiveBuffer dataBuffer = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;
            JToken param = source as JToken;
            if (param == null)
                return;
            // Takes the same lock as AddDevice, so frames are handled one at a time and never
            // before setup has finished.
            lock (taskLock)
            {
                object obj = null;
                // Bytes that do not decode into a FileDataStruct are dropped, and no retry is
                // requested here; OnCheckTask's timeout covers that.
                if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out obj) == false)
                    return;
                if (obj == null)
                    return;
                do
                {
                    FileDataStruct fds = (FileDataStruct)obj;
                    if (fds == null)
                        break;
                    string networkCardId = resourceWorker.GetResource<string>("NetworkCardId");
                    string requestId = resourceWorker.GetResource<string>("RequestId");
                    string requestMethod = resourceWorker.GetResource<string>("RequestMethod");
                    string parentId = resourceWorker.GetResource<string>("ParentId");
                    string networkCardId2 = param.Value<string>("NetworkCardId");
                    string ipAddress = param.Value<string>("IPAddress");
                    string requestId2 = fds.RequestId;
                    string methodName = fds.MethodName;
                    // A frame must match the network card, method and request id of this task; any
                    // mismatch returns silently.
                    if (networkCardId2 != networkCardId)
                        return;
                    if (methodName != requestMethod)
                        return;
                    if (requestId2 != requestId)
                        return;
                    // Code 0 means the chunk was delivered. Any other code fails the whole task.
                    if (fds.Code == 0)
                    {
                        // 组合
                        dataBuffer.AddFrame(fds.FileSeek, fds.Buffer.Skip(0).Take(fds.BufSize).ToArray());
                        // "end" marks the last chunk; any other cmd asks for the following chunk
                        // through Next, which also restarts the 12-second timer.
                        if (fds.Cmd == "end")
                        {
                            // Once the last chunk is in, the timeout check and the cancel option
                            // are turned off, so the save that follows is neither retried nor
                            // cancelled.
                            checkWorker.Enable = false;
                            TTUIHelper.UpdateCanCancel(instance, false);
                            string AddingBlockText = LanguageHelper.Translate("${P700.Remote.Slave.AddingSlaveDevice}");
                            LoggerGUI.ShowMessage(AddingBlockText);
                            do
                            {
                                // The whole configuration is taken from the buffer as one string.
                                // An empty result is logged and ends with "Stop".
                                string xmlConfig = dataBuffer.GetDataString();
                                if (string.IsNullOrEmpty(xmlConfig))
                                {
                                    log.Error("无法获取CM710从站设备配置的字符串");
                                    break;
                                }
                                XmlDocument xmlDoc = new XmlDocument();
                                try
                                {
                                    xmlDoc.LoadXml(xmlConfig);
                                }
                                catch (Exception ex)
                                {
                                    string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                    // BeginInvoke runs the dialog on the root window's thread
                                    // without blocking this handler, which still holds the task
                                    // lock.
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                                    {
                                        MessageBox.Show(form, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }));
                                    instance.UpdateStatus("Error");
                                    return;
                                }
                                XmlNode documentNode = xmlDoc.DocumentElement;
                                JToken device = null;
                                try
                                {
                                    // A null view or a null device breaks out to "Stop" without
                                    // saving; an exception from either step ends with "Error".
                                    JToken devConf = DeviceXmlReader.ToView(documentNode);
                                    if (devConf == null)
                                        break;
                                    device = DeviceAdapter.GetDevice(devConf);
                                }
                                catch (Exception e2)
                                {
                                    log.Error(e2, "错误：无法解析CM710从站设备配置");
                                    instance.UpdateStatus("Error");
                                    return;
                                }
                                if (device == null)
                                    break;
                                // The address the frame came from overrides any address in the
                                // received configuration.
                                device["IPAddress"] = ipAddress;
                                string positionName = device.Value<string>("PositionName");
                                if (DeviceRemoterUtils.JudgeLocation(parentId, positionName, form) == false)
                                    break;
                                // The service gets only the parent id beside the device record.
                                JToken param2 = new JObject();
                                param2["ParentId"] = parentId;
                                // AddDevice runs in one transaction, so a failure leaves no
                                // partial device behind. The user is shown the error, and the
                                // task ends with "Error".
                                SqlSession.BeginTransaction();
                                try
                                {
                                    DeviceService.AddDevice(param2, device);
                                    SqlSession.Commit();
                                }
                                catch (Exception e1)
                                {
                                    SqlSession.Rollback();
                                    log.Error(e1, "错误：无法添加CM710从站设备");
                                    string SaveErrorText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                                    {
                                        MessageBox.Show(form, e1.Message, SaveErrorText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }));
                                    instance.UpdateStatus("Error");
                                    return;
                                }
                            } while (false);
                            // Reached after success and after every break above. Only an XML parse
                            // failure, a failed read or save or a nonzero Code ends with "Error".
                            instance.UpdateStatus("Stop");
                        }
                        else
                            Next(task);
                    }
                    else
                    {
                        // The nonzero code is logged and a translated error is shown to the user,
                        // and the task is set to "Error".
                        string errorLog = string.Format("CM710从站设备获取失败: {0}: {1}", "错误码: Code", fds.Code);
                        log.Error(errorLog);
                        string ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                        string GetDeviceErrorText = LanguageHelper.Translate("${P700.Remote.Slave.GetSlaveDeviceError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate
                        {
                            MessageBox.Show(form, GetDeviceErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }));
                        instance.UpdateStatus("Error");
                    }
                } while (false);
            }
        }
        // Asks for the whole configuration again from offset 0 with "begin". SendTime is stamped
        // before sending, so OnCheckTask measures from this request. The id is reused, so replies
        // still pass OnDataReceived's matching. Frames already in the buffer are left in place.
        private void Restart(object task)
        {
            if (task == null)
                return;
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
                return;
            ITTResourceWorker resourceWorker = null;
            instance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return;
            IFileReceiveBuffer dataBuffer = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;
            INetworkConnector networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return;
            string requestId = resourceWorker.GetResource<string>("RequestId");
            string method = resourceWorker.GetResource<string>("RequestMethod");
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            dataBuffer.SendTime = DateTime.Now;
            JToken container = new JObject();
            container["id"] = requestId;
            container["method"] = method;
            container["cmd"] = "begin";
            container["file_seek"] = 0;
            container["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(container);
            networkConnector.Send(dataBytes);
        }

        // Asks for the chunk at the buffer's current FileSeek with "continue" and stamps SendTime.
        // FileSeek must hold a value or .Value throws; OnCheckTask checks this before calling.
        private void Next(object task)
        {
            if (task == null)
                return;
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
                return;
            ITTResourceWorker resourceWorker = null;
            instance.TryGetObject("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
                return;
            IFileReceiveBuffer dataBuffer = resourceWorker.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;
            INetworkConnector networkConnector = resourceWorker.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return;
            string requestId = resourceWorker.GetResource<string>("RequestId");
            string method = resourceWorker.GetResource<string>("RequestMethod");
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            dataBuffer.SendTime = DateTime.Now;
            JToken container = new JObject();
            container["id"] = requestId;
            container["method"] = method;
            container["cmd"] = "continue";
            container["file_seek"] = dataBuffer.FileSeek.Value;
            container["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(container);
            networkConnector.Send(dataBytes);
        }
    }
}
