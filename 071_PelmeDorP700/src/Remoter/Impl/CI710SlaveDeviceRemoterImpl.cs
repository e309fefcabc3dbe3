/*
 * Fetches a CI710 slave device's configuration from a remote unit in chunks over the network, then
 * stores it as a new device under a given parent. AddDevice builds a task instance from UI, check,
 * cancel, main and singleton workers. Under the task lock it registers the connector, request
 * identity and receive buffer as named resources, sends a "begin" request, and then waits on an
 * AutoResetEvent given to the main worker. Replies reach OnDataReceived, which keeps only packets
 * matching the stored card, method and request id, buffers their data and asks for more with
 * "continue" until "end" arrives. The buffered XML is then parsed, converted, location-checked and
 * saved in one transaction. OnCheckTask re-sends "begin" or "continue" when a reply is 12 seconds
 * overdue, and OnCancel sends "cancel"; all of these read the same shared resources.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PelmeDor.P700.Service;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new String[] { "CI710SlaveDeviceRemoter" },
        Types = new System.Type[] { typeof(ICI710SlaveDeviceRemoter) }
        )]
    public class CI710SlaveDeviceRemoterImpl : ICI710SlaveDeviceRemoter
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        // LanguageHelper, GUIStack and LoggerGUI serve OnDataReceived for translated texts,
        // dialogs and progress messages; AddDevice points LoggerGUI at the task page.
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public IGUIStack GUIStack;

        [AppResource("LoggerGUI")]
        public ILoggerGUIProxy LoggerGUI;

        [AppResource("TransactionSqlSession")]
        public Mimevan.Tools.DataBase.ITransactionSqlSession SqlSession;

        [AppResource("RemoteCI710SingleDeviceXmlReader")]
        public ICI710SingleDeviceXmlReader DeviceXmlReader;

        [AppResource("RemoteCI710SlaveDeviceAdapter")]
        public ICI710SlaveDeviceAdapter DeviceAdapter;

        [AppResource("CI710SlaveDeviceService")]
        public ICI710SlaveDeviceService DeviceService;

        [AppResource("SlaveDeviceRemoterUtils")]
        public ISlaveDeviceRemoterUtils DeviceRemoterUtils;

        // param is expected to carry ParentId, NetworkCardId and IPAddress; a missing key yields
        // null and is passed on unchecked. The call does not return until the reset event is
        // signalled or setup fails.
        public void AddDevice(Newtonsoft.Json.Linq.JToken param)
        {
            var ParentId = param.Value<string>("ParentId");
            var NetworkCardId = param.Value<string>("NetworkCardId");
            var IPAddress = param.Value<string>("IPAddress");

            ITTInstance TTInstance = new TTInstanceImpl();

            var ItemUIWorker = new TTUIWorkerImpl();
            // This page later becomes TaskUI, which is cast to ILoggerGUI here and to Form in
            // OnDataReceived; if either cast fails, messages or replies are dropped.
            ItemUIWorker.OnCreateUI = delegate () { return new SlaveDeviceRemoteTaskPage(); };
            TTInstance.AddObject(ItemUIWorker);

            var ItemCheckWorker = new TTCheckWorkerImpl();
            // Checking stays off until the buffer and connector are registered. ErrorMax 6 matches
            // the six-retry limit that OnCheckTask applies to the buffer's ErrorCount.
            ItemCheckWorker.Enable = false;
            ItemCheckWorker.OnCheck = OnCheckTask;
            ItemCheckWorker.ErrorMax = 6;
            TTInstance.AddObject(ItemCheckWorker);

            var ItemCancelWorker = new TTCancelWorkerImpl();
            ItemCancelWorker.OnCancel = OnCancel;
            TTInstance.AddObject(ItemCancelWorker);

            var ItemMainWorker = new TTMainWorkerImpl();
            TTInstance.AddObject(ItemMainWorker);

            var ItemSingletonWorker = new TTSingletonWorkerImpl();
            ItemSingletonWorker.Singleton = this;
            TTInstance.AddObject(ItemSingletonWorker);

            TTInstance.Run();

            // Without a task lock nothing can be set up safely, so the instance is shut down
            // before any request goes out.
            var LockObject = TTLockHelper.GetTaskLock(TTInstance);
            if (LockObject == null)
            {
                TTInstance.Shutdown();
                return;
            }

            LoggerGUI.LoggerGUI = ItemUIWorker.TaskUI as ILoggerGUI;

            System.Threading.AutoResetEvent ResetEvent = null;

            var b_Status = true;
            lock (LockObject)
            {
                // The do/while(false) block is only a breakable scope. b_Status remains true only
                // when the resource worker is missing, and in that case the task is marked
                // "Error".
                do
                {
                    ITTResourceWorker ResourceWorker = null;
                    TTInstance.TryGetObject("ResourceWorker", out ResourceWorker);
                    if (ResourceWorker == null)
                        break;

                    INetworkConnector Connector = new NetworkConnectorImpl();
                    Connector.NetworkCardId = NetworkCardId;
                    Connector.RemoteIPAddressString = IPAddress;
                    // OnDataReceived treats its task argument as the ITTInstance and its source as
                    // a JToken holding NetworkCardId and IPAddress; data arriving with anything
                    // else is ignored.
                    Connector.OnDataReceived = OnDataReceived;
                    Connector.Task = TTInstance;
                    ResourceWorker.AddResource("NetworkConnector", Connector);

                    var ResourceParentId = new TTManagedResourceImpl<string>(ParentId);
                    ResourceWorker.AddResource("ParentId", ResourceParentId);

                    var ResourceNetworkCardId = new TTManagedResourceImpl<string>(NetworkCardId);
                    ResourceWorker.AddResource("NetworkCardId", ResourceNetworkCardId);

                    // The method name and the request id generated here are fixed for the whole
                    // transfer. Every reply must echo both, and every begin, continue and cancel
                    // request repeats them.
                    var RequestMethodName = "sytavik.event.get.config";
                    var RequestId = RemoteTaskConstClass.GenerateRequestId();

                    var ResourceRequestMethod = new TTManagedResourceImpl<string>(RequestMethodName);
                    ResourceWorker.AddResource("RequestMethod", ResourceRequestMethod);

                    var ResourceRequestId = new TTManagedResourceImpl<string>(RequestId);
                    ResourceWorker.AddResource("RequestId", ResourceRequestId);

                    // The buffer accumulates received frames and also holds the SendTime, FileSeek
                    // and ErrorCount values that drive the timeout retries.
                    IFileReceiveBuffer FileDataBuffer = new FileReceiveBufferImpl();
                    ResourceWorker.AddResource("DataBuffer", FileDataBuffer);

                    // Checking is enabled only after every resource it reads is in place, and
                    // before the connector starts and can deliver replies.
                    ItemCheckWorker.Enable = true;

                    Connector.Startup();

                    // The event is handed to the main worker before the first request is sent, so
                    // it is already in place when replies start arriving.
                    ResetEvent = new System.Threading.AutoResetEvent(false);
                    ItemMainWorker.ARE = ResetEvent;

                    // Sends "begin" with file_seek 0 and stamps SendTime, which starts the
                    // 12-second reply window.
                    Restart(TTInstance);

                    b_Status = false;
                } while (false);
                if (b_Status == true)
                    TTInstance.UpdateStatus("Error");
            }

            // The wait happens outside the lock, so OnDataReceived, which takes the same task
            // lock, can keep processing replies meanwhile.
            if (ResetEvent != null)
            {
                ResetEvent.WaitOne();
                ResetEvent.Dispose();
            }
        }

        // Returns true when there is nothing to check or the reply window is still open, and false
        // whenever a reply is overdue or no request time was recorded. A retry is sent only while
        // ErrorCount is below 6.
        private bool OnCheckTask(object task)
        {
            var b_Continue = true;
            if (task == null)
                return b_Continue;
            var Instance = task as ITTInstance;
            if (Instance == null)
                return b_Continue;

            ITTResourceWorker Resource = null;
            Instance.TryGetObject("ResourceWorker", out Resource);
            if (Resource == null)
                return b_Continue;

            var FileDataBuffer = Resource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (FileDataBuffer == null)
                return b_Continue;

            // Example: SendTime 10:00:00 and now 10:00:12 gives a span of 12 s, which meets the
            // limit and triggers a retry; at 10:00:11 the check passes and returns true.
            if (FileDataBuffer.SendTime.HasValue == true)
            {
                var Now = DateTime.Now;
                var Span = Now - FileDataBuffer.SendTime.Value;
                var TimeLimit = new TimeSpan(0, 0, 12);
                if (Span >= TimeLimit)
                {
                    b_Continue = false;
                    // After six retries the method still returns false but sends nothing further.
                    if (FileDataBuffer.ErrorCount < 6)
                    {
                        FileDataBuffer.ErrorCount += 1;
                        try
                        {
                            // With no FileSeek yet, the transfer restarts from offset 0; with one,
                            // Next resumes from that offset.
                            if (FileDataBuffer.FileSeek.HasValue == false)
                                Restart(task);
                            else
                                Next(task);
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
                // A missing SendTime means no request has been stamped, and it is handled exactly
                // like an expired reply window.
                b_Continue = false;
                if (FileDataBuffer.ErrorCount < 6)
                {
                    FileDataBuffer.ErrorCount += 1;
                    try
                    {
                        if (FileDataBuffer.FileSeek.HasValue == false)
                            Restart(task);
                        else
                            Next(task);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务检查时发生错误");
                    }
                }
            }

            return b_Continue;
        }

        // Always returns true. It sends a "cancel" command carrying the same id and method, when a
        // connector is present, and does not wait for any answer.
        private bool OnCancel(object task)
        {
            if (task == null)
                return true;
            var Instance = task as ITTInstance;
            if (Instance == null)
                return true;

            ITTResourceWorker Resource = null;
            Instance.TryGetObject("ResourceWorker", out Resource);
            if (Resource == null)
                return true;

            var Connector = Resource.GetResource<INetworkConnector>("NetworkConnector");
            if (Connector == null)
                return true;

            var RequestId = Resource.GetResource<string>("RequestId");
            var RequestMethod = Resource.GetResource<string>("RequestMethod");
            var TimeText = RemoteTaskConstClass.GenerateTimestamp();

            Newtonsoft.Json.Linq.JToken json = new Newtonsoft.Json.Linq.JObject();
            json["id"] = RequestId;
            json["method"] = RequestMethod;
            json["cmd"] = "cancel";
            json["time"] = TimeText;

            var bytes = RemoteTaskConstClass.ToByteArray(json);
            Connector.Send(bytes);

            return true;
        }

        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            var Instance = task as ITTInstance;
            if (Instance == null)
                return;

            // Each lookup below must succeed; if any part of the task is missing, the packet is
            // dropped without a status change.
            var LockObject = TTLockHelper.GetTaskLock(Instance);
            if (LockObject == null)
                return;

            ITTMainWorker Worker = null;
            Instance.TryGetObject("MainWorker", out Worker);
            if (Worker == null)
                return;

            ITTResourceWorker Resource = null;
            Instance.TryGetObject("ResourceWorker", out Resource);
            if (Resource == null)
                return;

            ITTCheckWorker ItemCheckWorker = null;
            Instance.TryGetObject("CheckWorker", out ItemCheckWorker);
            if (ItemCheckWorker == null)
                return;

            ITTUIWorker ItemUIWorker = null;
            Instance.TryGetObject("UIWorker", out ItemUIWorker);
            if (ItemUIWorker == null)
                return;
            var GUI = ItemUIWorker.TaskUI as Form;
            if (GUI == null)
                return;

            var FileDataBuffer = Resource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (FileDataBuffer == null)
                return;

            var src_json = source as Newtonsoft.Json.Linq.JToken;
            if (src_json == null)
                return;

            lock (LockObject)
            {
                do
                {
                    Object TempObject = null;
                    // Bytes that do not decode into a FileDataStruct are ignored.
                    var b_Status = RemoteTaskConstClass.TryGetObject(dataBytes, typeof(FileDataStruct), out TempObject);
                    if (b_Status == false)
                        break;
                    if (TempObject == null) break;

                    var PackageData = (FileDataStruct)TempObject;
                    if (PackageData == null) break;

                    var RestNetworkCardId = Resource.GetResource<string>("NetworkCardId");
                    var RestRequestId = Resource.GetResource<string>("RequestId");
                    var RestRequestMethodName = Resource.GetResource<string>("RequestMethod");
                    var RestParentId = Resource.GetResource<string>("ParentId");

                    var SrcNetworkCardId = src_json.Value<string>("NetworkCardId");
                    var SrcIPAddress = src_json.Value<string>("IPAddress");

                    var RecvRequestId = PackageData.RequestId;
                    var RecvMethodName = PackageData.MethodName;

                    // A reply must match the stored network card, method name and request id.
                    // Stale or foreign packets are skipped silently, and the source IP address is
                    // not compared.
                    if (SrcNetworkCardId != RestNetworkCardId) break;
                    if (RecvMethodName != RestRequestMethodName) break;
                    if (RecvRequestId != RestRequestId) break;

                    // Code 0 means the packet carries data; any other code shows an error dialog
                    // and moves the task to "Error".
                    if (PackageData.Code == 0)
                    {
                        // Only the first BufSize bytes are kept. For example, a 1024-byte Buffer
                        // with BufSize 300 stores 300 bytes at this packet's FileSeek.
                        var DataView = PackageData.Buffer.Skip(0).Take(PackageData.BufSize).ToArray();
                        FileDataBuffer.AddFrame(PackageData.FileSeek, DataView);

                        // Checking and cancelling are switched off before the save, so no retry or
                        // cancel request can interleave with it.
                        if (PackageData.Cmd == "end")
                        {
                            ItemCheckWorker.Enable = false;
                            TTUIHelper.UpdateCanCancel(Instance, false);

                            var OperationText = LanguageHelper.Translate("${P700.Remote.Slave.AddingSlaveDevice}");
                            LoggerGUI.ShowMessage(OperationText);

                            // Each break in this block skips the save but still leaves the task in
                            // "Stop"; only a failed XML parse, read or save ends it in "Error".
                            do
                            {
                                // The buffered frames are assembled into the device XML text; an
                                // empty result skips the save.
                                var device_xml_string = FileDataBuffer.GetDataString();
                                if (string.IsNullOrEmpty(device_xml_string))
                                {
                                    log.Error("无法获取CI710从站设备配置的字符串");
                                    break;
                                }
                                var xml_doc = new XmlDocument();
                                try
                                {
                                    xml_doc.LoadXml(device_xml_string);
                                }
                                catch (Exception ex)
                                {
                                    var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                    // BeginInvoke posts the dialog to the root GUI's thread and
                                    // does not wait for it to close.
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate ()
                                    {
                                        MessageBox.Show(GUI, ex.Message, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }));
                                    Instance.UpdateStatus("Error");
                                    // Returning here skips the "Stop" update, so the task ends in
                                    // "Error".
                                    return;
                                }
                                var DeviceNode = xml_doc.DocumentElement;

                                Newtonsoft.Json.Linq.JToken device = null;
                                try
                                {
                                    // A null view leaves the loop without saving; an exception
                                    // thrown by the reader or the adapter ends the task in
                                    // "Error".
                                    var deviceView = DeviceXmlReader.ToView(DeviceNode);
                                    if (deviceView == null)
                                        break;

                                    device = DeviceAdapter.GetDevice(deviceView);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "错误：无法解析CI710从站设备配置");
                                    Instance.UpdateStatus("Error");
                                    return;
                                }
                                if (device == null)
                                    break;

                                // The device record takes the IP address from the reply's source,
                                // replacing whatever the XML supplied.
                                device["IPAddress"] = SrcIPAddress;

                                var PositionName = device.Value<string>("PositionName");
                                // The parent, the device's PositionName and the form are checked
                                // together; a false result skips the save.
                                var b_Result = DeviceRemoterUtils.JudgeLocation(RestParentId, PositionName, GUI);
                                if (b_Result == false)
                                    break;

                                #region 写入数据库
                                // The model passed to the service carries only the parent id;
                                // every other field comes from the device token.
                                var Model = new Newtonsoft.Json.Linq.JObject();
                                Model["ParentId"] = RestParentId;

                                //事务
                                SqlSession.BeginTransaction();
                                try
                                {
                                    // The commit runs only if AddDevice does not throw; any
                                    // exception rolls the whole insert back and ends the task in
                                    // "Error".
                                    DeviceService.AddDevice(Model, device);

                                    SqlSession.Commit();
                                }
                                catch (Exception ex)
                                {
                                    SqlSession.Rollback();
                                    log.Error(ex, "错误：无法添加CI710从站设备");
                                    var SaveErrorText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate ()
                                    {
                                        MessageBox.Show(GUI, ex.Message, SaveErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }));
                                    Instance.UpdateStatus("Error");
                                    return;
                                }
                                #endregion
                            } while (false);

                            // Reached after a successful save or after any break in the block
                            // above.
                            Instance.UpdateStatus("Stop");
                        }
                        else
                            Next(task);
                    }
                    else
                    {
                        // A nonzero Code is logged with its value before the user is told that the
                        // device could not be fetched.
                        log.Error("CI710从站设备获取失败: 错误码: Code: " + PackageData.Code);
                        var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                        var GetDeviceErrorText = LanguageHelper.Translate("${P700.Remote.Slave.GetSlaveDeviceError}");

                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate ()
                        {
                            MessageBox.Show(GUI, GetDeviceErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        Instance.UpdateStatus("Error");
                    }
                } while (false);
            }
        }

        // Asks the remote side to send the configuration again from offset 0. OnCheckTask calls it
        // when no FileSeek exists yet, and AddDevice uses it for the first request.
        private void Restart(object task)
        {
            if (task == null)
                return;
            var Instance = task as ITTInstance;
            if (Instance == null)
                return;

            ITTResourceWorker Resource = null;
            Instance.TryGetObject("ResourceWorker", out Resource);
            if (Resource == null)
                return;

            var FileDataBuffer = Resource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (FileDataBuffer == null)
                return;

            var Connector = Resource.GetResource<INetworkConnector>("NetworkConnector");
            if (Connector == null)
                return;

            var RequestId = Resource.GetResource<string>("RequestId");
            var RequestMethod = Resource.GetResource<string>("RequestMethod");
            var TimeText = RemoteTaskConstClass.GenerateTimestamp();

            // SendTime is stamped before sending, so OnCheckTask measures its 12 seconds from this
            // request.
            FileDataBuffer.SendTime = DateTime.Now;

            Newtonsoft.Json.Linq.JToken json = new Newtonsoft.Json.Linq.JObject();
            json["id"] = RequestId;
            json["method"] = RequestMethod;
            json["cmd"] = "begin";
            json["file_seek"] = 0;
            json["time"] = TimeText;

            var bytes = RemoteTaskConstClass.ToByteArray(json);
            Connector.Send(bytes);
        }

        // Requests the next chunk from the buffer's current FileSeek. FileSeek.Value throws
        // InvalidOperationException when no offset is set; OnCheckTask calls this method only
        // after checking that it is.
        private void Next(object task)
        {
            if (task == null)
                return;
            var Instance = task as ITTInstance;
            if (Instance == null)
                return;

            ITTResourceWorker Resource = null;
            Instance.TryGetObject("ResourceWorker", out Resource);
            if (Resource == null)
                return;

            var FileDataBuffer = Resource.GetResource<IFileReceiveBuffer>("DataBuffer");
            if (FileDataBuffer == null)
                return;

            var Connector = Resource.GetResource<INetworkConnector>("NetworkConnector");
            if (Connector == null)
                return;

            var RequestId = Resource.GetResource<string>("RequestId");
            var RequestMethod = Resource.GetResource<string>("RequestMethod");
            var TimeText = RemoteTaskConstClass.GenerateTimestamp();

            FileDataBuffer.SendTime = DateTime.Now;

            Newtonsoft.Json.Linq.JToken json = new Newtonsoft.Json.Linq.JObject();
            json["id"] = RequestId;
            json["method"] = RequestMethod;
            json["cmd"] = "continue";
            // The remote side is asked to continue from the offset the buffer reports, rather than
            // from 0 as in Restart.
            json["file_seek"] = FileDataBuffer.FileSeek.Value;
            json["time"] = TimeText;

            var bytes = RemoteTaskConstClass.ToByteArray(json);
            Connector.Send(bytes);
        }
    }


}
