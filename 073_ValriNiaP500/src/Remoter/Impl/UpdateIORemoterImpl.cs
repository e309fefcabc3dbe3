/*
 * Sends an XML description of the chosen LOC modules to a remote device in frames over a network
 * connector and reports the outcome in a task window. UpdateIO builds the task with its UI, check
 * and main workers, stores the connector, request id, method and send buffer as named resources on
 * the main worker, and sends a begin command. Replies reach OnDataReceived, which walks the buffer
 * frame by frame with Send and closes with SendEnd. OnCheckTask resends begin or the current frame
 * when replies stop, OnError shows a timeout box and OnCancel sends a cancel command. Every
 * callback fetches its state back from the task's resources by the same string keys.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;
using ValriNia.P500.XML;

namespace ValriNia.P500.Remoter.Impl
{
    /// <summary>
    /// In/Out绑定远程任务
    /// </summary>
    [AppService(Name = "UpdateIORemoter", Type = typeof(IUpdateIORemoter))]
    public class UpdateIORemoterImpl : IUpdateIORemoter
    {
        /// <summary>
        /// Shared by all instances; used to record retry failures, acknowledged file offsets and
        /// transfer error codes.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        public void UpdateIO(JToken param)
        {
            // A missing NetworkCardId or IPAddress key gives null. LOCList becomes null when the
            // key is missing or is not an array; either value is passed on unchanged.
            string networkCardId = param.Value<string>("NetworkCardId");
            string IPAddress = param.Value<string>("IPAddress");
            JArray LOCList = param["LOCList"] as JArray;
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            // The task window comes from this factory; later code reads it back from TaskUI both
            // as ITTUI, to toggle cancelling, and as Form, to own the message boxes.
            uiWorker.OnCreateUI = () =>
            {
                return new UpdateIORemoterTaskRage();
            };
            task.UIWorker = uiWorker;
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl(); // 异常检查
            // Checking starts switched off and is turned on only after the buffer is loaded and
            // begin has been sent.
            checkWorker.Enable = false; 
            // These match the limit of 6 retries and the 12-second timeout written directly into
            // OnCheckTask, so a change here also has to be made there.
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 12; // 异常检查时间
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;
            task.CheckWorker = checkWorker;
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            mainWorker.OnCancel = OnCancel;
            task.MainWorker = mainWorker;

            // The connector is stored as a resource so that Restart, Send, SendEnd and OnCancel
            // can reach it from the task alone. Its Task property is the same task object the
            // callbacks receive as their first argument.
            INetworkConnector connector = new NetworkConnectorImpl(); // 网络连接器
            connector.NetworkCardId = networkCardId;
            connector.RemoteIPAddressString = IPAddress;
            connector.OnDataReceived = OnDataReceived;
            connector.Task = task;
            mainWorker.AddResource("NetworkConnector", connector);
            // One request id and method serve the whole transfer. Every outgoing command carries
            // them, and OnDataReceived drops any reply that does not match both.
            string requestId = RemoteTaskConstClass.GenerateRequestId(); // 请求ID
            string requestMethod = "sytavik.event.set.io"; // 请求方法
            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestId", requestId);
            mainWorker.AddResource("RequestMethod", requestMethod);
            IFileSendBuffer dataBuffer = new FileSendBufferImpl(); // 数据
            mainWorker.AddResource("DataBuffer", dataBuffer);

            // The task runs and the connector starts before the XML is built, so the window
            // already exists when cancelling is turned off just below.
            task.Run();
            connector.Startup();
            ITTUI ui = uiWorker.TaskUI as ITTUI;
            if (ui != null)
            {
                // Cancelling stays off while the buffer is still empty and is turned back on only
                // after begin has been sent.
                ui.CanCancle = false;
            }
            // 保存XML文件到内存
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

            // 根节点
            XmlElement rootElement = xmlDocument.CreateElement("Root_Node");
            xmlDocument.AppendChild(rootElement);
            // The CI element carries the model attribute and holds the LOC nodes. It is attached
            // to the root only when at least one node exists.
            XmlNode CINode = xmlDocument.CreateElement("CI");
            XmlAttribute modelAttribute = xmlDocument.CreateAttribute("model");
            modelAttribute.Value = "CI510";
            CINode.Attributes.Append(modelAttribute);
            // LOC节点
            List<XmlNode> xmlNodeList = null;
            xmlNodeList = LOCXmlWriter.ToNode(xmlDocument, null, LOCList);
            // With no LOC node (no module chosen) the error branch shows the error box and sets
            // Status to 3 without sending anything.
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                foreach (XmlNode xmlNode in xmlNodeList)
                {
                    CINode.AppendChild(xmlNode);
                }
                rootElement.AppendChild(CINode);
                MemoryStream xmlStream = new MemoryStream();
                xmlStream.Seek(0, SeekOrigin.Begin);
                xmlDocument.Save(xmlStream);
                // ToArray copies the whole stream content, whatever the current position.
                byte[] xmlByteArray = xmlStream.ToArray();
                // The 1024 passed here matches the fixed 1024-byte Buffer in Send. A frame whose
                // DataContent is longer than that makes the CopyTo in Send throw.
                dataBuffer.Load(xmlByteArray, 1024);
                // With Transmitting false, the first code 0 reply, the answer to begin, fetches
                // the first frame instead of comparing file_seek.
                dataBuffer.Transmitting = false;
                // Restart sends begin without setting SendTime. Until the first data frame goes
                // out, each check therefore counts as a miss and sends begin again.
                Restart(task); // 启动
                checkWorker.Enable = true;
                if (ui != null)
                {
                    ui.CanCancle = true;
                }
            }
            else
            {
                Form form = uiWorker.TaskUI as Form;
                if (form != null)
                {
                    string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P500.UpdateIOError}");
                    // Invoke runs the box on the root GUI thread and blocks here until it is
                    // closed, so Status changes only after the user dismisses it.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                    {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                mainWorker.Status = 3;
            }
        }

        /// <summary>
        /// 是否需要检查，true为需要，false为不需要。
        /// </summary>
        private bool OnCheckTask(object task)
        {
            // Returns true when any link from task to DataBuffer is missing, or when the last
            // frame was sent less than 12 seconds ago. A false result counts as a missed check
            // and, while ErrorCount is below 6, triggers one retry.
            bool result = true;
            if (task == null)
            {
                return result;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return result;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return result;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return result;
            }
            // Example: SendTime 10:00:00 and now 10:00:13 gives 13 s, which is at least 12 s, so
            // the retry runs and ErrorCount goes from 0 to 1. At 10:00:05 nothing is sent and true
            // is returned.
            if (dataBuffer.SendTime.HasValue)
            {
                DateTime now = DateTime.Now;
                TimeSpan timeSpan = now - dataBuffer.SendTime.Value;
                TimeSpan checkSpan = new TimeSpan(0, 0, 12);
                if (timeSpan >= checkSpan)
                {
                    result = false;
                    // The retry runs only for ErrorCount 0 through 5, so at most six retries are
                    // made. After that the method keeps returning false without sending.
                    if (dataBuffer.ErrorCount < 6)
                    {
                        dataBuffer.ErrorCount++;
                        try
                        {
                            // A null Frame means no data frame has been taken yet, so the begin
                            // handshake is repeated instead of resending data.
                            if (dataBuffer.Frame == null)
                            {
                                Restart(task);
                            }
                            else
                            {
                                Send(task);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from the retry are logged and do not reach the check
                            // worker; false is still returned.
                            log.Error(ex, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // Only Send sets SendTime, so while just begin has gone out every check lands here
                // and counts as a miss.
                result = false;
                if (dataBuffer.ErrorCount < 6)
                {
                    dataBuffer.ErrorCount++;
                    try
                    {
                        if (dataBuffer.Frame == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Send(task);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务检查时发生错误");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 执行错误
        /// </summary>
        private void OnError(object task)
        {
            // Shows nothing unless the task has a UI worker whose window is a Form, because that
            // form owns the box.
            if (task == null)
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTUIWorker uiWorker = instance.UIWorker;
            if (uiWorker == null)
            {
                return;
            }
            Form form = uiWorker.TaskUI as Form;
            if (form == null)
            {
                return;
            }
            string title = LanguageHelper.Translate("${P500.MessageType.Error}");
            string message = LanguageHelper.Translate("${P500.UpdateIOTimeout}");
            // BeginInvoke, unlike the other boxes, queues the timeout box and returns at once, so
            // the calling thread does not wait for the user.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate ()
            {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// 执行取消
        /// </summary>
        private bool OnCancel(object task)
        {
            // Returns true on every path, including when the task, worker or buffer cannot be
            // found.
            if (task == null)
            {
                return true;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return true;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return true;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return true;
            }
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string; // 请求ID
            string requestMethod = mainWorker.GetResource("RequestMethod") as string; // 请求方法
            // Built like the begin and end commands, differing only in cmd: file_seek 0, the
            // buffer's total size and MD5, and a fresh timestamp.
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken cancelToken = new JObject();
            cancelToken["id"] = requestId;
            cancelToken["method"] = requestMethod;
            cancelToken["cmd"] = "cancel";
            cancelToken["file_seek"] = 0;
            cancelToken["file_size"] = dataBuffer.FileSize;
            cancelToken["md5"] = dataBuffer.MD5;
            cancelToken["time"] = timestamp;
            byte[] byteArray = RemoteTaskConstClass.ToByteArray(cancelToken);
            // Only the command is sent; no buffer or task state changes here, and OnDataReceived
            // does not look at cmd.
            connector.Send(byteArray);
            return true;
        }

        /// <summary>
        /// 收到数据
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            // Proceeds only when the task, buffer, window (as both ITTUI and Form) and the sending
            // token are all present. NetworkCardId is read from that token to tell which card the
            // data arrived on.
            if (task == null)
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }
            ITTUIWorker uiWorker = instance.UIWorker;
            if (uiWorker == null)
            {
                return;
            }
            ITTUI ui = uiWorker.TaskUI as ITTUI;
            if (ui == null)
            {
                return;
            }
            Form form = uiWorker.TaskUI as Form;
            if (form == null)
            {
                return;
            }
            JToken sendToken = source as JToken;
            if (sendToken == null)
            {
                return;
            }
            object taskLock = mainWorker.TaskLock;
            if (taskLock == null)
            {
                return;
            }
            // Replies for the same task are handled one at a time under TaskLock, so the frame
            // position moves forward one step per accepted reply.
            lock (taskLock)
            {
                string jsonString = null;
                // Data that TryGetJson rejects is dropped with no message and no state change.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
                {
                    JToken receiveToken = JObject.Parse(jsonString);
                    if (receiveToken == null)
                    {
                        return;
                    }
                    string networkCardId = mainWorker.GetResource("NetworkCardId") as string;
                    string requestId = mainWorker.GetResource("RequestId") as string; // 请求ID
                    string requestMethod = mainWorker.GetResource("RequestMethod") as string; // 请求方法
                    string sendNetworkCardId = sendToken.Value<string>("NetworkCardId");
                    string receiveId = receiveToken.Value<string>("id");
                    string receiveMethod = receiveToken.Value<string>("method");
                    // Value<int> yields 0 when the code key is missing, so a reply without a code
                    // counts as success.
                    int code = receiveToken.Value<int>("code");
                    // A reply from another network card, or for another id or method, is ignored
                    // and leaves the transfer untouched.
                    if (sendNetworkCardId != networkCardId)
                    {
                        return;
                    }
                    if (receiveId != requestId)
                    {
                        return;
                    }
                    if (receiveMethod != requestMethod)
                    {
                        return;
                    }
                    if (code == 0)
                    {
                        // While transmitting, a success reply must echo the current frame's
                        // FileSeek. Example with 1024-byte frames: after the frame at 2048 is
                        // sent, a reply of 2048 moves on to the frame at 3072, while a reply of
                        // 1024 is ignored and the resend is left to OnCheckTask.
                        if (dataBuffer.Transmitting)
                        {
                            long fileSeek = receiveToken.Value<long>("file_seek");
                            log.Debug($"fileSeek={fileSeek}");
                            if (fileSeek == dataBuffer.Frame.FileSeek)
                            {
                                if (dataBuffer.HasNextFrame())
                                {
                                    dataBuffer.GetNextFrame();
                                    Send(instance);
                                }
                                else
                                {
                                    // Once the last frame is acknowledged, end is sent, cancelling
                                    // is turned off and the success box is shown. Invoke keeps
                                    // TaskLock held until the user closes the box; only then is
                                    // Status set to 3.
                                    SendEnd(instance);
                                    ui.CanCancle = false;
                                    string MessageText = LanguageHelper.Translate("${P500.UpdateIOSuccess}");
                                    string InfoMessage = LanguageHelper.Translate("${P500.MessageType.Info}");
                                    GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                                    {
                                        MessageBox.Show(form, MessageText, InfoMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }));
                                    mainWorker.Status = 3;
                                }
                            }
                        }
                        else
                        {
                            // With Transmitting still false, as set before begin, a success reply
                            // takes the first frame and sends it.
                            dataBuffer.GetNextFrame();
                            Send(instance);
                        }
                    }
                    else
                    {
                        // Any nonzero code ends the transfer the same way: it is logged, an error
                        // box is shown, and Status is set to 3 once the box is closed.
                        log.Error("文件传输错误，错误码：" + code.ToString());
                        string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                        string message = LanguageHelper.Translate("${P500.UpdateIOError}");
                        GUIStack.RootGUI.Invoke(new MethodInvoker(delegate ()
                        {
                            MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        mainWorker.Status = 3;
                    }
                }
            }
        }

        /// <summary>
        /// 开始
        /// </summary>
        private void Restart(object task)
        {
            if (task == null)
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string; // 请求ID
            string requestMethod = mainWorker.GetResource("RequestMethod") as string; // 请求方法
            // Sends begin with offset 0, the total file_size and MD5, and a fresh timestamp. It
            // does not touch Frame, ErrorCount or SendTime.
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken beginToken = new JObject();
            beginToken["id"] = requestId;
            beginToken["method"] = requestMethod;
            beginToken["cmd"] = "begin";
            beginToken["file_seek"] = 0;
            beginToken["file_size"] = dataBuffer.FileSize;
            beginToken["md5"] = dataBuffer.MD5;
            beginToken["time"] = timestamp;
            byte[] byteArray = RemoteTaskConstClass.ToByteArray(beginToken); // 转字节型数组
            connector.Send(byteArray);
        }

        /// <summary>
        /// 发送
        /// </summary>
        private void Send(object task)
        {
            if (task == null)
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }
            // Requires a current Frame: OnDataReceived fetches one with GetNextFrame just before
            // calling, and OnCheckTask calls only after checking Frame is not null.
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string; // 请求ID
            string requestMethod = mainWorker.GetResource("RequestMethod") as string; // 请求方法
            SendFileDataStruct dataStruct = new SendFileDataStruct();
            dataStruct.RequestMethod = requestMethod;
            dataStruct.RequestId = requestId;
            // Convert.ToInt32 throws OverflowException when the frame offset exceeds int.MaxValue.
            dataStruct.FileSeek = Convert.ToInt32(dataBuffer.Frame.FileSeek);
            // Buffer always holds 1024 bytes, and BufSize tells how many are real data; for
            // example, a final 300-byte frame gives BufSize 300 with the remaining 724 bytes left
            // zero.
            dataStruct.BufSize = dataBuffer.Frame.DataContent.Length;
            dataStruct.Buffer = new byte[1024];
            dataBuffer.Frame.DataContent.CopyTo(dataStruct.Buffer, 0);
            Type type = typeof(SendFileDataStruct);
            // The struct is marshalled into unmanaged memory and copied back out to get its byte
            // layout. The block is freed before sending.
            int size = Marshal.SizeOf(type);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            // fDeleteOld is false because the block was just allocated and holds no earlier
            // structure.
            Marshal.StructureToPtr(dataStruct, ptr, false);
            byte[] byteArray = new byte[size];
            Marshal.Copy(ptr, byteArray, 0, size);
            Marshal.FreeHGlobal(ptr);
            // The timestamp is taken just before sending, and OnCheckTask measures its 12-second
            // timeout from it.
            dataBuffer.SendTime = DateTime.Now;
            connector.Send(byteArray);
        }

        /// <summary>
        /// 发送结束
        /// </summary>
        private void SendEnd(object task)
        {
            if (task == null)
            {
                return;
            }
            ITTInstance instance = task as ITTInstance;
            if (instance == null)
            {
                return;
            }
            ITTMainWorker mainWorker = instance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }
            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string; // 请求ID
            string requestMethod = mainWorker.GetResource("RequestMethod") as string; // 请求方法
            // Sent only after the last frame is acknowledged. Like begin and cancel, it reports
            // file_seek 0 with the total size and MD5, and no reply to it is awaited here.
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken cancelToken = new JObject();
            cancelToken["id"] = requestId;
            cancelToken["method"] = requestMethod;
            cancelToken["cmd"] = "end";
            cancelToken["file_seek"] = 0;
            cancelToken["file_size"] = dataBuffer.FileSize;
            cancelToken["md5"] = dataBuffer.MD5;
            cancelToken["time"] = timestamp;
            byte[] byteArray = RemoteTaskConstClass.ToByteArray(cancelToken);
            connector.Send(byteArray);
        }
    }
}
