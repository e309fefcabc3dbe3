/*
 * Sends an IOC description, received as JSON, to a P700 unit as framed XML over a network
 * connector and tracks the transfer until it ends. UpdateIOC builds a task from UI, check and main
 * workers and stores the connector, card id, request id, request method and send buffer as named
 * resources on the main worker. It then loads the XML bytes into the buffer and sends the first
 * frame. OnCheckTask, OnCancel, OnDataReceived and Send read those resources back from the task
 * they are handed, so the resource names must match the ones set in UpdateIOC. Each matching
 * acknowledgement advances to the next frame, a frame left unanswered for 12 seconds is resent up
 * to 6 times, and Status 3 marks the end, whether successful or failed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using ValriNia.Common.TATK;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// Registered under this name and interface; none of the three AppResource fields below is
    /// assigned in this class, so they are read as already set.
    /// </summary>
    [AppService(
          Name = "UpdateChannelGroupRemoter",
          Type = typeof(IUpdateChannelGroupRemoter))]
    public class UpdateChannelGroupRemoterImpl : IUpdateChannelGroupRemoter
    {
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        [AppResource("IOCXmlWriter")]
        public IIOCXmlWriter IOCXmlWriter;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// param supplies NetworkCardId, IPAddress and an optional IOC token; a missing
        /// NetworkCardId or IPAddress comes back from Value&lt;string&gt; as null and is passed on
        /// unchanged.
        /// </summary>
        public void UpdateIOC(JToken param) {
            string networkCardId = param.Value<string>("NetworkCardId");
            string remoteIPAddressString = param.Value<string>("IPAddress");
            ITTInstance task = new TTInstanceImpl();

            #region Regist UI Module
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            // The page is not built here; the UI worker calls this factory when it needs the task
            // page.
            uiWorker.OnCreateUI = new Func<object>(() =>
            {
                return new UpdateChannelGroupRemoteTaskPage();
            });
            task.UIWorker = uiWorker;
            #endregion

            #region Regist Check Module
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            // The check stays off until the first frame has gone out at the end of this method, so
            // OnCheckTask never runs against a buffer that was never sent.
            checkWorker.Enable = false;
            // ErrorMax 6 and the 12-second Interval match the retry limit and timeout hard-coded
            // in OnCheckTask, so change both places together.
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 10 + 2;
            checkWorker.OnCheck = new Func<object, bool>(OnCheckTask);
            checkWorker.OnError = new Action<object>(OnError);
            task.CheckWorker = checkWorker;
            #endregion

            #region Regist Main Module
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            mainWorker.OnCancel = new Func<object, bool>(OnCancel);
            task.MainWorker = mainWorker;
            #endregion

            #region Connect to P700  
            // The connector keeps the task and calls OnDataReceived with it, which is how replies
            // find this task's resources.
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = remoteIPAddressString;
            networkConnector.OnDataReceived = new Action<object, object, byte[]>(OnDataReceived);
            networkConnector.Task = task;
            networkConnector.RenderUI();
            mainWorker.AddResource("NetworkConnector", networkConnector);
            #endregion

            #region Create request
            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string requestMethod = "sytavik.event.set.io";
            // Card id, request id and method are compared against every reply in OnDataReceived,
            // and the id and method go into every data and cancel packet.
            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestId", requestId);
            mainWorker.AddResource("RequestMethod", requestMethod);
            #endregion

            #region Send request
            IFileSendBuffer dataBuffer = new FileSendBufferImpl();
            mainWorker.AddResource("DataBuffer", dataBuffer);

            // The task and connector start before the payload exists, so cancel is switched off
            // until the first frame has been sent and OnCancel cannot report an empty buffer.
            task.Run();
            networkConnector.Startup();

            ITTUI taskUI = uiWorker.TaskUI as ITTUI;
            if (taskUI != null)
            {
                taskUI.CanCancle = false;
            }
            #endregion

            #region build xml data
            XmlDocument xmldoc = new XmlDocument();
            XmlNode root = xmldoc.CreateElement("Root_Node");
            // With no IOC token, or when ToNode returns null, the document holds only an empty
            // Root_Node element.
            JToken iocToken = param["IOC"];
            if (iocToken != null)
            {
                XmlNode iocNode = this.IOCXmlWriter.ToNode(xmldoc, root, iocToken);
                if (iocNode != null)
                {
                    root.AppendChild(iocNode);
                }
            }
            xmldoc.AppendChild(root);

            byte[] mBytes = P700RemoteTaskManager.GetXmlBytes(xmldoc);
            string inputString = System.Text.Encoding.UTF8.GetString(mBytes);
            #endregion

            // Load receives the XML bytes and 2048; GetNextFrame then selects the first frame,
            // which Send reads through dataBuffer.Frame.
            dataBuffer.Load(mBytes, 2048);
            dataBuffer.Transmitting = false;
            dataBuffer.GetNextFrame();

            // Send must come after GetNextFrame, because it builds the packet from the current
            // frame and stamps SendTime.
            Send(task);
            checkWorker.Enable = true;

            if (taskUI != null)
            {
                taskUI.CanCancle = true;
            }
        }

        /// <summary>
        /// Returns false only when the current frame has waited at least 12 seconds; a missing
        /// task, worker, buffer or SendTime counts as healthy.
        /// </summary>
        private bool OnCheckTask(object task)
        {
            bool succ = true;
            if (task == null) return succ;
            ITTInstance mTask = task as ITTInstance;
            if (mTask == null) return succ;
            ITTMainWorker mainWorker = mTask.MainWorker;
            if (mainWorker == null) return succ;
            IFileSendBuffer dataBuffer
                = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null) return succ;
            if (!dataBuffer.SendTime.HasValue)
            {
                log.Error("无法获取当前包的发送时间");
                return succ;
            }

            DateTime now = DateTime.Now;
            TimeSpan sendSpan = now - dataBuffer.SendTime.Value;
            // Example: a frame sent at t and checked at t+12 s gives a 12-second span, so the
            // check fails, ErrorCount goes from 0 to 1 and the frame is resent, which restarts the
            // window from the new SendTime.
            TimeSpan interval = new TimeSpan(0, 0, (10 + 2));
            if (sendSpan >= interval)
            {
                succ = false;
                // Once ErrorCount reaches 6, later timeouts still return false but no longer
                // resend.
                if (dataBuffer.ErrorCount < 6)
                {
                    dataBuffer.ErrorCount++;
                    Send(task);
                }
            }

            return succ;
        }

        /// <summary>
        /// Shows the timeout message, owned by the task form, and does nothing when no form exists.
        /// </summary>
        private void OnError(object task)
        {
            if (task == null) return;
            ITTInstance mTask = task as ITTInstance;
            if (mTask == null) return;
            ITTMainWorker mainWorker = mTask.MainWorker;
            if (mainWorker == null) return;

            ITTUIWorker uiWorker = mTask.UIWorker;
            if (uiWorker == null) return;

            Form form = uiWorker.TaskUI as Form;
            if (form == null) return;

            string title = LanguageHelper.Translate("${P700.MessageType.Error}");
            string message = LanguageHelper.Translate("${P700.UpdateIOTimeout}");
            // BeginInvoke on the root GUI queues the message box on its UI thread without blocking
            // this callback.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
            {
                MessageBox.Show(form, message, title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// Always returns true; it sends the cancel packet only when the buffer and connector are
        /// both present.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task == null) return true;
            ITTInstance mTask = task as ITTInstance;
            if (mTask == null) return true;
            ITTMainWorker mainWorker = mTask.MainWorker;
            if (mainWorker == null) return true;
            IFileSendBuffer dataBuffer
                = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null) return true;
            INetworkConnector networkConnector
                = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null) return true;

            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod =
                mainWorker.GetResource("RequestMethod") as string;

            #region Send cancel
            // The cancel packet identifies the transfer by method, request id, MD5 and file size,
            // the same values that accompany each data packet.
            byte[] mBytes = P700RemoteTaskManager.GetCancelBytes(
                requestMethod, requestId, dataBuffer.MD5, dataBuffer.FileSize);
            networkConnector.Send(mBytes);
            #endregion

            return true;
        }

        /// <summary>
        /// source is expected to be a JToken carrying the NetworkCardId that received the bytes;
        /// any other type causes the reply to be ignored.
        /// </summary>
        private void OnDataReceived(object task, 
            object source, byte[] dataBytes)
        {
            if (task == null) return;
            ITTInstance mTask = task as ITTInstance;
            if (mTask == null) return;
            ITTMainWorker mainWorker = mTask.MainWorker;
            if (mainWorker == null) return;
            IFileSendBuffer dataBuffer
                = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null) return;
            ITTCheckWorker checkWorker = mTask.CheckWorker;
            if (checkWorker == null) return;
            ITTUIWorker uiWorker = mTask.UIWorker;
            if (uiWorker == null) return;
            ITTUI taskUI = uiWorker.TaskUI as ITTUI;
            if (taskUI == null) return;
            Form form = uiWorker.TaskUI as Form;
            if (form == null) return;

            JToken mSource = source as JToken;
            if (mSource == null) return;

            object lockObj = mainWorker.TaskLock;
            if (lockObj == null) return;
            // Replies handled here are processed one at a time under the task's lock, so two
            // acknowledgements cannot advance the frame together.
            lock (lockObj)
            {
                string receivedJson = null;
                // Bytes that TryGetJson cannot turn into JSON, or that yield an empty string, are
                // dropped without any effect.
                bool bFlag = RemoteTaskConstClass
                                    .TryGetJson(dataBytes, out receivedJson);
                if (bFlag)
                {
                    if (String.IsNullOrEmpty(receivedJson))
                    {
                        return;
                    }

                    JToken receivedJToken = JObject.Parse(receivedJson);
                    if (receivedJToken == null)
                    {
                        return;
                    }
                    string networkCardId
                        = mainWorker.GetResource("NetworkCardId") as string;
                    string requestId
                        = mainWorker.GetResource("RequestId") as string;
                    string requestMethod
                        = mainWorker.GetResource("RequestMethod") as string;

                    string receivedNetworkCardId
                        = mSource.Value<string>("NetworkCardId");
                    string responseId
                        = receivedJToken.Value<string>("id");
                    string responseMethod
                        = receivedJToken.Value<string>("method");
                    int code = receivedJToken.Value<int>("code");
                    // A reply is accepted only if card, method and id all match this request; any
                    // other reply on the same connector is silently ignored.
                    if (receivedNetworkCardId != networkCardId)
                    {
                        return;
                    }

                    if (responseMethod != requestMethod)
                    {
                        return;
                    }

                    if (responseId != requestId)
                    {
                        return;
                    }

                    if (code == 0)
                    {
                        long seek = receivedJToken.Value<long>("file_seek");
                        // Example: the frame at FileSeek 2048 acknowledged with file_seek 2048
                        // advances to the next frame; file_seek 0 for that frame is treated as a
                        // transfer error.
                        if (seek == dataBuffer.Frame.FileSeek)
                        {
                            if (dataBuffer.HasNextFrame())
                            {
                                dataBuffer.GetNextFrame();
                                Send(task);
                            }
                            else
                            {
                                // The last frame has been acknowledged, so status 3 ends the task.
                                mainWorker.Status = 3;
                            }
                        }
                        else
                        {
                            // A position mismatch aborts the transfer: the error is logged and
                            // shown, and status 3 ends the task without retrying.
                            log.Warn("文件传输异常，文件位置无法对应：["
                                + seek + "," + dataBuffer.Frame.FileSeek + "]");

                            string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                            string message = LanguageHelper.Translate("${P700.UpdateIOError}");
                            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                            {
                                MessageBox.Show(form, message, title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }));

                            mainWorker.Status = 3;
                        }
                    }
                    else
                    {
                        // Any nonzero code aborts the transfer the same way as a position
                        // mismatch.
                        log.Error("文件传输错误，错误码："
                            + code);

                        string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                        string message = LanguageHelper.Translate("${P700.UpdateIOError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate()
                        {
                            MessageBox.Show(form, message, title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));

                        mainWorker.Status = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the current frame; when a resource is missing it returns without sending and
        /// without touching SendTime.
        /// </summary>
        private void Send(object task)
        {
            if (task == null) return;
            ITTInstance mTask = task as ITTInstance;
            if (mTask == null) return;
            ITTMainWorker mainWorker = mTask.MainWorker;
            if (mainWorker == null) return;
            IFileSendBuffer dataBuffer
                = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null) return;
            INetworkConnector networkConnector
                = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null) return;

            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod =
                mainWorker.GetResource("RequestMethod") as string;

            string action = "continue";
            // "end" overrides "begin", so a payload whose first frame is also its last is sent as
            // "end"; with frames at 0, 2048 and 4096 the actions are begin, continue, end.
            if (dataBuffer.Frame.FileSeek == 0L)
            {
                action = "begin";
            }
            if (!dataBuffer.HasNextFrame())
            {
                action = "end";
            }

            byte[] mBytes = P700RemoteTaskManager.GetDataBytes(
                dataBuffer.Frame,
                requestMethod, requestId, dataBuffer.MD5, dataBuffer.FileSize,
                action);
            // SendTime is stamped just before sending, so OnCheckTask measures the timeout from
            // this attempt, resends included.
            dataBuffer.SendTime = DateTime.Now;
            networkConnector.Send(mBytes);
        }
    }
}
