/*
 * Sends a device configuration, written as XML, to a remote device as a framed file transfer over
 * a network connector, driven by a task instance with UI, check and main workers. UpdateDevice
 * builds the task and stores the connector, request id, method name and send buffer as main-worker
 * resources, which every callback fetches back by string key. It then sends a JSON "begin" command
 * through Restart. OnDataReceived matches each reply to this request and answers it with the next
 * frame through Send, or with the "end" command through SendEnd. OnCheckTask resends after 12
 * seconds of silence, at most 6 times.
 */
namespace ValriNia.P500.Remoter.Impl
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using global::ValriNia.P500.XML;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.UI.Local;
    using NLog;
    using Newtonsoft.Json.Linq;
    using System.Runtime.InteropServices.Expando;
    using System.Diagnostics;
    using System.Xml;
    using ValriNia.Common.TATK;
    using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
    using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;

    /// <summary>
    /// The three public fields below carry resource attributes and are used without null checks, so
    /// they must be set before UpdateDevice or any callback runs.
    /// </summary>
    [AppService(Name = "UpdateDeviceRemoter", Type = typeof(IUpdateDeviceRemoter))]
    public class UpdateDeviceRemoterImpl : IUpdateDeviceRemoter
    {
        /// <summary>
        /// Turns the param token into the XML node whose saved bytes form the transferred payload.
        /// </summary>
        [AppResource("DeviceXmlWriter")]
        public IDeviceXmlWriter DeviceXmlWriter;

        /// <summary>
        /// Resolves the ${...} keys into the titles and texts of every message box shown here.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI is the control whose thread runs every message box, via Invoke or BeginInvoke.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// One static logger, shared by all instances of this class.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 更新设备
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateDevice(JToken param)
        {
            // OnDataReceived compares NetworkCardId with the NetworkCardId of each reply's sender,
            // so it must match what the connector reports for the device.
            string networkCardId = param.Value<string>("NetworkCardId");
            string ip = param.Value<string>("IPAddress");
            string type = param.Value<string>("DeviceType");
            

            /**
             * 任务实例
             */
            ITTInstance ttInstance = new TTInstanceImpl();

            // UI工作者
            ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
            ttUIWorker.Enable = true;
            // The factory creates the task window; TaskUI is read back after Run, both as ITTUI
            // and as Form.
            ttUIWorker.OnCreateUI = () => {
                return new UpdateDeviceRemoteTaskRage();
            };
            ttInstance.UIWorker = ttUIWorker;

            // 检查工作者
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            // Checks start disabled and are enabled only after the payload is loaded and "begin"
            // is sent. ErrorMax 6 and Interval 12 match the 6-retry cap and the 12-second window
            // that OnCheckTask hard-codes.
            checkWorker.Enable = false;
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 12;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;
            ttInstance.CheckWorker = checkWorker;

            // 主任务工作者
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            // OnCancel sends a "cancel" command that reuses this task's request id and method.
            mainWorker.OnCancel = OnCancel;
            ttInstance.MainWorker = mainWorker;

            // 主任务网络连接器
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = ip;
            networkConnector.OnDataReceived = OnDataReceived;
            // Task links the connector to this task instance.
            networkConnector.Task = ttInstance;
            // Every callback looks these resources up by the same string keys, so a key renamed
            // here must also be renamed in every callback.
            mainWorker.AddResource("NetworkConnector", networkConnector);

            // 网卡ID
            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string requestMethod = "sytavik.event.set.config";
            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestId", requestId);
            mainWorker.AddResource("RequestMethod", requestMethod);

            // The buffer starts empty. It is loaded with the XML bytes only after the task has run
            // and the connector has started.
            IFileSendBuffer dataBuffer = new FileSendBufferImpl();
            mainWorker.AddResource("DataBuffer", dataBuffer);

            ttInstance.Run();
            networkConnector.Startup();

            // The cast yields null if TaskUI is not an ITTUI. Cancel stays off until the payload
            // is loaded and "begin" is sent.
            ITTUI ttUI = ttUIWorker.TaskUI as ITTUI;
            if (ttUI != null)
            {
                ttUI.CanCancle = false;
            }


            XmlDocument doc = new XmlDocument();
            doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            XmlNode node = null;
            // A null node sends control to the else branch, which shows an error and ends the task
            // without sending anything.
            node = DeviceXmlWriter.ToNode(doc, null, param);

            if (node != null)
            {
                doc.AppendChild(node);
                MemoryStream outputStream = new MemoryStream();
                outputStream.Seek(0, SeekOrigin.Begin);
                doc.Save(outputStream);
                byte[] buffer = outputStream.ToArray();

                // The 1024 must not exceed the fixed 1024-byte Buffer allocated in Send. CopyTo
                // there throws ArgumentException for any frame whose content is longer.
                dataBuffer.Load(buffer, 1024);
                // With Transmitting false, the first code-0 reply takes the else branch in
                // OnDataReceived, which takes the first frame and sends it.
                dataBuffer.Transmitting = false;


                // "begin" goes out before checks are enabled. From then on OnCheckTask resends
                // "begin" while Frame is still null and no answer has come.
                Restart(ttInstance);
                checkWorker.Enable = true;

                if (ttUI != null)
                {
                    ttUI.CanCancle = true;
                }
            }
            else
            {
                // The error box is shown only when the task UI is a Form. Status is set to 3
                // either way.
                if (ttUIWorker.TaskUI is Form form)
                {
                    string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P500.UpdateDeviceError}");
                    // Invoke runs the modal box on the UI thread and waits, so Status is set only
                    // after the user closes it.
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                mainWorker.Status = 3;
            }
        }

        // 执行任务是否出错
        private bool OnCheckTask(object task)
        {
            // Returns true when nothing has timed out, and also when any needed object or resource
            // is missing. Returns false on a detected timeout, whether or not a resend was made.
            bool successed = true;

            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;


            if (task == null) {
                return successed; 
            }

            ttInstance = task as ITTInstance;
            if (ttInstance == null)
            {
                return successed;
            }

            ttMainWorker = ttInstance.MainWorker;
            if (ttMainWorker == null)
            {
                return successed;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return successed; 
            }

            // Only Send sets SendTime, so it measures the time since the last frame was sent. For
            // example, a frame sent at 10:00:00 has timed out at a check at 10:00:12 (diff 12 s ≥
            // 12 s), but not at 10:00:11.9.
            if (fileSendBuffer.SendTime != null)
            {

                DateTime sendTime = DateTime.Now;

                TimeSpan diff = sendTime - (DateTime)fileSendBuffer.SendTime;
                TimeSpan max = new TimeSpan(0, 0, 12);

                if (diff >= max)
                {
                    successed = false;
                    // ErrorCount values 0 to 5 each lead to an increment and a resend, so at most
                    // 6 resends happen. Nothing in this class resets the count, so later timeouts
                    // only return false.
                    if (fileSendBuffer.ErrorCount < 6)
                    {
                        fileSendBuffer.ErrorCount++;
                        //如果超时并且错误次数小于最大值，则重新发送
                        try
                        {
                            // A null Frame means no frame has been taken yet, so "begin" is
                            // resent. Otherwise the current frame is resent unchanged.
                            if(fileSendBuffer.Frame == null)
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
                            // The exception is logged and swallowed, so the check still returns
                            // false.
                            log.Error(ex, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // No frame sent yet, for example while waiting for the reply to "begin". Every
                // check counts as a failure and resends, within the same 6-attempt cap.
                successed = false;
                if (fileSendBuffer.ErrorCount < 6)
                {
                    fileSendBuffer.ErrorCount++;
                    //如果超时并且错误次数小于最大值，则重新发送
                    try
                    {
                        if (fileSendBuffer.Frame == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Send(task);
                        }
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "执行任务检查时发生错误");
                    }
                }
            }
            return successed;
        }

        // 执行任务出错
        private void OnError(object task)
        {
            if (task == null)
            {
                return;
            }

            var ttInstance = task as ITTInstance;
            if(ttInstance == null)
            {
                return;
            }

            var ttUIWorker = ttInstance.UIWorker;
            if(ttUIWorker == null)
            {
                return;
            }

            // The timeout message needs a Form owner. Without one it is skipped silently.
            Form form = ttUIWorker.TaskUI as Form;
            if(form == null)
            {
                return;
            }

            string title = LanguageHelper.Translate("${P500.MessageType.Error}");
            string message = LanguageHelper.Translate("${P500.UpdateDeviceTimeout}");
            // BeginInvoke queues the box and returns at once, unlike the blocking Invoke used
            // elsewhere.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() => {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// 取消任务
        /// </summary>
        /// <param name="task">任务</param>
        /// <returns>取消结果</returns>
        private bool OnCancel(object task)
        {
            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;
            INetworkConnector connector;
            string requestId;
            string requestMethod;
            string timestamp;

            if (task == null)
            {
                return true;
            }

            ttInstance = task as ITTInstance;
            if(ttInstance == null)
            {
                return true;
            }

            ttMainWorker = ttInstance.MainWorker;
            if (ttMainWorker == null)
            {
                return true;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return true;
            }

            connector = ttMainWorker.GetResource("NetworkConnector") as INetworkConnector;
            requestId = ttMainWorker.GetResource("RequestId") as string;
            requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
            timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // Same shape as the begin and end messages, with cmd "cancel" and file_seek 0.
            JToken jtoken = new JObject();
            jtoken["id"] = requestId;
            jtoken["method"] = requestMethod;
            jtoken["cmd"] = "cancel";
            jtoken["file_seek"] = 0;
            jtoken["file_size"] = fileSendBuffer.FileSize;
            jtoken["md5"] = fileSendBuffer.MD5;
            jtoken["time"] = timestamp;
            byte[] buffer = RemoteTaskConstClass.ToByteArray(jtoken);
            // The connector is not null-checked. A missing NetworkConnector resource makes this
            // line throw.
            connector.Send(buffer);

            return true;
        }

        /// <summary>
        /// 处理接收数据
        /// </summary>
        /// <param name="task">任务</param>
        /// <param name="source">源</param>
        /// <param name="dataBytes">接收数据</param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;
            ITTUIWorker ttUIWorker;
            ITTUI ttUI;
            Form form;


            ttInstance = task as ITTInstance;
            if (ttInstance == null)
            {
                return;
            }

            ttMainWorker = ttInstance.MainWorker;
            if (ttMainWorker == null)
            {
                return;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            ttUIWorker = ttInstance.UIWorker;
            if (ttUIWorker == null)
            {
                return;
            }

            // Processing needs TaskUI to be both an ITTUI and a Form. If it is either one alone,
            // every reply is ignored.
            ttUI = ttUIWorker.TaskUI as ITTUI;
            if (ttUI == null)
            {
                return;
            }

            form = ttUIWorker.TaskUI as Form;
            if(form == null)
            {
                return;
            }

            // source must be a JToken carrying the replying device's NetworkCardId. Anything else
            // is dropped.
            JToken sender = source as JToken;
            if (sender == null)
            {
                return;
            }

            // Replies are handled one at a time under the main worker's TaskLock, so frame
            // advancing does not interleave.
            object locker = ttMainWorker.TaskLock;
            if (locker == null)
            {
                return;
            }

            lock (locker)
            {
                string jsonString = null;
                // Data that TryGetJson rejects is ignored without any error.
                if (!RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
                {
                    return;
                }

                JToken jtoken = JObject.Parse(jsonString);
                if (jtoken == null)
                {
                    return;
                }

                string networkCardId = ttMainWorker.GetResource("NetworkCardId") as string;
                string requestId = ttMainWorker.GetResource("RequestId") as string;
                string requestMethod = ttMainWorker.GetResource("RequestMethod") as string;

                string deviceNetworkCardId = sender.Value<string>("NetworkCardId");
                string responseId = jtoken.Value<string>("id");
                string responseMethod = jtoken.Value<string>("method");
                int code = jtoken.Value<int>("code");

                // A reply from another card, another request id or another method is dropped
                // silently, so replies to other tasks cannot advance this one.
                if(deviceNetworkCardId != networkCardId)
                {
                    return;
                }

                if(responseId != requestId)
                {
                    return;
                }

                if(responseMethod != requestMethod )
                {
                    return;
                }


                if (code == 0)
                {
                    // With Transmitting true, a reply advances the transfer only if its file_seek
                    // equals the current frame's FileSeek. If frame 2048 is outstanding, a late
                    // ack of 1024 is ignored and a matching 2048 ack sends the next frame. Missing
                    // acks are left to OnCheckTask.
                    if (fileSendBuffer.Transmitting)
                    {
                        long fileSeek = jtoken.Value<long>("file_seek");
                        log.Debug( $"fileSeek={fileSeek}");
                        if (fileSeek
                            == fileSendBuffer.Frame.FileSeek)
                        {
                            if (fileSendBuffer.HasNextFrame()) {
                                fileSendBuffer.GetNextFrame();
                                Send(ttInstance);
                            }
                            else
                            {
                                // When the last frame is acknowledged, "end" is sent, cancel is
                                // disabled, success is shown and the task ends with Status 3.
                                SendEnd(ttInstance);
                                ttUI.CanCancle = false;

                                string message = LanguageHelper.Translate("${P500.UpdateDeviceSuccess}");
                                string title = LanguageHelper.Translate("${P500.MessageType.Info}");
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                                    MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }));
                                ttMainWorker.Status = 3;
                            }
                        }
                    }
                    else
                    {
                        // This is the reply to "begin": the first frame is taken and sent.
                        fileSendBuffer.GetNextFrame();
                        Send(ttInstance);
                    }
                }
                else
                {
                    // Any nonzero code ends the transfer at once, shows the update error, and sets
                    // Status to 3.
                    log.Error("文件传输错误，错误码：" + code);

                    string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P500.UpdateDeviceError}");
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() => {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    ttMainWorker.Status = 3;
                }
            }
        }

        /// <summary>
        /// 重启
        /// </summary>
        /// <param name="task">任务</param>
        private void Restart(object task)
        {
            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;
            INetworkConnector connector;
            string requestId;
            string requestMethod;
            string timestamp;

            if (task == null)
            {
                return;
            }

            ttInstance = task as ITTInstance;
            if (ttInstance == null)
            {
                return;
            }

            ttMainWorker = ttInstance.MainWorker;
            if (ttMainWorker == null)
            {
                return;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            connector = ttMainWorker.GetResource("NetworkConnector") as INetworkConnector;
            requestId = ttMainWorker.GetResource("RequestId") as string;
            requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
            timestamp = RemoteTaskConstClass.GenerateTimestamp();

            // "begin" always carries file_seek 0 plus the whole payload's FileSize and MD5 from
            // the buffer.
            JToken jtoken = new JObject();
            jtoken["id"] = requestId;
            jtoken["method"] = requestMethod;
            jtoken["cmd"] = "begin";
            jtoken["file_seek"] = 0;
            jtoken["file_size"] = fileSendBuffer.FileSize;
            jtoken["md5"] =fileSendBuffer.MD5;
            jtoken["time"] = timestamp;
            byte[] buffer = RemoteTaskConstClass.ToByteArray(jtoken);
            connector.Send(buffer);
        }

        /// <summary>
        /// 重发
        /// </summary>
        /// <param name="task">任务</param>
        private void Send(object task)
        {
            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;
            INetworkConnector connector;
            string requestId;
            string requestMethod;


            if(task == null)
            {
                return;
            }

            ttInstance = task as ITTInstance;
            if(ttInstance == null)
            {
                return;
            }

            ttMainWorker = ttInstance.MainWorker;
            if(ttMainWorker == null)
            {
                return;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if(fileSendBuffer == null)
            {
                return;
            }

            // The connector is not null-checked here, and neither is Frame when it is dereferenced
            // below.
            connector = ttMainWorker.GetResource("NetworkConnector") as INetworkConnector;
            requestId = ttMainWorker.GetResource("RequestId") as string;
            requestMethod = ttMainWorker.GetResource("RequestMethod") as string;

            SendFileDataStruct sendFileData = new SendFileDataStruct();
            sendFileData.RequestMethod = requestMethod;
            sendFileData.RequestId = requestId;
            // Convert.ToInt32 throws OverflowException for a FileSeek above Int32.MaxValue.
            sendFileData.FileSeek = Convert.ToInt32(fileSendBuffer.Frame.FileSeek);
            sendFileData.BufSize = fileSendBuffer.Frame.DataContent.Length;
            // The Buffer is always 1024 bytes, and BufSize gives the real length. A 300-byte last
            // frame gives BufSize 300 followed by 724 zero bytes.
            sendFileData.Buffer = new byte[1024];
            fileSendBuffer.Frame.DataContent.CopyTo(sendFileData.Buffer, 0);

            Type structType = typeof(SendFileDataStruct);
            // Marshal.SizeOf gives the struct's unmanaged size. The struct is copied into
            // unmanaged memory and back into a managed byte array of that size, which is sent as
            // it stands.
            int size = Marshal.SizeOf(structType);
            IntPtr intPtr = Marshal.AllocHGlobal(size);
            byte[] buffer = new byte[size];
            try
            {
                Marshal.StructureToPtr(sendFileData, intPtr, false);
                Marshal.Copy(intPtr, buffer, 0, size);
            }
            finally
            {
                // The unmanaged block is freed even when StructureToPtr or Copy throws.
                Marshal.FreeHGlobal(intPtr);
            }

            // The stamp is set just before sending, which starts the 12-second window that
            // OnCheckTask measures.
            fileSendBuffer.SendTime = DateTime.Now;
            connector.Send(buffer);
        }

        /// <summary>
        /// Sends the "end" command with the same fields as "begin": file_seek 0 plus the payload's
        /// FileSize and MD5. SendTime is not updated and no reply to it is awaited.
        /// </summary>
        private void SendEnd(object task)
        {
            ITTInstance ttInstance;
            ITTMainWorker ttMainWorker;
            IFileSendBuffer fileSendBuffer;
            INetworkConnector connector;
            string requestId;
            string requestMethod;
            string timestamp;

            if (task == null)
            {
                return;
            }

            ttInstance = task as ITTInstance;
            if (ttInstance == null)
            {
                return;
            }

            ttMainWorker = ttInstance.MainWorker;
            if (ttMainWorker == null)
            {
                return;
            }

            fileSendBuffer = ttMainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            connector = ttMainWorker.GetResource("NetworkConnector") as INetworkConnector;
            requestId = ttMainWorker.GetResource("RequestId") as string;
            requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
            timestamp = RemoteTaskConstClass.GenerateTimestamp();

            JToken jtoken = new JObject();
            jtoken["id"] = requestId;
            jtoken["method"] = requestMethod;
            // Only cmd differs from the begin message. id and method still match, so a reply to
            // "end" also passes the filters in OnDataReceived.
            jtoken["cmd"] = "end";
            jtoken["file_seek"] = 0;
            jtoken["file_size"] = fileSendBuffer.FileSize;
            jtoken["md5"] =fileSendBuffer.MD5;
            jtoken["time"] = timestamp;
            byte[] buffer = RemoteTaskConstClass.ToByteArray(jtoken);
            connector.Send(buffer);
        }
    }
}
