/*
 * Fetches a device's extension-module list over the network as a chunked file transfer, driven by
 * a task that has a UI worker, a check worker and a main worker, and blocks the caller on an
 * AutoResetEvent handed to the main worker until the task ends. GetIO registers the network card
 * id, request id, request method, connector and receive buffer as named resources on the main
 * worker, and the callbacks look them up again from the task object they are given. Restart sends
 * a "begin" request at seek 0. Each matching data frame is appended to the buffer and answered by
 * Next with a "continue" at the buffer's seek, while OnCheckTask resends when a reply is overdue.
 * A JSON "end" reply turns the buffered XML into a JArray result and stops the task, and OnCancel
 * sends a "cancel" carrying the same id and method.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;
using ValriNia.P500.XML;

namespace ValriNia.P500.Remoter.Impl
{
    /// <summary>
    /// Registered as the GetIORemoter service behind IGetIORemoter; the three public fields below
    /// are filled by name through AppResource.
    /// </summary>
    [AppService(Name = "GetIORemoter", Type = typeof(IGetIORemoter))]
    public class GetIORemoterImpl : IGetIORemoter
    {
        /// <summary>
        /// Translates the error title and message keys shown in the timeout and error dialogs.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI is used only to queue message boxes through BeginInvoke instead of showing them
        /// on the calling thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Converts the LOC XML nodes of the downloaded file into the JArray returned as the task
        /// result.
        /// </summary>
        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads NetworkCardId and IPAddress from param, starts the transfer task and waits until
        /// it finishes. It returns the main worker's TaskResult as a JToken; this class sets that
        /// result only when the end reply yields at least one parsed module, so errors, timeouts
        /// and empty lists give null unless the worker sets it elsewhere.
        /// </summary>
        public JToken GetIO(JToken param)
        {
            log.Debug("获取设备的详细信息...");

            #region 入参预处理

            string NetworkCardId = param.Value<string>("NetworkCardId");
            string IPAddress = param.Value<string>("IPAddress");

            #endregion

            #region 构建并启动任务

            // The task is started before its resources are added, which is why the check worker is
            // created disabled and only enabled once the connector and buffer exist.
            ITTInstance Task = new TTInstanceImpl();

            #region 初始化任务用户界面工作者

            ITTUIWorker TaskUIWorker = new TTUIWorkerImpl();
            TaskUIWorker.Enable = true;
            TaskUIWorker.OnCreateUI = () => new GetIORemoteTaskPage();
            Task.UIWorker = TaskUIWorker;

            #endregion

            #region 初始化任务检查工作者

            ITTCheckWorker TaskCheckWorker = new TTCheckWorkerImpl();
            TaskCheckWorker.Enable = false;
            TaskCheckWorker.OnCheck = OnCheckTask;
            TaskCheckWorker.OnError = OnError;
            // These match the hard-coded 12-second timeout and the limit of 6 resends inside
            // OnCheckTask.
            TaskCheckWorker.ErrorMax = 6;
            TaskCheckWorker.Interval = 12;
            Task.CheckWorker = TaskCheckWorker;

            #endregion

            #region 初始化任务主流程处理者

            ITTMainWorker TaskMainWorker = new TTMainWorkerImpl();

            // GetIO blocks on this event after the first request is sent; the main worker receives
            // it so the wait can end when the task finishes.
            AutoResetEvent are = new AutoResetEvent(false);
            TaskMainWorker.ARE = are;
            TaskMainWorker.OnCancel = OnCancel;
            Task.MainWorker = TaskMainWorker;

            #endregion

            Task.Run();

            #endregion

            #region 构建网络云Event获取扩展模块列表远程网络任务

            TaskMainWorker.AddResource("NetworkCardId", NetworkCardId);

            // The method and the generated request id go into every begin, continue and cancel
            // command, and incoming frames must carry both to be accepted.
            string RequestMethod = "sytavik.event.get.io";
            string RequestId = RemoteTaskConstClass.GenerateRequestId();

            TaskMainWorker.AddResource("RequestMethod", RequestMethod);
            TaskMainWorker.AddResource("RequestId", RequestId);

            #region 初始化网络连接器

            INetworkConnector NetworkConnector = new NetworkConnectorImpl();

            NetworkConnector.NetworkCardId = NetworkCardId;
            NetworkConnector.RemoteIPAddressString = IPAddress;
            // Received bytes arrive in OnDataReceived with this Task as the first argument, so the
            // callbacks reach the shared resources through it.
            NetworkConnector.OnDataReceived = OnDataReceived;
            NetworkConnector.Task = Task;

            NetworkConnector.Startup();

            #endregion

            TaskMainWorker.AddResource("NetworkConnector", NetworkConnector);

            #region 初始化文件接收缓冲区

            // Collects the frames and carries the transfer state the callbacks share: SendTime of
            // the last request, ErrorCount of resends, and FileSeek of the received data.
            IFileReceiveBuffer DataBuffer = new FileReceiveBufferImpl();

            TaskMainWorker.AddResource("DataBuffer", DataBuffer);

            #endregion

            #endregion

            TaskCheckWorker.Enable = true;

            // Sends the initial "begin" request and stamps SendTime, so the check worker's timeout
            // counts from here.
            Restart(Task);

            are.WaitOne();
            are.Dispose();
            are = null;

            JToken TaskResult = TaskMainWorker.TaskResult as JToken;

            return TaskResult;
        }

        /// <summary>
        /// Returns true while the transfer looks healthy, and also when any needed object is
        /// missing. It returns false when no request time is recorded or the last request is at
        /// least 12 seconds old, and then resends unless six resends have already been counted.
        /// </summary>
        private bool OnCheckTask(object task)
        {
            bool result = true;

            if (task == null)
            {
                return result;
            }
            if (!(task is ITTInstance Task))
            {
                return result;
            }
            if (!(Task.MainWorker is ITTMainWorker MainWorker))
            {
                return result;
            }
            if (!(MainWorker.GetResource("DataBuffer") is IFileReceiveBuffer DataBuffer))
            {
                return result;
            }

            // Example: a request sent at 10:00:00 and checked at 10:00:13 gives a delta of 13 s,
            // which is at least 12 s, so it counts as timed out.
            if (DataBuffer.SendTime.HasValue)
            {
                DateTime now = DateTime.Now;
                TimeSpan delta = now - DataBuffer.SendTime.Value;
                TimeSpan timeout = new TimeSpan(0, 0, 12);

                if (delta >= timeout)
                {
                    result = false;

                    // ErrorCount runs from 0 up to 6, so at most six resends happen. After that
                    // the check still returns false but sends nothing more.
                    if (DataBuffer.ErrorCount < 6)
                    {
                        DataBuffer.ErrorCount++;
                        try
                        {
                            // With no frame received yet the whole request starts over at seek 0;
                            // otherwise Next resumes from the buffer's current seek.
                            if (!DataBuffer.FileSeek.HasValue)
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
                // No send time recorded is treated like a timeout and follows the same resend
                // rule.
                result = false;

                if (DataBuffer.ErrorCount < 6)
                {
                    DataBuffer.ErrorCount++;
                    try
                    {
                        if (!DataBuffer.FileSeek.HasValue)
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

            return result;
        }

        /// <summary>
        /// Shows the translated timeout message over the task's form. It does nothing when the task
        /// has no Form as its UI.
        /// </summary>
        private void OnError(object task)
        {
            if (task == null)
            {
                return;
            }
            if (!(task is ITTInstance Task))
            {
                return;
            }
            if (!(Task.UIWorker is ITTUIWorker UIWorker))
            {
                return;
            }
            if (!(UIWorker.TaskUI is Form form))
            {
                return;
            }

            string title = LanguageHelper.Translate("${P500.MessageType.Error}");
            string message = LanguageHelper.Translate("${P500.GetIOTimeout}");
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// Sends a "cancel" command for the current request id and method when a connector is
        /// registered. It returns true in every case, including when nothing could be sent.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task == null)
            {
                return true;
            }
            if (!(task is ITTInstance Task))
            {
                return true;
            }
            if (!(Task.MainWorker is ITTMainWorker MainWorker))
            {
                return true;
            }
            if (!(MainWorker.GetResource("NetworkConnector") is INetworkConnector NetworkConnector))
            {
                return true;
            }

            string RequestId = MainWorker.GetResource("RequestId") as string;
            string RequestMethod = MainWorker.GetResource("RequestMethod") as string;

            #region 封装并发送取消任务

            string Timestamp = RemoteTaskConstClass.GenerateTimestamp();

            JToken param = new JObject();

            param["id"] = RequestId;
            param["method"] = RequestMethod;
            param["cmd"] = "cancel";
            param["time"] = Timestamp;

            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);

            NetworkConnector.Send(dataBytes);

            #endregion

            return true;
        }

        /// <summary>
        /// Handles two kinds of incoming data: a JSON status reply, which ends the task, and a
        /// binary ReceiveFileDataStruct frame, which carries part of the file. The task UI must be
        /// both an ITTUI and a Form, or the data is ignored.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
            {
                return;
            }
            if (!(task is ITTInstance Task))
            {
                return;
            }
            if (!(Task.MainWorker is ITTMainWorker MainWorker))
            {
                return;
            }
            if (!(Task.CheckWorker is ITTCheckWorker CheckWorker))
            {
                return;
            }
            if (!(Task.UIWorker is ITTUIWorker UIWorker))
            {
                return;
            }
            if (!(UIWorker.TaskUI is ITTUI TaskUI))
            {
                return;
            }
            if (!(UIWorker.TaskUI is Form form))
            {
                return;
            }
            if (!(MainWorker.GetResource("DataBuffer") is IFileReceiveBuffer DataBuffer))
            {
                return;
            }
            if (!(source is JToken remoteinfo))
            {
                return;
            }
            if (!(MainWorker.TaskLock is object Lock))
            {
                return;
            }

            // Taking the main worker's TaskLock makes each received message on this path run one
            // at a time against the shared buffer and task state.
            lock (Lock)
            {
                #region 尝试获取Json结构的字符串

                string dataString = null;
                // JSON is tried first; bytes that do not decode as JSON fall through to frame
                // decoding below.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out dataString))
                {
                    #region 开始确定服务端的返回值

                    if (string.IsNullOrEmpty(dataString))
                    {
                        return;
                    }

                    JToken outParam = JObject.Parse(dataString);

                    if (outParam == null)
                    {
                        return;
                    }

                    string outCode = outParam.Value<string>("code");
                    string outCmd = outParam.Value<string>("cmd");
                    string ParentId = MainWorker.GetResource("ParentId") as string;
                    string IPAddress = remoteinfo.Value<string>("IPAddress");

                    // A reply without a code counts as success, the same as "0".
                    if (string.IsNullOrEmpty(outCode))
                    {
                        outCode = "0";
                    }
                    if (outCode == "0")
                    {
                        // "end" means the file is complete. Checking is turned off so no more
                        // resends go out, cancel is disabled and the progress bar is filled.
                        if (outCmd == "end")
                        {
                            #region 开始解析并请求状态确认

                            CheckWorker.Enable = false;
                            TaskUI.CanCancle = false;
                            TaskUI.OnProgress(1);

                            #region 解析数据

                            // 获取被下载的文件的字符串

                            string fileString = DataBuffer.GetDataString();
                            if (string.IsNullOrEmpty(fileString))
                            {
                                log.Error("无法获取扩展模块列表的字符串");
                            }
                            else
                            {
                                JArray Modules = null;

                                // Only the LOC nodes under the first child of the document element
                                // are read; an empty, malformed or differently shaped document
                                // leaves the result null.
                                XmlNodeList nodes = null;
                                try
                                {
                                    XmlDocument XmlDoc = new XmlDocument();
                                    XmlDoc.LoadXml(fileString);
                                    nodes = XmlDoc.DocumentElement.ChildNodes[0].SelectNodes("LOC");
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法解析扩展模块列表");
                                }
                                // Only a non-empty node list that LOCXmlReader turns into a
                                // non-empty array becomes TaskResult; every other outcome leaves
                                // the result unset.
                                if (nodes != null && nodes.Count >= 1)
                                {
                                    JArray array = LOCXmlReader.ToView(nodes);
                                    if (array != null && array.Count >= 1)
                                    {
                                        Modules = array;

                                        MainWorker.TaskResult = Modules;
                                    }
                                }
                            }

                            #endregion

                            #endregion
                        }
                        else
                        {
                            // An unknown command is only logged, and the task is still stopped
                            // below.
                            log.Error($"无法识别的命令: Cmd: {outCmd}");
                        }
                    }
                    else
                    {
                        // A non-zero code is logged and shown to the user as an error dialog over
                        // the task form.
                        log.Error($"扩展模块列表获取失败: 错误码: Code: {outCode}");
                        string ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");
                        string FileErrorText = LanguageHelper.Translate("${P500.GetIOError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }

                    // Reached after every parsed JSON reply, whether success, unknown command or
                    // error code, so any of them ends the task.
                    MainWorker.Status = TaskStatusEnum.Stop;

                    #endregion
                }
                else
                {
                    #region 尝试获取远程的数据结构

                    // 尝试拿到远程数据的结构体

                    object dataStruct = null;
                    if (RemoteTaskConstClass.TryGetObject(dataBytes, typeof(ReceiveFileDataStruct), out dataStruct))
                    {
                        // A valid frame re-enables checking, in case it was turned off.
                        CheckWorker.Enable = true;

                        ReceiveFileDataStruct Data = (ReceiveFileDataStruct)dataStruct;
                        if (Data != null)
                        {
                            #region 开始判断是否是目标值

                            if (remoteinfo == null)
                            {
                                return;
                            }

                            string NetworkCardId = MainWorker.GetResource("NetworkCardId") as string;
                            string RequestId = MainWorker.GetResource("RequestId") as string;
                            string RequestMethod = MainWorker.GetResource("RequestMethod") as string;

                            string NetworkCardIdNew = remoteinfo.Value<string>("NetworkCardId");
                            string RequestIdNew = Data.RequestId;
                            string RequestMethodNew = Data.RequestMethod;

                            // Frames for another network card, request id or method are dropped
                            // without a reply; the check worker then resends once the 12-second
                            // timeout passes.
                            if (NetworkCardIdNew != NetworkCardId)
                            {
                                return;
                            }
                            if (RequestIdNew != RequestId)
                            {
                                return;
                            }
                            if (RequestMethodNew != RequestMethod)
                            {
                                return;
                            }

                            // Take(BufSize) keeps only the valid bytes of the frame buffer before
                            // it is stored at its file offset.
                            DataBuffer.AddFrame(Data.FileSeek, Data.Buffer.Skip(0).Take(Data.BufSize).ToArray());

                            // Example: FileSeek 4096 of FileSize 16384 gives 0.25 for the progress
                            // bar.
                            double progress = (Data.FileSeek * 1.0) / (Data.FileSize * 1.0);
                            float uiProgress = (float)progress;
                            TaskUI.OnProgress(uiProgress);

                            // Asks for the next chunk at DataBuffer.FileSeek as read after
                            // AddFrame, and resets SendTime for the timeout check.
                            Next(task);

                            #endregion
                        }
                    }

                    #endregion
                }

                #endregion
            }
        }

        /// <summary>
        /// Requests the file from the start with "begin" and file_seek 0, reusing the original
        /// request id so later frames still match. It stamps SendTime first so OnCheckTask measures
        /// the new timeout from this send, and it does nothing when the buffer or connector is not
        /// registered.
        /// </summary>
        private void Restart(object task)
        {
            if (task == null)
            {
                return;
            }
            if (!(task is ITTInstance Task))
            {
                return;
            }
            if (!(Task.MainWorker is ITTMainWorker MainWorker))
            {
                return;
            }
            if (!(MainWorker.GetResource("DataBuffer") is IFileReceiveBuffer DataBuffer))
            {
                return;
            }
            if (!(MainWorker.GetResource("NetworkConnector") is INetworkConnector NetworkConnector))
            {
                return;
            }

            string RequestId = MainWorker.GetResource("RequestId") as string;
            string RequestMethod = MainWorker.GetResource("RequestMethod") as string;

            #region 封装文件发送请求命令，尝试再次发送

            string Timestamp = RemoteTaskConstClass.GenerateTimestamp();

            DataBuffer.SendTime = DateTime.Now;

            JToken param = new JObject();

            param["id"] = RequestId;
            param["method"] = RequestMethod;
            param["cmd"] = "begin";
            param["file_seek"] = 0;
            param["time"] = Timestamp;

            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);

            NetworkConnector.Send(dataBytes);

            #endregion
        }

        /// <summary>
        /// Sends "continue" from DataBuffer.FileSeek and stamps SendTime. FileSeek must have a
        /// value, because reading Value of an empty nullable throws InvalidOperationException;
        /// OnCheckTask checks this before calling, and OnDataReceived calls it only after adding a
        /// frame.
        /// </summary>
        private void Next(object task)
        {
            if (task == null)
            {
                return;
            }
            if (!(task is ITTInstance Task))
            {
                return;
            }
            if (!(Task.MainWorker is ITTMainWorker MainWorker))
            {
                return;
            }
            if (!(MainWorker.GetResource("DataBuffer") is IFileReceiveBuffer DataBuffer))
            {
                return;
            }
            if (!(MainWorker.GetResource("NetworkConnector") is INetworkConnector NetworkConnector))
            {
                return;
            }

            string RequestId = MainWorker.GetResource("RequestId") as string;
            string RequestMethod = MainWorker.GetResource("RequestMethod") as string;

            #region 封装文件继续发送命令，尝试再次发送

            string Timestamp = RemoteTaskConstClass.GenerateTimestamp();

            DataBuffer.SendTime = DateTime.Now;

            JToken param = new JObject();

            param["id"] = RequestId;
            param["method"] = RequestMethod;
            param["cmd"] = "continue";
            param["file_seek"] = DataBuffer.FileSeek.Value;
            param["time"] = Timestamp;

            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);

            NetworkConnector.Send(dataBytes);

            #endregion
        }
    }
}
