/*
 * Pushes a firmware file to a device over a network connector in three phases. A JSON "begin"
 * starts the exchange, binary data frames follow, one per matching reply, and a JSON "end" closes
 * it. All per-task state lives as resources on the task's main worker: the connector, request id
 * and method, versions, and the send buffer. A check worker calls OnCheckTask, which resends the
 * begin or the current frame when no data frame has been sent yet or the last one is 12 s old, up
 * to 6 times. Batch upgrades run one child task per queued row, and each child reports through
 * that row.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using ValriNia.P700.Remoter;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;

namespace ValriNia.P500.Remoter.Impl
{
    /// <summary>
    /// Registered as the "UpgradeFirmwareRemoter" app service; it pushes a firmware file to a device,
    /// or to a batch's devices one after another, through a begin / data frames / end exchange and
    /// resends on silence.
    /// </summary>
    [AppService(
        Name = "UpgradeFirmwareRemoter",
        Type = typeof(IUpgradeFirmwareRemoter))]
    public class UpgradeFirmwareRemoterImpl : IUpgradeFirmwareRemoter
    {
        /// <summary>
        /// Both are injected and used only to build and place translated message boxes.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 升级固件
        /// </summary>
        public void UpgradeFirmware(JToken param)
        {
            // A null parent makes this a standalone task with its own progress page.
            Upgrade(param, null);
        }

        /// <summary>
        /// 批量升级固件: one parent task shows the batch page, a row for each device of DeviceList,
        /// and upgrades the devices one after another, each as a child task of the single upgrade
        /// that reports on its row instead of in a box; the end is told over the page.
        /// </summary>
        public void BetchUpgradeFirmware(JToken param)
        {
            // The parent task has only UI, main and shared workers. Param sits in the shared
            // worker so that CreateSubTask can read it back from the task alone.
            ITTInstance task = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            uiWorker.OnCreateUI = () => new CM720BetchUpgradeFirmwareRemoteTaskPage { Tag = param["DeviceList"] };
            task.UIWorker = uiWorker;
            task.MainWorker = new TTMainWorkerImpl();
            task.SharedWorker = new TTSharedWorkerImpl();
            task.SharedWorker.AddResource("Param", param);
            task.Run();
            // CreateSubTask needs the page in UIWorker.TaskUI and the Param resource. If either is
            // missing, it returns without starting any device.
            CreateSubTask(task);
        }

        /// <summary>
        /// Starts the next row's device; it is also the child task's OnChildTaskOver, so it runs
        /// again as each device ends, until no row is left.
        /// </summary>
        private void CreateSubTask(object parent)
        {
            ITTInstance task = parent as ITTInstance;
            CM720BetchUpgradeFirmwareRemoteTaskPage page = task?.UIWorker?.TaskUI as CM720BetchUpgradeFirmwareRemoteTaskPage;
            JToken param = task?.SharedWorker?.GetResource("Param") as JToken;
            if (page == null || param == null || task.MainWorker == null)
            {
                return;
            }
            // An empty queue ends the batch. Invoke blocks this thread until the completion box is
            // closed, and only then is the parent set to Stop.
            if (page.Rows == null || page.Rows.Count < 1)
            {
                string title = LanguageHelper.Translate("${P500.MessageType.Info}");
                string message = LanguageHelper.Translate("${P700.FBU.Completed}");
                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    MessageBox.Show(page, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
                task.MainWorker.Status = TaskStatusEnum.Stop;
                return;
            }
            // Dequeue starts each row once. CurrentRow is what the child's OnError and
            // OnDataReceived report to, so it must be set before Upgrade starts the child.
            page.CurrentRow = page.Rows.Dequeue();
            JToken device = page.CurrentRow.Tag as JToken;
            // Each device gets a deep copy, so writing its NetworkCardId and IPAddress leaves the
            // shared Param, and the other rows, untouched.
            JToken deviceParam = param.DeepClone();
            deviceParam["NetworkCardId"] = device.Value<string>("NetworkCardId");
            deviceParam["IPAddress"] = device.Value<string>("IPAddress");

            ITTParentWorker parentWorker = new TTParentWorkerImpl();
            parentWorker.Task = task;
            // Each finishing child calls back here, which starts the next row. The batch is a
            // chain of children, not parallel tasks.
            parentWorker.OnChildTaskOver = CreateSubTask;
            parentWorker.SharedWorker = task.SharedWorker;
            parentWorker.AddResource("TaskUI", page);
            // One SubWorker is kept for the whole batch; only its Task is swapped for each device.
            if (task.SubWorker == null)
            {
                task.SubWorker = new TTSubWorkerImpl();
            }
            task.SubWorker.Task = Upgrade(deviceParam, parentWorker);
            page.CanCancle = true;
        }

        /// <summary>
        /// One device's upgrade; a batch's child task (parentWorker given) shows no page of its own.
        /// </summary>
        private ITTInstance Upgrade(JToken param, ITTParentWorker parentWorker)
        {
            string networkCardId = param.Value<string>("NetworkCardId");
            string ipAddress = param.Value<string>("IPAddress");
            string filePath = param.Value<string>("FilePath");
            string hardwareVersion = param.Value<string>("HardwareVersion");
            string softwareVersion = param.Value<string>("SoftwareVersion");

            ITTInstance TaskInstance = new TTInstanceImpl();
            {
                ITTUIWorker UIWorker = new TTUIWorkerImpl();
                // A batch child shows no page; its progress goes to the batch page through
                // BatchPage.
                UIWorker.Enable = parentWorker == null;
                UIWorker.OnCreateUI = () => new UpgradeFirmwareRemoteTaskPage();
                TaskInstance.UIWorker = UIWorker;
                TaskInstance.ParentWorker = parentWorker;

                ITTCheckWorker CheckWorker = new TTCheckWorkerImpl();
                // The check stays off until the begin command has been sent below, so no timeout
                // check runs on a task that has not started.
                CheckWorker.Enable = false;
                CheckWorker.ErrorMax = 6;
                // These mirror the 12 s limit and the 6-retry cap coded in OnCheckTask, which does
                // not read these properties.
                CheckWorker.Interval = 12;
                CheckWorker.OnCheck = this.OnCheckTask;
                CheckWorker.OnError = this.OnError;
                TaskInstance.CheckWorker = CheckWorker;

                ITTMainWorker MainWorker = new TTMainWorkerImpl();
                MainWorker.OnCancel = this.OnCancel;
                TaskInstance.MainWorker = MainWorker;

                // The connector carries the task back to OnDataReceived, so every reply is handled
                // against this task's resources.
                INetworkConnector networkConnector = new NetworkConnectorImpl();
                networkConnector.NetworkCardId = networkCardId;
                networkConnector.RemoteIPAddressString = ipAddress;
                networkConnector.OnDataReceived = this.OnDataReceived;
                networkConnector.Task = TaskInstance;
                MainWorker.AddResource("NetworkConnector", networkConnector);

                // The id and method are stored so that replies can be matched to this request;
                // replies with any other id or method are ignored.
                string requestId = RemoteTaskConstClass.GenerateRequestId();
                string requestMethod = "sytavik.event.set.upgrade";
                MainWorker.AddResource("NetworkCardId", networkCardId);
                MainWorker.AddResource("RequestId", requestId);
                MainWorker.AddResource("RequestMethod", requestMethod);
                MainWorker.AddResource("HardwareVersion", hardwareVersion);
                MainWorker.AddResource("SoftwareVersion", softwareVersion);

                IFileSendBuffer fileSendBuffer = new FileSendBufferImpl();
                MainWorker.AddResource("DataBuffer", fileSendBuffer);

                // Order matters: the task runs and the connector starts before anything is sent.
                // Cancel stays off while the file loads and the begin goes out.
                TaskInstance.Run();
                networkConnector.Startup();

                ITTUI ttimplUI = UIWorker.TaskUI as ITTUI;
                if(ttimplUI != null)
                {
                    ttimplUI.CanCancle = false;
                }

                // Frames of 1024 bytes fit exactly into the fixed 1024-byte buffer that Send
                // copies into.
                fileSendBuffer.Load(filePath, 1024);
                fileSendBuffer.Transmitting = false;
                // Sends the "begin" command. Data frames follow only as replies arrive in
                // OnDataReceived.
                this.Restart(TaskInstance);
                CheckWorker.Enable = true;

                if (ttimplUI != null)
                {
                    ttimplUI.CanCancle = true;
                }
                return TaskInstance;
            }
        }

        /// <summary>
        /// 自动进度检查，判断任务执行是否超时
        /// </summary>
        private bool OnCheckTask(object task)
        {
            // True means no timeout. False is returned whenever a resend was due, even after the
            // retry cap stops further resends.
            bool ret = true;
            if (task == null)
            {
                return ret;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return ret;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return ret;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return ret;
            }

            if (fileSendBuffer.SendTime != null)
            {
                // Example: a frame sent at 10:00:00 and checked at 10:00:13 gives 13 s, which is
                // at least 12 s, so it counts as timed out.
                TimeSpan interval = DateTime.Now - (DateTime)fileSendBuffer.SendTime;
                TimeSpan checkInterval = new TimeSpan(0, 0, 12);
                if (interval >= checkInterval)
                {
                    ret = false;
                    // At most 6 resends. After that the check keeps returning false but sends
                    // nothing more.
                    if (fileSendBuffer.ErrorCount < (6))
                    {
                        fileSendBuffer.ErrorCount++;

                        try
                        {
                            // With no current frame, nothing has been accepted yet, so the whole
                            // exchange restarts from "begin"; otherwise the same frame is sent
                            // again.
                            if (fileSendBuffer.Frame == null)
                            {
                                this.Restart(task);
                            }
                            else
                            {
                                this.Send(task);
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
                // SendTime is set only by Send, so after a begin and before the first data frame,
                // every check counts as a miss and resends.
                ret = false;
                if (fileSendBuffer.ErrorCount < (6))
                {
                    fileSendBuffer.ErrorCount++;

                    try
                    {
                        if (fileSendBuffer.Frame == null)
                        {
                            this.Restart(task);
                        }
                        else
                        {
                            this.Send(task);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "执行任务检查时发生错误");
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 处理任务出错事件
        /// </summary>
        private void OnError(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTUIWorker uiWorker = taskInstance.UIWorker;
            if (uiWorker == null)
            {
                return;
            }

            // A batch's child task tells it on its device's row.
            if (BatchPage(taskInstance) is CM720BetchUpgradeFirmwareRemoteTaskPage batchPage)
            {
                // In a batch, a timeout marks only the current row; the batch page gets no box.
                batchPage.CurrentRow?.OnTimeout();
                return;
            }

            Form taskForm = uiWorker.TaskUI as Form;
            if (taskForm == null)
            {
                return;
            }

            string title = LanguageHelper.Translate("${P500.MessageType.Error}");
            string message = LanguageHelper.Translate("${P500.UpdateFirmwareTimeout}");
            // BeginInvoke queues the box on the root GUI thread without waiting for it to close.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(taskForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// Tells the device to cancel, reusing the stored id, method, size and MD5 with file_seek
        /// 0. It always returns true, and no reply is awaited.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task == null)
            {
                return true;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return true;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return true;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return true;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;
            string hardwareVersion = mainWorker.GetResource("HardwareVersion") as string;
            string softwareVersion = mainWorker.GetResource("SoftwareVersion") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken param = new JObject();
            param["id"] = requestId;
            param["method"] = requestMethod;
            param["hw_version"] = hardwareVersion;
            param["sw_version"] = softwareVersion;
            param["cmd"] = "cancel";
            param["file_seek"] = 0;
            param["file_size"] = fileSendBuffer.FileSize;
            param["md5"] = fileSendBuffer.MD5;
            param["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);
            networkConnector.Send(dataBytes);

            return true;
        }

        /// <summary>
        /// 处理从网络收到数据事件
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            ITTUIWorker uiWorker = taskInstance.UIWorker;
            if (uiWorker == null)
            {
                return;
            }

            // A batch's child task reports its progress on the batch page, whose current row is its device's.
            ITTUI ttimplUI = (uiWorker.TaskUI as ITTUI) ?? BatchPage(taskInstance);
            if (ttimplUI == null)
            {
                return;
            }

            Form taskForm = ttimplUI as Form;
            if (taskForm == null)
            {
                return;
            }

            // The connector passes its source as a JToken holding NetworkCardId; any other source
            // ignores the packet.
            if (!(source is JToken paramSource))
            {
                return;
            }

            object taskLock = mainWorker.TaskLock;
            if(taskLock == null)
            {
                return;
            }

            // The task lock makes each reply's frame step and Send happen one at a time for this
            // task.
            lock (taskLock)
            {
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out string json))
                {
                    JToken root = JToken.Parse(json);
                    if (root == null)
                    {
                        return;
                    }
                    string responseNetworkCardId = mainWorker.GetResource("NetworkCardId") as string;
                    string responseId = mainWorker.GetResource("RequestId") as string;
                    string responseMethod = mainWorker.GetResource("RequestMethod") as string;
                    string paramNetworkCardId = paramSource.Value<string>("NetworkCardId");
                    string id = root.Value<string>("id");
                    string method = root.Value<string>("method");
                    int code = root.Value<int>("code");
                    long fileSeek = root.Value<long>("file_seek");
                    // A reply is acted on only when the card, id and method all match this task;
                    // otherwise it is dropped silently.
                    if (paramNetworkCardId == responseNetworkCardId && id == responseId && method == responseMethod)
                    {
                        if (code == 0)
                        {
                            if (fileSendBuffer.Transmitting)
                            {
                                // Only a reply that echoes the current frame's offset advances the
                                // transfer; a stale or repeated reply is ignored.
                                if (fileSeek == fileSendBuffer.Frame.FileSeek)
                                {
                                    if (fileSendBuffer.HasNextFrame())
                                    {
                                        // Example: file_seek 51200 of a 102400-byte file gives
                                        // progress 0.5. The offset is the acknowledged frame's
                                        // start, so the bar trails one frame behind.
                                        double progress = (fileSeek * 1.0) / (fileSendBuffer.FileSize * 1.0);
                                        float uiProgress = (float)progress;
                                        ttimplUI.OnProgress(uiProgress);

                                        fileSendBuffer.GetNextFrame();
                                        this.Send(taskInstance);
                                    }
                                    else
                                    {
                                        // Once the last frame is acknowledged, "end" is sent,
                                        // cancel is disabled and progress is forced to 1.0 before
                                        // the task stops.
                                        this.SendEnd(taskInstance);

                                        ttimplUI.CanCancle = false;
                                        ttimplUI.OnProgress(1.0f);
                                        #region 通知任务结束
                                        string title = LanguageHelper.Translate("${P500.MessageType.Info}");
                                        string message = LanguageHelper.Translate("${P500.UpgradeFirmwareCompleted}");
                                        // Invoke blocks this handler, while holding the task lock,
                                        // until the user closes the dialog; the status is set
                                        // Stop only afterwards. A batch's row shows it instead.
                                        if (BatchPage(taskInstance) == null)
                                        {
                                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                            {
                                                MessageBox.Show(taskForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                            }));
                                        }
                                        mainWorker.Status = TaskStatusEnum.Stop;
                                        #endregion
                                    }
                                }
                            }
                            else
                            {
                                // While Transmitting is false, any matching code-0 reply, such as
                                // the answer to "begin", fetches the next frame and sends it.
                                fileSendBuffer.GetNextFrame();
                                this.Send(taskInstance);
                            }
                        }
                        else
                        {
                            // Any non-zero code ends the task at once, with no retry; a batch
                            // child marks only its row.
                            log.Error("文件传输错误，错误码：" + code);
                            #region 通知错误
                            string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                            string message = LanguageHelper.Translate("${P500.UpdateFirmwareError}");
                            if (BatchPage(taskInstance) is CM720BetchUpgradeFirmwareRemoteTaskPage batchPage)
                            {
                                batchPage.CurrentRow?.OnError();
                            }
                            else
                            {
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(taskForm, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                            }
                            mainWorker.Status = TaskStatusEnum.Stop;
                            #endregion
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends the JSON "begin" command with offset 0, the file's size and its MD5. It does not
        /// touch SendTime or the buffer's position.
        /// </summary>
        private void Restart(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;
            string hardwareVersion = mainWorker.GetResource("HardwareVersion") as string;
            string softwareVersion = mainWorker.GetResource("SoftwareVersion") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken param = new JObject();
            param["id"] = requestId;
            param["method"] = requestMethod;
            param["hw_version"] = hardwareVersion;
            param["sw_version"] = softwareVersion;
            param["cmd"] = "begin";
            param["file_seek"] = 0;
            param["file_size"] = fileSendBuffer.FileSize;
            param["md5"] = fileSendBuffer.MD5;
            param["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);
            networkConnector.Send(dataBytes);
        }

        private void Send(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            SendFileDataStruct sendFileDataStruct = new SendFileDataStruct();
            sendFileDataStruct.RequestMethod = requestMethod;
            sendFileDataStruct.RequestId = requestId;
            // Convert.ToInt32 throws OverflowException for offsets beyond int range, so files must
            // stay under 2 GiB.
            sendFileDataStruct.FileSeek = Convert.ToInt32(fileSendBuffer.Frame.FileSeek);
            sendFileDataStruct.BufSize = fileSendBuffer.Frame.DataContent.Length;
            // The buffer is always 1024 bytes, and BufSize tells how many of them are used. A
            // frame longer than 1024 bytes would make CopyTo throw.
            sendFileDataStruct.Buffer = new byte[1024];
            fileSendBuffer.Frame.DataContent.CopyTo(sendFileDataStruct.Buffer, 0);

            Type ktype = typeof(SendFileDataStruct);
            int KLength = Marshal.SizeOf(ktype);
            // The struct is marshalled to unmanaged memory and copied back as raw bytes. The
            // memory is freed in finally, even if the copy throws.
            IntPtr intPtr = Marshal.AllocHGlobal(KLength);
            byte[] dataBytes = new byte[KLength];
            try
            {
                Marshal.StructureToPtr(sendFileDataStruct, intPtr, false);
                Marshal.Copy(intPtr, dataBytes, 0, KLength);
            }
            finally
            {
                Marshal.FreeHGlobal(intPtr);
            }

            // The timestamp is taken before sending, so OnCheckTask measures the 12 s from this
            // send.
            fileSendBuffer.SendTime = DateTime.Now;
            networkConnector.Send(dataBytes);
        }

        /// <summary>
        /// Same fields as "begin" and "cancel", but with cmd "end". It is sent once, after the last
        /// frame is acknowledged.
        /// </summary>
        private void SendEnd(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;
            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer fileSendBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (fileSendBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;
            string hardwareVersion = mainWorker.GetResource("HardwareVersion") as string;
            string softwareVersion = mainWorker.GetResource("SoftwareVersion") as string;

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken param = new JObject();
            param["id"] = requestId;
            param["method"] = requestMethod;
            param["hw_version"] = hardwareVersion;
            param["sw_version"] = softwareVersion;
            param["cmd"] = "end";
            param["file_seek"] = 0;
            param["file_size"] = fileSendBuffer.FileSize;
            param["md5"] = fileSendBuffer.MD5;
            param["time"] = timestamp;
            byte[] dataBytes = RemoteTaskConstClass.ToByteArray(param);
            networkConnector.Send(dataBytes);
        }

        /// <summary>
        /// The batch page of a batch's child task (its parent's TaskUI); null for a single upgrade.
        /// </summary>
        private static CM720BetchUpgradeFirmwareRemoteTaskPage BatchPage(ITTInstance task)
        {
            // A standalone upgrade has no ParentWorker, so this returns null; callers use that
            // null to choose a box over a row.
            return task.ParentWorker?.GetResource("TaskUI") as CM720BetchUpgradeFirmwareRemoteTaskPage;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
