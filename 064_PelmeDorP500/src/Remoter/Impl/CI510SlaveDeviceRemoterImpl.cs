/*
 * Adds a slave device under a parent by pulling its configuration from a remote unit over the
 * network in chunks, then saving it to the database. AddDevice builds a task from UI, check,
 * cancel, main and singleton workers. It registers a network connector, the request id and method,
 * and a receive buffer as named task resources. It then sends a "begin" request and waits on an
 * AutoResetEvent handed to the main worker. OnDataReceived appends each binary frame and asks for
 * the next chunk through Next. On a JSON "end" reply it parses the collected XML, looks up the
 * position and serial port lists, may ask the user, and saves the device in a transaction.
 * OnCheckTask resends begin or continue after 12 silent seconds, and OnCancel sends "cancel";
 * every callback reads the shared state back from the task's resources by name.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;

using NLog;
using Newtonsoft.Json.Linq;

using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;

using TorvoLin;
using TorvoLin.Common.TATK;

using PelmeDor.P500.Service;

namespace PelmeDor.P500.Remoter.Impl
{
    /// <summary>
    /// Exposed as a service under the name and interface listed here.
    /// </summary>
    [AppService(
        Names = new string[] { "CI510SlaveDeviceRemoter" },
        Types = new Type[] { typeof(ICI510SlaveDeviceRemoter) })]
    public class CI510SlaveDeviceRemoterImpl : ICI510SlaveDeviceRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        // Used by OnDataReceived to fetch the parent's slave position list and serial port list
        // before the device is saved.
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        // Used only around the DeviceService.AddDevice call, with BeginTransaction, then Commit on
        // success or Rollback on any exception.
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        // Turns the SLAVE node of the received XML into a token; OnDataReceived reads Position,
        // COMPort, Protocol and the TCP and RTU link settings from it.
        [AppResource("RemoteCI510SingleDeviceXmlReader")]
        public ICI510SingleDeviceXmlReader DeviceXmlReader;

        // Converts the LOC nodes found under the CI node into the array stored as LOCList.
        [AppResource("RemoteLOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        // Persists the device from a token holding ParentId plus the request parameters built in
        // OnDataReceived.
        [AppResource("CI510SlaveDeviceService")]
        public ICI510SlaveDeviceService DeviceService;

        // Expects ParentId, NetworkCardId and IPAddress in param; a missing key reads as null. The
        // method returns only after the wait event is signalled, or at once if the task has no
        // lock or no resource worker.
        public void AddDevice(JToken param)
        {
            string ParentId = param.Value<string>("ParentId");
            string NetworkCardId = param.Value<string>("NetworkCardId");
            string IPAddress = param.Value<string>("IPAddress");

            // The callbacks below fetch the workers back from this task by name ("ResourceWorker",
            // "MainWorker", "CheckWorker", "UIWorker"), so they only work on a task built like
            // this one.
            ITTInstance task = new TTInstanceImpl();

            var taskUI = new TTUIWorkerImpl();
            taskUI.OnCreateUI = () => new SlaveDeviceRemoteTaskPage();
            task.AddObject(taskUI);

            var taskCheck = new TTCheckWorkerImpl();
            // The check stays off until the buffer and connector are registered; it is switched on
            // inside the lock just before the first request goes out.
            taskCheck.Enable = false;
            taskCheck.OnCheck = OnCheckTask;
            // Matches the ErrorCount < 6 limit that OnCheckTask uses to stop resending.
            taskCheck.ErrorMax = 6;
            task.AddObject(taskCheck);

            var taskCancel = new TTCancelWorkerImpl();
            taskCancel.OnCancel = OnCancel;
            task.AddObject(taskCancel);

            var taskMain = new TTMainWorkerImpl();
            task.AddObject(taskMain);

            var taskSingleton = new TTSingletonWorkerImpl();
            // The task holds this instance as its singleton.
            taskSingleton.Singleton = this;
            task.AddObject(taskSingleton);

            // The task must be running before its lock can be fetched. With no lock, the task is
            // shut down and nothing is sent or awaited.
            task.Run();

            var lockObject = TTLockHelper.GetTaskLock(task);
            if (lockObject == null)
            {
                task.Shutdown();
                return;
            }

            // Makes LoggerGUI messages, such as the "adding slave device" text shown later, appear
            // on this task's page.
            LoggerGUI.LoggerGUI = taskUI.TaskUI as ILoggerGUI;

            // isError stays true and mre stays null when no resource worker exists, so the status
            // becomes Error and the method does not wait.
            AutoResetEvent mre = null;
            bool isError = true;
            // OnDataReceived takes the same lock, so a reply that arrives early waits until every
            // resource is registered and the first request has been sent.
            lock (lockObject)
            {
                ITTResourceWorker taskResource = null;
                // TryGetObject leaves taskResource null when the worker is absent, which sends
                // control to the Error branch.
                task.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
                if (taskResource != null)
                {
                    // The connector is given the task and the receive callback, and it sends every
                    // begin, continue and cancel request for this task.
                    var networkConnector = new NetworkConnectorImpl();
                    networkConnector.NetworkCardId = NetworkCardId;
                    networkConnector.RemoteIPAddressString = IPAddress;
                    networkConnector.OnDataReceived = OnDataReceived;
                    networkConnector.Task = task;
                    taskResource.AddResource<INetworkConnector>("NetworkConnector", networkConnector);

                    // OnDataReceived reads ParentId back to query the configuration module and to
                    // fill the token passed to DeviceService.
                    taskResource.AddResource<TTManagedResourceImpl<string>>("ParentId", new TTManagedResourceImpl<string>(ParentId));
                    taskResource.AddResource<TTManagedResourceImpl<string>>("NetworkCardId", new TTManagedResourceImpl<string>(NetworkCardId));

                    // The method and id are stored so that begin, continue and cancel all reuse
                    // them, and incoming frames are accepted only if they carry the same pair.
                    string requestMethod = "sytavik.event.get.config";
                    string requestId = RemoteTaskConstClass.GenerateRequestId();
                    taskResource.AddResource<TTManagedResourceImpl<string>>("RequestMethod", new TTManagedResourceImpl<string>(requestMethod));
                    taskResource.AddResource<TTManagedResourceImpl<string>>("RequestId", new TTManagedResourceImpl<string>(requestId));

                    // The buffer collects frames by file offset. It also holds the SendTime and
                    // ErrorCount that OnCheckTask uses, and the FileSeek that Next sends.
                    var dataBuffer = new FileReceiveBufferImpl();
                    taskResource.AddResource<IFileReceiveBuffer>("DataBuffer", dataBuffer);
                    taskCheck.Enable = true;

                    // The connector must be started before Restart, because Restart sends through
                    // it.
                    networkConnector.Startup();
                    mre = new AutoResetEvent(false);
                    // This thread waits on the same event after releasing the lock.
                    taskMain.ARE = mre;

                    // Sends "begin" with file_seek 0 and stamps SendTime, which starts the
                    // 12-second window that OnCheckTask measures.
                    Restart(task);

                    isError = false;
                }
                if (isError)
                {
                    task.UpdateStatus("Error");
                }
            }

            // The wait happens outside the lock so that the data and check callbacks can take it
            // meanwhile.
            if (mre != null)
            {
                mre.WaitOne();
                mre.Dispose();
            }
        }

        // Returns true when nothing needs doing: a missing task, worker or buffer, or a last send
        // under 12 seconds ago. Otherwise it returns false and resends. Example: last send at
        // 10:00:00, check at 10:00:13 gives 13 s ≥ 12 s, so the result is false and ErrorCount
        // goes from 0 to 1. Once ErrorCount reaches 6, later checks still return false but send
        // nothing.
        private bool OnCheckTask(object task)
        {
            bool result = true;

            if (task == null)
                return result;

            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return result;

            ITTResourceWorker taskResource = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
            if (taskResource == null)
                return result;

            IFileReceiveBuffer dataBuffer = taskResource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return result;

            // With no SendTime recorded, control falls straight through to the failure path.
            if (dataBuffer.SendTime.HasValue)
            {
                DateTime nowTime = DateTime.Now;
                TimeSpan diffTime = nowTime - dataBuffer.SendTime.Value;
                if (diffTime < new TimeSpan(0, 0, 12))
                {
                    return result;
                }
            }

            result = false;

            if (dataBuffer.ErrorCount < 6)
            {
                dataBuffer.ErrorCount++;

                try
                {
                    // No FileSeek means no frame has been stored yet, so the transfer starts over
                    // with "begin". Otherwise it resumes with "continue" from the buffer's offset.
                    if (!dataBuffer.FileSeek.HasValue)
                        Restart(task);
                    else
                        Next(task);
                }
                catch (Exception ex)
                {
                    // A failed resend is only logged; the result stays false.
                    log.Error(ex, "执行任务检查时发生错误");
                }
            }

            return result;
        }

        // Always returns true, whether or not a cancel request could be sent.
        private bool OnCancel(object task)
        {
            if (task == null)
                return true;

            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return true;

            ITTResourceWorker taskResource = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
            if (taskResource == null)
                return true;

            var networkConnector = taskResource.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return true;

            // Reuses the id and method stored by AddDevice so that the remote side can match the
            // cancel to the running transfer.
            var requestId = taskResource.GetResource<string>("RequestId");
            var requestMethod = taskResource.GetResource<string>("RequestMethod");
            // Each request carries a fresh timestamp.
            string requestTimestamp = RemoteTaskConstClass.GenerateTimestamp();

            JToken requestToken = new JObject();
            requestToken["id"] = requestId;
            requestToken["method"] = requestMethod;
            requestToken["cmd"] = "cancel";
            requestToken["time"] = requestTimestamp;
            byte[] requestBytes = RemoteTaskConstClass.ToByteArray(requestToken);
            networkConnector.Send(requestBytes);

            return true;
        }

        // Handles two payloads. A JSON reply carries code and cmd; anything else is tried as a
        // ReceiveFileDataStruct frame. source must be a JToken that supplies IPAddress and
        // NetworkCardId.
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;

            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return;

            // Every worker, the form and the buffer are resolved before the lock is taken; if any
            // is missing, the data is dropped without a status change.
            var lockObject = TTLockHelper.GetTaskLock(taskInstance);
            if (lockObject == null)
                return;

            ITTMainWorker taskWorker = null;
            taskInstance.TryGetObject<ITTMainWorker>("MainWorker", out taskWorker);
            if (taskWorker == null)
                return;

            ITTResourceWorker taskResource = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
            if (taskResource == null)
                return;

            ITTCheckWorker resourceCheck = null;
            taskInstance.TryGetObject<ITTCheckWorker>("CheckWorker", out resourceCheck);
            if (resourceCheck == null)
                return;

            ITTUIWorker taskUI = null;
            taskInstance.TryGetObject<ITTUIWorker>("UIWorker", out taskUI);
            if (taskUI == null)
                return;

            // The task page is used as the owner of the message boxes shown below.
            var taskForm = taskUI.TaskUI as Form;
            if (taskForm == null)
                return;

            IFileReceiveBuffer dataBuffer = taskResource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;

            JToken sourceToken = source as JToken;
            if (sourceToken == null)
                return;

            // Serialises handling with the setup in AddDevice and with other callbacks on this
            // task.
            lock (lockObject)
            {
                string dataJson = null;
                // JSON is tried first; only when the bytes are not JSON are they treated as a file
                // frame.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out dataJson))
                {
                    if (string.IsNullOrEmpty(dataJson))
                        return;

                    JToken resultToken = JObject.Parse(dataJson);
                    if (resultToken == null)
                        return;

                    string resultCode = resultToken.Value<string>("code");
                    string resultCmd = resultToken.Value<string>("cmd");

                    string ParentId = taskResource.GetResource<string>("ParentId");
                    string networkIPAddressStr = sourceToken.Value<string>("IPAddress");

                    // A reply without a code is treated as success, "0".
                    if (string.IsNullOrEmpty(resultCode))
                        resultCode = "0";

                    if (resultCode == "0")
                    {
                        if (resultCmd == "end")
                        {
                            // Turning the check off stops OnCheckTask from resending while the
                            // final data is processed, and the user can no longer cancel.
                            resourceCheck.Enable = false;

                            TTUIHelper.UpdateCanCancel(taskInstance, false);

                            // The frames collected so far, read back as one string holding the
                            // module list XML.
                            string stringLST = dataBuffer.GetDataString();
                            if (string.IsNullOrEmpty(stringLST))
                            {
                                log.Error("无法获取扩展模块列表的字符串");
                            }
                            else
                            {
                                JToken requestParam = new JObject();

                                XmlDocument xmlDocument = new XmlDocument();
                                try
                                {
                                    // A parse failure logs the error, sets status Error and
                                    // returns before anything is saved.
                                    xmlDocument.LoadXml(stringLST);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法解析扩展模块列表");
                                    taskInstance.UpdateStatus("Error");
                                    return;
                                }

                                // These are the defaults. The model branch also assigns "3", so
                                // DeviceType is "3" in every case, and only a name attribute on
                                // CPU changes DeviceTypeName.
                                string deviceTypeStr = "3";
                                string deviceTypeName = "CI510";
                                XmlNode cpuNode = xmlDocument.DocumentElement.SelectSingleNode("CPU");
                                if (cpuNode != null)
                                {
                                    XmlAttribute modelAttribute = cpuNode.Attributes["model"];
                                    if (modelAttribute != null)
                                    {
                                        string model = modelAttribute.Value;
                                        if (model != null)
                                        {
                                            if (model == " CI510")
                                            {
                                                deviceTypeStr = "3";
                                            }
                                        }
                                    }
                                    XmlAttribute nameAttribute = cpuNode.Attributes["name"];
                                    if (nameAttribute != null)
                                    {
                                        string name = nameAttribute.Value;
                                        if (name != null)
                                        {
                                            deviceTypeName = name;
                                        }
                                    }
                                }

                                requestParam["DeviceType"] = deviceTypeStr;
                                requestParam["DeviceTypeName"] = deviceTypeName;

                                // Without a SLAVE node, a converted token or a Position, nothing
                                // is saved, yet the task still ends with Stop.
                                XmlNode slaveNode = xmlDocument.DocumentElement.SelectSingleNode("SLAVE");

                                if (slaveNode != null)
                                {
                                    JToken slaveDeviceToken = DeviceXmlReader.ToView(slaveNode);
                                    if (slaveDeviceToken != null)
                                    {
                                        string slavePositionName = slaveDeviceToken.Value<string>("Position");
                                        string slavePortName = slaveDeviceToken.Value<string>("COMPort");

                                        // Every link field is copied, TCP and serial alike, and
                                        // the IP comes from the source of the reply rather than
                                        // from the XML.
                                        if (!string.IsNullOrEmpty(slavePositionName))
                                        {
                                            requestParam["Protocol"] = slaveDeviceToken.Value<string>("Protocol");

                                            requestParam["PositionName"] = slavePositionName;
                                            requestParam["TCPInterval"] = slaveDeviceToken.Value<string>("Interval");
                                            requestParam["TCPTimeout"] = slaveDeviceToken.Value<string>("TCPTimeout");
                                            requestParam["TCPPort"] = slaveDeviceToken.Value<string>("TCPPort");
                                            requestParam["IPAddress"] = networkIPAddressStr;

                                            requestParam["BaudRate"] = slaveDeviceToken.Value<string>("BaudRate");
                                            requestParam["DataBit"] = slaveDeviceToken.Value<string>("DataBit");
                                            requestParam["CheckBit"] = slaveDeviceToken.Value<string>("CheckBit");
                                            requestParam["StopBit"] = slaveDeviceToken.Value<string>("StopBit");

                                            requestParam["RTUTimeout"] = slaveDeviceToken.Value<string>("RTUTimeout");
                                            requestParam["RTUInterval"] = slaveDeviceToken.Value<string>("RTUInterval");

                                            log.Debug("调用配置模块获取从站设备位置列表");
                                            JArray positionJArray = null;
                                            // positionJArray is read right after Request()
                                            // returns; on error it stays null and the position
                                            // counts as not found.
                                            ServerClient.CreateRequest("/Slave/Position/GetPositionList", ParentId)
                                                .Success((positionListObject) =>
                                                {
                                                    log.Debug("配置模块成功获取从站设备位置列表");
                                                    positionJArray = positionListObject as JArray;
                                                })
                                                .Error((ex) =>
                                                {
                                                    log.Error(ex, "配置模块未能成功获取从站设备位置列表");
                                                })
                                                .Request();

                                            // The position exists when any entry's Name equals the
                                            // slave's Position exactly.
                                            bool isPositionExist = false;
                                            if (positionJArray != null && positionJArray.Count > 0)
                                            {
                                                foreach (JToken positionToken in positionJArray)
                                                {
                                                    string positionName = positionToken.Value<string>("Name");
                                                    if (positionName == slavePositionName)
                                                    {
                                                        isPositionExist = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            // When the position is missing, a modal warning runs
                                            // on the GUI thread through Invoke, which waits for
                                            // the answer. OK continues with the save; Cancel skips
                                            // it, but the status still becomes Stop.
                                            bool isCover = true;
                                            if (!isPositionExist)
                                            {
                                                string PositionExistStr = string.Format(LanguageHelper.Translate("${P500.Remote.Slave.PositionExist}"), slavePositionName);
                                                string WarningMessageText = LanguageHelper.Translate("${P500.MessageType.Warning}");

                                                isCover = false;
                                                GUIStack.RootGUI.Invoke((MethodInvoker)(() =>
                                                {
                                                    if (MessageBox.Show(taskForm, PositionExistStr, WarningMessageText, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                                                    {
                                                        isCover = true;
                                                    }
                                                }));
                                            }

                                            if (isCover)
                                            {
                                                string AddingTaskText = LanguageHelper.Translate("${P500.Remote.Slave.AddingSlaveDevice}");
                                                LoggerGUI.ShowMessage(AddingTaskText);

                                                log.Debug("调用配置模块获取串行端口列表");
                                                JArray portJArray = null;
                                                ServerClient.CreateRequest("/Config/CI510/COM/GetPortList", ParentId)
                                                    .Success((portListObject) =>
                                                    {
                                                        log.Debug("配置模块成功获取串行端口列表");
                                                        portJArray = portListObject as JArray;
                                                    })
                                                    .Error((ex) =>
                                                    {
                                                        log.Error(ex, "配置模块未能成功获取串行端口列表");
                                                    })
                                                    .Request();

                                                // This path is kept when the port list is empty,
                                                // failed to load, or has no entry whose Name equals
                                                // the slave's COMPort.
                                                string portPath = @"ttymxc5";

                                                if (portJArray != null && portJArray.Count > 0)
                                                {
                                                    foreach (JToken portToken in portJArray)
                                                    {
                                                        string portName = portToken.Value<string>("Name");
                                                        if (slavePortName == portName)
                                                        {
                                                            portPath = portToken.Value<string>("Path");
                                                            break;
                                                        }
                                                    }
                                                }

                                                requestParam["Path"] = portPath;

                                                // LOCList is added only when the CI node has at
                                                // least one LOC and the reader returns a non-empty
                                                // array.
                                                XmlNode ciNode = xmlDocument.DocumentElement.SelectSingleNode("CI");
                                                if (ciNode != null)
                                                {
                                                    var locNodeList = ciNode.SelectNodes("LOC");
                                                    if (locNodeList != null && locNodeList.Count > 0)
                                                    {
                                                        JArray locJArray = LOCXmlReader.ToView(locNodeList);
                                                        if (locJArray != null && locJArray.Count > 0)
                                                        {
                                                            requestParam["LOCList"] = locJArray;
                                                        }
                                                    }
                                                }

                                                // The device and its settings are saved in one
                                                // transaction. On any exception everything is rolled
                                                // back and logged, and the task ends with status
                                                // Error.
                                                SqlSession.BeginTransaction();
                                                try
                                                {
                                                    var paramToken = new JObject();
                                                    paramToken["ParentId"] = ParentId;
                                                    // DeviceService receives ParentId in its own token,
                                                    // separate from the device parameters.
                                                    DeviceService.AddDevice(paramToken, requestParam);
                                                    SqlSession.Commit();
                                                }
                                                catch (Exception ex)
                                                {
                                                    SqlSession.Rollback();
                                                    log.Error(ex, "错误：无法添加扩展模块列表");
                                                    taskInstance.UpdateStatus("Error");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Stop is reached after "end" unless saving the device failed.
                            taskInstance.UpdateStatus("Stop");
                        }
                        else
                        {
                            // Any command other than "end" that arrives with code "0" ends the
                            // task with Error.
                            log.Error("无法识别的命令: Cmd: " + resultCmd);
                            taskInstance.UpdateStatus("Error");
                        }
                    } 
                    else {
                        // A non-zero code shows an error box through BeginInvoke, which does not
                        // wait, and sets status Error at once.
                        log.Error("扩展模块列表获取失败: 错误码: Code: " + resultCode);

                        string ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");
                        string FileErrorText = LanguageHelper.Translate("${P500.Remote.Slave.GetSlaveDeviceError}");

                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                        {
                            MessageBox.Show(taskForm, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        taskInstance.UpdateStatus("Error");

                    }
                }
                else
                {
                    object dataObject = null;
                    // Receiving a frame turns the check back on, so a stalled transfer is resent
                    // after 12 seconds.
                    if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(ReceiveFileDataStruct), out dataObject))
                    {
                        resourceCheck.Enable = true;

                        ReceiveFileDataStruct dataStruct = (ReceiveFileDataStruct)dataObject;
                        if (dataStruct == null)
                            return;

                        if (sourceToken == null)
                            return;

                        string networkCardId = taskResource.GetResource<string>("NetworkCardId");
                        string requestId = taskResource.GetResource<string>("RequestId");
                        string requestMethod = taskResource.GetResource<string>("RequestMethod");

                        string sourceNetworkCardId = sourceToken.Value<string>("NetworkCardId");
                        string sourceRequestId = dataStruct.RequestId;
                        string sourceRequestMethod = dataStruct.RequestMethod;

                        // Frames from another network card, request id or method are ignored, and
                        // nothing is sent in reply.
                        if (sourceNetworkCardId != networkCardId)
                            return;

                        if (sourceRequestId != requestId)
                            return;

                        if (sourceRequestMethod != requestMethod)
                            return;

                        // Keeps only the first BufSize bytes of the frame buffer; for example, a
                        // 1024-byte buffer with BufSize 300 stores 300 bytes at FileSeek. Next
                        // then asks for the following chunk using the buffer's FileSeek.
                        dataBuffer.AddFrame(dataStruct.FileSeek, dataStruct.Buffer.Skip(0).Take(dataStruct.BufSize).ToArray());

                        Next(task);
                    }
                }
            }
        }

        // Asks the remote side to send from offset 0. SendTime is refreshed, but the buffer's
        // frames, FileSeek and ErrorCount are left as they are.
        private void Restart(object task)
        {
            if (task == null)
                return;

            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return;

            ITTResourceWorker taskResource = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
            if (taskResource == null)
                return;

            IFileReceiveBuffer dataBuffer = taskResource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;

            var networkConnector = taskResource.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return;

            var requestId = taskResource.GetResource<string>("RequestId");
            var requestMethod = taskResource.GetResource<string>("RequestMethod");
            string requestTimestamp = RemoteTaskConstClass.GenerateTimestamp();

            // The timestamp is set before sending, so the 12-second window in OnCheckTask counts
            // from this request.
            dataBuffer.SendTime = DateTime.Now;

            JToken requestToken = new JObject();
            requestToken["id"] = requestId;
            requestToken["method"] = requestMethod;
            requestToken["cmd"] = "begin";

            requestToken["file_seek"] = 0;
            requestToken["time"] = requestTimestamp;
            byte[] requestBytes = RemoteTaskConstClass.ToByteArray(requestToken);
            networkConnector.Send(requestBytes);
        }

        // Asks for the next chunk from dataBuffer.FileSeek. Callers must ensure it has a value:
        // OnCheckTask checks HasValue, and OnDataReceived calls this only after AddFrame.
        // Otherwise .Value throws InvalidOperationException.
        private void Next(object task)
        {
            if (task == null)
                return;

            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return;

            ITTResourceWorker taskResource = null;
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out taskResource);
            if (taskResource == null)
                return;

            IFileReceiveBuffer dataBuffer = taskResource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (dataBuffer == null)
                return;

            var networkConnector = taskResource.GetResource<INetworkConnector>("NetworkConnector");
            if (networkConnector == null)
                return;

            var requestId = taskResource.GetResource<string>("RequestId");
            var requestMethod = taskResource.GetResource<string>("RequestMethod");
            string requestTimestamp = RemoteTaskConstClass.GenerateTimestamp();

            // Refreshing SendTime gives each continue request its own 12 seconds before the check
            // resends it.
            dataBuffer.SendTime = DateTime.Now;

            JToken requestToken = new JObject();
            requestToken["id"] = requestId;
            requestToken["method"] = requestMethod;
            requestToken["cmd"] = "continue";
            requestToken["file_seek"] = dataBuffer.FileSeek.Value;
            requestToken["time"] = requestTimestamp;
            byte[] requestBytes = RemoteTaskConstClass.ToByteArray(requestToken);
            networkConnector.Send(requestBytes);
        }
    }
}
