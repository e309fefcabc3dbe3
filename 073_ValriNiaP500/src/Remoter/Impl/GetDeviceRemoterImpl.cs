/*
 * Requests a device's module configuration as a chunked transfer over a chosen network card and
 * turns the collected XML into a JSON view tree. GetDevice builds a task from UI, check and main
 * workers, stores the connector, request identity and receive buffer as main-worker resources,
 * sends a begin request and then blocks on an AutoResetEvent. OnDataReceived appends each binary
 * frame to the buffer and asks for the next one through Next, and on the JSON end message parses
 * the buffered XML into TaskResult. OnCheckTask resends begin or continue after 12 seconds without
 * progress, up to six times, and OnCancel sends a cancel message under the same request id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;
using System.Windows.Forms;
using System.Xml;
using ValriNia.P500.XML;
using System.Runtime.InteropServices.ComTypes;
using System.Dynamic;

namespace ValriNia.P500.Remoter.Impl
{
    [AppService(Name = "GetDeviceRemoter", Type = typeof(IGetDeviceRemoter))]
    public class GetDeviceRemoterImpl : IGetDeviceRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();



        /// <summary>
        /// Injected through AppResource; used only to translate the titles and texts of the error
        /// dialogs.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Its RootGUI is the control whose thread shows every error dialog.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Turns the root element of the received XML into the JSON tree returned by GetDevice.
        /// </summary>
        [AppResource("DeviceXmlReader")]
        public IDeviceXmlReader DeviceXmlReader;

        /// <summary>
        /// 获取远端模块列表任务
        /// </summary>
        public JToken GetDevice(JToken param)
        {
            log.Debug("获取设备的详细信息...");

            // DeviceType may be absent; OnDataReceived then infers it from the received XML.
            var networkCardId = param.Value<string>("NetworkCardId");
            var ipaddress = param.Value<string>("IPAddress");
            var deviceType = param.Value<string>("DeviceType");

            var ti = new TTInstanceImpl();

            ITTUIWorker tu = new TTUIWorkerImpl();
            tu.Enable = true;
            tu.OnCreateUI = () =>
            {
                return new GetDeviceRemoteTaskPage();
            };

            ti.UIWorker = tu;


            ITTCheckWorker tc = new TTCheckWorkerImpl();
            // Kept disabled until the connector and buffer are registered below, because the check
            // callback resends through those resources.
            tc.Enable = false;
            tc.OnCheck = OnCheckTask;
            tc.OnError = OnError;
            // ErrorMax 6 and Interval 12 match the retry count and the seconds hard-coded in
            // OnCheckTask.
            tc.ErrorMax = 6;
            tc.Interval = 12;  //消息超时时间

            ti.CheckWorker = tc;

            ITTMainWorker tm = new TTMainWorkerImpl();
            // Handed to the main worker; nothing in this class sets it, so the wait below ends
            // only when the task framework signals it.
            var are = new AutoResetEvent(false);
            tm.ARE = are;
            tm.OnCancel = OnCancel;

            ti.MainWorker = tm;

            // The task runs before its resources are added; any callback that finds a resource
            // missing just returns.
            ti.Run();

            tm.AddResource("NetworkCardId", networkCardId);

            // Id and method are stored so every outgoing message carries them and every incoming
            // frame can be matched against them.
            var requestMethod = "sytavik.event.get.config";
            var requestID = RemoteTaskConstClass.GenerateRequestId();
            tm.AddResource("RequestMethod", requestMethod);
            tm.AddResource("RequestId", requestID);
            tm.AddResource("DeviceType", deviceType);

            var nc = new NetworkConnectorImpl();
            nc.NetworkCardId = networkCardId;  // 强制指定需要使用的网卡
            nc.RemoteIPAddressString = ipaddress;

            nc.OnDataReceived = OnDataReceived;
            // Ties the connector to this task instance; OnDataReceived reads all its state through
            // the task it is given.
            nc.Task = ti;


            nc.Startup();

            tm.AddResource("NetworkConnector", nc);

            // Collects frames by file offset and holds SendTime, ErrorCount and FileSeek, which
            // drive the timeout retries.
            var buffer = new FileReceiveBufferImpl();
            tm.AddResource("DataBuffer", buffer);

            tc.Enable = true;

            // Sends begin from offset 0 and stamps SendTime, which starts the first 12-second
            // window.
            Restart(ti);   //启动超时检查

            are.WaitOne();
            are.Dispose();
            are = null;


            // TaskResult is set only on a successful end message; on other endings this returns
            // whatever the main worker already held, or null if that is not a JToken.
            return tm.TaskResult as JToken;
        }



        /// <summary>
        /// Returns true while the last request is inside its 12-second window and false once it has
        /// timed out or was never stamped. On timeout, while ErrorCount is below 6, it counts the
        /// attempt and resends. Example: sent at t=0 s, checked at t=13 s gives 13 s ≥ 12 s,
        /// ErrorCount goes from 0 to 1 and a new request resets SendTime.
        /// </summary>
        bool OnCheckTask(object task)
        {
            // A missing task, worker or buffer counts as handled, so an incomplete task is not
            // reported as timed out.
            bool isHandled = true;

            if (task == null) goto Outbound;
            ITTInstance _task = task as ITTInstance;
            if (_task == null) goto Outbound;
            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null) goto Outbound;

            var receiveBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;
            if (receiveBuffer == null) goto Outbound;

            if (receiveBuffer.SendTime != null)
            {
                var SendTimeSpan = DateTime.Now - receiveBuffer.SendTime.Value;
                TimeSpan TimeOut = new TimeSpan(0, 0, 12);
                if (SendTimeSpan >= TimeOut)
                {
                    isHandled = false;
                    // After six retries ErrorCount stays at 6 and nothing more is sent, but the
                    // method keeps returning false.
                    if (receiveBuffer.ErrorCount < 6)
                    {
                        receiveBuffer.ErrorCount++;
                        try
                        {
                            // With no known offset the transfer restarts from zero; otherwise Next
                            // resumes from the stored offset.
                            if (receiveBuffer.FileSeek == null)
                            {
                                Restart(task);
                            }
                            else
                            {
                                Next(task);
                            }
                        }
                        catch (Exception exp)
                        {
                            // A failing resend is logged and swallowed, so the exception does not
                            // escape the check callback.
                            log.Error(exp, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // No send time recorded is treated as a timeout and retried at once.
                isHandled = false;
                if (receiveBuffer.ErrorCount < 6)
                {
                    receiveBuffer.ErrorCount++;
                    try
                    {
                        if (receiveBuffer.FileSeek == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Next(task);
                        }
                    }
                    catch (Exception exp)
                    {
                        log.Error(exp, "执行任务检查时发生错误");
                    }
                }
            }

            return isHandled;

        Outbound:

            return isHandled;
        }

        /// <summary>
        /// Assigned as the check worker's error callback; shows a translated timeout dialog owned
        /// by the task's form. BeginInvoke queues the MessageBox onto the thread that owns the root
        /// GUI and returns without waiting for the user.
        /// </summary>
        void OnError(object task)
        {
            if (task == null) goto Outbound;
            ITTInstance _task = task as ITTInstance;
            if (_task == null) goto Outbound;
            ITTUIWorker uiWorker = _task.UIWorker;
            if (uiWorker == null) goto Outbound;

            var form = uiWorker.TaskUI as Form;
            if (form == null) goto Outbound;

            string MessageText;

            string Title = LanguageHelper.Translate("${P500.MessageType.Error}");
            MessageText = LanguageHelper.Translate("${P500.GetDeviceTimeout}");
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(form, MessageText, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));

            return;

        Outbound:

            return;
        }

        /// <summary>
        /// Sends a cancel message with the running request's id and method so the device can match
        /// it; returns true even when a resource is missing and nothing was sent.
        /// </summary>
        bool OnCancel(object task)
        {
            if (task == null) goto Outbound;
            ITTInstance baseTask = task as ITTInstance;
            if (baseTask == null) goto Outbound;
            ITTMainWorker mainWorker = baseTask.MainWorker;
            if (mainWorker == null) goto Outbound;
            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null) goto Outbound;

            var requestId = mainWorker.GetResource("RequestId") as string;
            var requestMethod = mainWorker.GetResource("RequestMethod") as string;
            var time = RemoteTaskConstClass.GenerateTimestamp();

            JToken Data = new JObject();
            Data["id"] = requestId;
            Data["method"] = requestMethod;
            Data["cmd"] = "cancel";
            Data["time"] = time;

            var dataBytes = RemoteTaskConstClass.ToByteArray(Data);

            networkConnector.Send(dataBytes);

        Outbound:
            return true;
        }

        /// <summary>
        /// Handles each incoming packet. JSON packets are control messages: code 0 with cmd end
        /// finishes the transfer, anything else stops the task. Other packets are tried as
        /// ReceiveFileDataStruct frames, checked against this request, stored, and answered with a
        /// continue request.
        /// </summary>
        void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null) goto Outbound;
            ITTInstance baseTask = task as ITTInstance;
            if (baseTask == null) goto Outbound;
            ITTMainWorker mainWorker = baseTask.MainWorker;
            if (mainWorker == null) goto Outbound;
            ITTCheckWorker checkWorker = baseTask.CheckWorker;
            if (checkWorker == null) goto Outbound;

            ITTUIWorker uiWorker = baseTask.UIWorker;
            if (uiWorker == null) goto Outbound;

            // The task UI must be both an ITTUI, for progress and the cancel flag, and a Form, as
            // dialog owner; otherwise the packet is dropped.
            ITTUI ttUI = uiWorker.TaskUI as ITTUI;
            if (ttUI == null) goto Outbound;

            var form = uiWorker.TaskUI as Form;
            if (form == null) goto Outbound;

            var receiveBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;
            if (receiveBuffer == null) goto Outbound;

            // source carries the connector's own NetworkCardId and IPAddress, which are compared
            // with the request and copied into the result.
            JToken taskResult = source as JToken;
            if (taskResult == null) goto Outbound;

            var taskLock = mainWorker.TaskLock;
            if (taskLock == null) goto Outbound;

            // Packets handled here are serialized with each other and with any other code holding
            // the main worker's TaskLock.
            lock (taskLock)
            {
                string jsonString = null;
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
                {
                    // goto Inbound leaves the lock block normally, so the lock is released.
                    if (string.IsNullOrEmpty(jsonString)) goto Inbound;

                    JToken res = JObject.Parse(jsonString);
                    if (res == null)
                    {
                        goto Inbound;
                    }
                    string deviceType = mainWorker.GetResource("DeviceType") as string;

                    var remoteNetworkCardId = taskResult.Value<string>("NetworkCardId");
                    var remoteIPAddressString = taskResult.Value<string>("IPAddress");

                    var ercode = res.Value<string>("code");    //固定返回值
                    var cmd = res.Value<string>("cmd");//固定返回值
                    var parentId = mainWorker.GetResource("ParentId") as string;

                    // A missing or empty code counts as success.
                    if (string.IsNullOrEmpty(ercode)) ercode = "0";
                    if (ercode == "0")
                    {
                        if (cmd == "end")
                        {
                            // Stops timeout retries and cancelling before the result is built, and
                            // sets progress to full.
                            checkWorker.Enable = false;
                            ttUI.CanCancle = false;
                            ttUI.OnProgress(1.0f);

                            var module_list = receiveBuffer.GetDataString();
                            if (string.IsNullOrEmpty(module_list))
                            {
                                log.Error($"无法获取扩展模块列表的字符串");
                            }
                            else
                            {
                                if (module_list == null || module_list.Length < 1) goto SetResult;

                                XmlDocument doc = new XmlDocument();
                                try
                                {
                                    doc.LoadXml(module_list);
                                }
                                catch (XmlException exp)
                                {
                                    log.Error(exp, "扩展模块列表的XML格式无效");
                                    // Invalid XML leaves TaskResult unset but still stops the
                                    // task.
                                    goto SetResult;
                                }

                                XmlNode root = doc.DocumentElement;
                                if (root == null) goto SetResult;

                                JToken devTree = new JObject();
                                // With no DeviceType given, PU510 is used, unless the raw text
                                // contains SLAVE, CI or LOC anywhere; this is a plain substring
                                // test, so any element or value containing CI selects CI510.
                                if (string.IsNullOrEmpty(deviceType))
                                {
                                    deviceType = "PU510";

                                    if (module_list.Contains("SLAVE") || module_list.Contains("CI") || module_list.Contains("LOC"))
                                    {
                                        deviceType = "CI510";
                                    }
                                }

                                // Replaces the empty JObject above; if ToView returns null,
                                // TaskResult becomes null.
                                devTree = DeviceXmlReader.ToView(root, deviceType);

                                if (devTree != null)
                                {
                                    //构建节点网卡标识                       
                                    devTree["NetworkCardId"] = remoteNetworkCardId;
                                    devTree["IPAddress"] = remoteIPAddressString;
                                    devTree["DeviceType"] = deviceType;

                                }
                                mainWorker.TaskResult = devTree;
                            }

                    // Every end path, with or without a tree, lands here and stops the task.
                    SetResult:
                            mainWorker.Status = TaskStatusEnum.Stop;
                        }
                        else      //无法识别的命令
                        {
                            // Any code-0 JSON message whose cmd is not end stops the task without
                            // a result.
                            log.Error($"无法识别的命令: Cmd: {cmd}");
                            mainWorker.Status = TaskStatusEnum.Stop;
                        }
                    }
                    else    //发生错误 返回json中代码不为0
                    {
                        // A nonzero code shows the translated error dialog and stops the task
                        // without a result.
                        log.Error($"扩展模块列表获取失败: 错误码: Code: {ercode}");

                        string Title = LanguageHelper.Translate("${P500.MessageType.Error}");
                        string MessageText = LanguageHelper.Translate("${P500.GetDeviceError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, MessageText, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));

                        mainWorker.Status = TaskStatusEnum.Stop;
                    }
                }
                else    //返回json数据不合法
                {
                    ReceiveFileDataStruct data = null;
                    object dataObject = null;
                    // Non-JSON packets are tried as binary frames; packets that are neither are
                    // ignored.
                    if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(ReceiveFileDataStruct), out dataObject))
                    {
                        // Any decoded frame re-enables the timeout check.
                        checkWorker.Enable = true;
                        data = dataObject as ReceiveFileDataStruct;
                        //判断是否为正常数据
                        if (data == null)
                        {
                            goto Inbound;
                        }
                        if (taskResult == null)
                        {
                            goto Inbound;
                        }
                        var networkCardId = mainWorker.GetResource("NetworkCardId") as string;
                        var requestId = mainWorker.GetResource("RequestId") as string;
                        var requestMethod = mainWorker.GetResource("RequestMethod") as string;
                        var remoteNetworkCardId = taskResult.Value<string>("NetworkCardId");
                        var remoteRequestId = data.RequestId;
                        var remoteRequestMethod = data.RequestMethod;

                        // Frames for another card, request id or method are dropped without a
                        // reply, leaving recovery to the timeout check.
                        if (remoteNetworkCardId != networkCardId) goto Inbound;
                        if (remoteRequestId != requestId) goto Inbound;
                        if (remoteRequestMethod != requestMethod) goto Inbound;

                        // Only the first BufSize bytes of the frame's Buffer are stored, at offset
                        // FileSeek.
                        receiveBuffer.AddFrame(data.FileSeek,
                                                data.Buffer.Skip(0).Take(data.BufSize).ToArray());

                        // Example: FileSeek 4096 of FileSize 16384 gives 0.25. Because this is
                        // double division, a FileSize of 0 yields infinity or NaN instead of an
                        // exception.
                        var progress = (data.FileSeek * 1.0) / (data.FileSize * 1.0);
                        float pg = (float)progress;

                        ttUI.OnProgress(pg);

                        // Requests the next chunk from the buffer's FileSeek and restamps
                        // SendTime.
                        Next(task);
                    }
                }
            Inbound:

                return;
            }

        Outbound:

            return;
        }


        /// <summary>
        /// Starts or restarts the transfer by sending begin with file_seek 0 under the stored id
        /// and method; returns silently if the buffer or connector resource is missing.
        /// </summary>
        void Restart(object task)
        {
            if (task == null) goto Outbound;
            ITTInstance _task = task as ITTInstance;
            if (_task == null) goto Outbound;
            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null) goto Outbound;

            var receiveBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;
            if (receiveBuffer == null) goto Outbound;

            var networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null) goto Outbound;

            var requestId = mainWorker.GetResource("RequestId") as string;
            var requestMethod = mainWorker.GetResource("RequestMethod") as string;
            var time = RemoteTaskConstClass.GenerateTimestamp();

            // Stamped before sending, so even a Send that throws leaves a time for the next
            // timeout check to measure from.
            receiveBuffer.SendTime = DateTime.Now;  //重置发送时间

            JToken Data = new JObject();
            Data["id"] = requestId;
            Data["method"] = requestMethod;
            Data["cmd"] = "begin";
            Data["file_seek"] = 0;
            Data["time"] = time;

            var dataBytes = RemoteTaskConstClass.ToByteArray(Data);

            networkConnector.Send(dataBytes);

        Outbound:

            return;
        }
        /// <summary>
        /// Requests continuation from the buffer's current FileSeek; FileSeek.Value throws when it
        /// is null, which OnCheckTask avoids by calling Restart in that case.
        /// </summary>
        void Next(object task)
        {
            if (task == null) goto Outbound;
            ITTInstance _task = task as ITTInstance;
            if (_task == null) goto Outbound;
            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null) goto Outbound;

            var receiveBuffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;
            if (receiveBuffer == null) goto Outbound;

            var networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null) goto Outbound;

            var requestId = mainWorker.GetResource("RequestId") as string;
            var requestMethod = mainWorker.GetResource("RequestMethod") as string;
            var time = RemoteTaskConstClass.GenerateTimestamp();

            receiveBuffer.SendTime = DateTime.Now;  //重置发送时间

            JToken Data = new JObject();
            Data["id"] = requestId;
            Data["method"] = requestMethod;
            Data["cmd"] = "continue";
            Data["file_seek"] = receiveBuffer.FileSeek.Value;
            Data["time"] = time;

            var dataBytes = RemoteTaskConstClass.ToByteArray(Data);

            networkConnector.Send(dataBytes);

        Outbound:

            return;
        }
    }
}
