/*
 * Upgrades firmware on a list of devices one after another, streaming the same file to each in
 * frames. BetchUpgradeFirmware builds a parent task whose page holds the device queue, and loads
 * one file buffer that it shares with the request method through the parent's shared worker.
 * CreateSubTask dequeues one row and builds a per-device sub-task with its own connector, request
 * id and check worker. It then sends the first frame and hands itself to the parent worker as
 * OnChildTaskOver. Each acknowledged reply in OnDataReceived advances the buffer and calls Send;
 * OnCheckTask resends a frame after 12 seconds of silence, and OnCancel sends a cancel request for
 * the current device.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using NLog;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// Registered as BetchUpgradeFirmwareRemoter under IBetchUpgradeFirmwareRemoter; the two
    /// AppResource fields below are read only for the completion message in CreateSubTask.
    /// </summary>
    [AppService(Name = "BetchUpgradeFirmwareRemoter", Type = typeof(IBetchUpgradeFirmwareRemoter))]
    public class BetchUpgradeFirmwareRemoterImpl : IBetchUpgradeFirmwareRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 批量固件升级
        /// </summary>
        /// <param name="param">必须包含FilePath,DeviceList属性</param>
        public void BetchUpgradeFirmware(JToken param)
        {
            // FilePath and DeviceList are read without checks; a DeviceList that is not a JArray
            // becomes null through the as cast, and that null is what the page receives on its
            // Tag.
            string filePath = param.Value<string>("FilePath");
            JArray deviceJArray = param["DeviceList"] as JArray;
            //创建任务实例
            ITTInstance task = new TTInstanceImpl();
            //创建UI构造器
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            // The page receives the device array through Tag; CreateSubTask later reads each
            // queued row's Tag as one device token carrying NetworkCardId and IPAddress.
            uiWorker.OnCreateUI = () => { var o = new CM720BetchUpgradeFirmwareRemoteTaskPage(); o.Tag = deviceJArray; return o; };
            //绑定至任务实例
            task.UIWorker = uiWorker;

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            // Cancel is wired only to the parent's main worker; the sub-task main workers built in
            // CreateSubTask get no OnCancel of their own.
            mainWorker.OnCancel = OnCancel;
            //添加一个文件发送缓冲器作为资源到主线资源池
            var buffer = new FileSendBufferImpl();
            // One buffer instance is registered both here and in the shared worker, so every
            // device's sub-task reads and advances the same frame state through
            // parent.SharedWorker.
            mainWorker.AddResource("DataBuffer", buffer);

            var requestMethod = "sytavik.event.set.upgrade";
            mainWorker.AddResource("RequestMethod", requestMethod);

            //绑定至任务实例
            task.MainWorker = mainWorker;

            //创建共享资源线程
            var sharedWorker = new TTSharedWorkerImpl();
            //将文件发送缓冲器添加至共享线资源池
            sharedWorker.AddResource("DataBuffer", buffer);
            // Sub-tasks take the request method from the shared worker and copy it into their own
            // main worker next to their own RequestId.
            sharedWorker.AddResource("RequestMethod", requestMethod);
            //绑定至任务实例
            task.SharedWorker = sharedWorker;
            task.Run();
            // TaskUI is read only after Run, and the cast expects the page built by OnCreateUI;
            // CanCancle is set true again in CreateSubTask once a device's first frame has been
            // sent.
            var pi = uiWorker.TaskUI as CM720BetchUpgradeFirmwareRemoteTaskPage;
            pi.CanCancle = false;

            // The file is loaded once for the whole batch, with 2048 as the second argument,
            // before any sub-task exists; the direct call below starts the first device.
            buffer.Load(filePath, 2048);
            CreateSubTask(task);
        }

        /// <summary>
        /// Takes object because the same method is stored as the parent worker's OnChildTaskOver;
        /// any missing piece ends the call silently without starting a device.
        /// </summary>
        private void CreateSubTask(object param)
        {
            if (param == null)
                return;
            var task = param as ITTInstance;
            if (task == null)
                return;
            var shared = task.SharedWorker;
            if (shared == null)
                return;
            var buffer = shared.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return;
            var uiWorker = task.UIWorker;
            if (uiWorker == null)
                return;
            var pi = uiWorker.TaskUI as CM720BetchUpgradeFirmwareRemoteTaskPage;
            if (pi == null)
                return;
            if (pi.CanCancle)
                pi.CanCancle = false;
            // An empty queue means every device has been handled: the end is told over the page,
            // whose rows show each device's result, and stopping the parent's main worker ends the
            // whole batch.
            if (pi.Rows == null || pi.Rows.Count < 1)
            {
                string title = LanguageHelper.Translate("${P700.MessageType.Info}");
                string message = LanguageHelper.Translate("${P700.FBU.Completed}");
                // Invoke runs the box on the root GUI thread and waits for it, so the parent's
                // main worker is stopped only after the box has been dismissed.
                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                {
                    MessageBox.Show(pi, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }));
                if (task.MainWorker != null)
                    task.MainWorker.Status = TaskStatusEnum.Stop;
                return;
            }
            // Each call consumes one row; the row becomes CurrentRow and is later handed to the
            // parent worker as the sub-task's TaskUI resource.
            pi.CurrentRow = pi.Rows.Dequeue();
            if (pi.CurrentRow == null)
                return;
            var deviceJT = pi.CurrentRow.Tag as JToken;
            if (deviceJT == null)
                return;

            // Transmitting is set false on the shared buffer before this device's first frame is
            // fetched by GetNextFrame further down.
            buffer.Transmitting = false;
            var requestMethod = shared.GetResource("RequestMethod") as string;
            var networkCardId = deviceJT.Value<string>("NetworkCardId");
            var ipAddress = deviceJT.Value<string>("IPAddress");
            var subTask = new TTInstanceImpl();
            //创建检查线程
            var checkWorker = new TTCheckWorkerImpl();
            checkWorker.Enable = true;
            // No Interval or ErrorMax is set on this check worker; the 12-second timeout and the
            // limit of 6 resends are inside OnCheckTask.
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;
            //绑定至任务实例
            subTask.CheckWorker = checkWorker;

			ITTMainWorker mainWorker = new TTMainWorkerImpl();
            //接收数据
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = ipAddress;
            //绑定线程任务实例
            networkConnector.OnDataReceived = OnDataReceived;
            // The connector holds the sub-task, not the parent, so OnDataReceived sees the
            // sub-task with its own MainWorker and ParentWorker.
            networkConnector.Task = subTask;
            //构造UI
            networkConnector.RenderUI();
			//将网络连接器添加至主线资源池
			mainWorker.AddResource("NetworkConnector", networkConnector);
            // A fresh request id per device lets OnDataReceived and OnCancel match replies and
            // cancels to this device's transfer only.
            var requestId = RemoteTaskConstClass.GenerateRequestId();
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
			//添加网卡Id资源
			mainWorker.AddResource("NetworkCardId", networkCardId);
			//添加请求方法资源
			mainWorker.AddResource("RequestMethod", requestMethod);
			//添加请求Id资源
			mainWorker.AddResource("RequestId", requestId);

			subTask.MainWorker = mainWorker;

			//创建父任务线程
			var parentWorker = new TTParentWorkerImpl();
            // The parent worker links the sub-task back to the batch: it exposes the shared worker
            // that holds the buffer, stores CurrentRow under TaskUI for progress and errors, and
            // carries CreateSubTask as OnChildTaskOver.
            parentWorker.Task = task;
            parentWorker.OnChildTaskOver = CreateSubTask;
            parentWorker.SharedWorker = shared;
            parentWorker.AddResource("TaskUI", pi.CurrentRow);
            subTask.ParentWorker = parentWorker;

            // Order matters: the sub-task runs, the connector starts, the first frame is fetched,
            // then Send stamps SendTime, which OnCheckTask measures from.
            subTask.Run();
            networkConnector.Startup();

            buffer.GetNextFrame();
            Send(subTask);
            pi.CanCancle = true;

            //保存任务实例
            var subWorker = task.SubWorker;
            // One SubWorker is created for the first device and reused; its Task is overwritten
            // with the newest sub-task, which is the one OnCancel reaches from the parent.
            if (subWorker == null)
            {
                subWorker = new TTSubWorkerImpl();
                task.SubWorker = subWorker;
            }
            subWorker.Task = subTask;
        }

        /// <summary>
        /// 取消任务执行
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool OnCancel(object task)
        {
            if (task == null)
                return true;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return true;
            // When given the parent task, which has no ParentWorker, the current sub-task in
            // SubWorker is used instead, since the connector and RequestId live on the sub-task.
            if (taskInstance.ParentWorker == null && taskInstance.SubWorker != null)
                taskInstance = taskInstance.SubWorker.Task as ITTInstance;
            if (taskInstance == null)
                return true;
            var main = taskInstance.MainWorker;
            if (main == null)
                return true;
            var parent = taskInstance.ParentWorker;
            if (parent == null)
                return true;
            // Buffer and request method come from the shared worker, but RequestId comes from the
            // sub-task's main worker, so the cancel request names the device now being sent to.
            var shared = parent.SharedWorker;
            if (shared == null)
                return true;
            var buffer = shared.GetResource("DataBuffer") as IFileSendBuffer;

            if (buffer == null)
                return true;
            var network = main.GetResource("NetworkConnector") as INetworkConnector;
            if (network == null)
                return true;
            var requestMethod = shared.GetResource("RequestMethod") as string;
            var requestId = main.GetResource("RequestId") as string;
            var requestBytes = P700RemoteTaskManager.GetCancelBytes(requestMethod, requestId, buffer.MD5, buffer.FileSize);
            network.Send(requestBytes);
            // true is returned on every path, including when nothing could be sent.
            return true;
        }

        /// <summary>
        /// 心跳检查超时
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool OnCheckTask(object task)
        {
            var result = true; // 任务正常
            if (task == null)
                return result;
            var tk = task as ITTInstance;
            if (tk == null)
                return result;
            var parent = tk.ParentWorker;
            if (parent == null)
                return result;
            var shared = parent.SharedWorker;
            if (shared == null)
                return result;
            var buffer = shared.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return result;
            // SendTime is stamped by Send; a null value means no frame has gone out yet, and the
            // task is reported as healthy.
            if (buffer.SendTime == null)
            {
                log.Error("无法获取当前包的发送时间");
                return result;
            }
            var nowTime = DateTime.Now;
            var delta = nowTime - buffer.SendTime.Value;
            // Example: a frame sent 12 seconds ago with no accepted reply gives delta 12 s, so
            // false is returned; while ErrorCount is below 6 the same frame is resent, because
            // Send reuses buffer.Frame without calling GetNextFrame.
            var errorTime = new TimeSpan(0, 0, 12);
            if (delta >= errorTime)
            {
                result = false;
                if (buffer.ErrorCount < 6)
                {
                    // ErrorCount lives on the shared buffer, so it counts resends across all
                    // sub-tasks of the batch; from 6 on, false is still returned but nothing is
                    // resent.
                    buffer.ErrorCount = buffer.ErrorCount + 1;
                    Send(task);
                }
            }
            return result;
        }

        private void OnError(object task)
        {
            if (task == null)
                return;
            var tk = task as ITTInstance;
            if (tk == null)
                return;
            var parentWorker = tk.ParentWorker;
            if (parentWorker == null)
                return;
            // TaskUI is the row page stored by CreateSubTask, so the error is shown on this
            // device's row only.
            var taskUI = parentWorker.GetResource("TaskUI") as BetchUpgradeFirmwareRowRemoteTaskPage;
            if (taskUI == null)
                return;
            taskUI.OnError();
        }

        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            var instance = task as ITTInstance;
            if (instance == null)
                return;
            var main = instance.MainWorker;
            if (main == null)
                return;
            var parent = instance.ParentWorker;
            if (parent == null)
                return;
            var shared = parent.SharedWorker;
            if (shared == null)
                return;
            var buffer = shared.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return;
            var taskUI = parent.GetResource("TaskUI") as BetchUpgradeFirmwareRowRemoteTaskPage;
            if (taskUI == null)
                return;
            // Replies are handled under the sub-task main worker's TaskLock, so two replies cannot
            // both check and advance the buffer at once.
            var locker = main.TaskLock;
            if (locker == null)
                return;
            lock (locker)
            {
                var content = null as string;
                // Bytes that TryGetJson rejects are dropped with no state change.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out content))
                {
                    if (content == null || content.Length < 1)
                        return;
                    var json = JObject.Parse(content);
                    var requestInfo = source as JToken;
                    if (requestInfo == null)
                        return;
                    var networkCardId = main.GetResource("NetworkCardId") as string;
                    var requestId = main.GetResource("RequestId") as string;
                    var requestMethod = main.GetResource("RequestMethod") as string;

                    // A reply is accepted only if the card it arrived on matches this device's
                    // card and its id and method match this sub-task's request; anything else is
                    // ignored.
                    var requestNetworkCardId = requestInfo.Value<string>("NetworkCardId");
                    var id = json.Value<string>("id");
                    var method = json.Value<string>("method");
                    if (requestNetworkCardId != networkCardId)
                        return;
                    if (id != requestId)
                        return;
                    if (method != requestMethod)
                        return;
                    // Value<int> yields 0 when code is absent, so such a reply takes the success
                    // branch.
                    var code = json.Value<int>("code");
                    if (code == 0)
                    {
                        var fileSeek = json.Value<long>("file_seek");
                        // The device echoes the seek of the frame it accepted; only a match with
                        // the current frame moves the transfer forward.
                        if (fileSeek == buffer.Frame.FileSeek)
                        {
                            if (buffer.HasNextFrame())
                            {
                                // Progress is the acknowledged frame's seek over the file size;
                                // with a 10240-byte file and a reply at seek 4096 the row shows
                                // 0.4.
                                double percent = (fileSeek * 1.0) / ((buffer.FileSize) * 1.0);
                                var progress = (float)percent;
                                taskUI.OnProgress(progress);
                                buffer.GetNextFrame();
                                Send(task);
                            }
                            else
                            {
                                // The last frame's acknowledgement sets the row to 1 and stops the
                                // sub-task's main worker; no next device is started from this
                                // method.
                                taskUI.OnProgress(1);
                                main.Status = TaskStatusEnum.Stop;
                            }
                        }
                        else
                        {
                            log.Warn("文件传输异常，文件位置无法对应：[" + fileSeek + "," + buffer.Frame.FileSeek + "]");
                            taskUI.OnError();
                            main.Status = TaskStatusEnum.Stop;
                        }
                    }
                    else
                    {
                        log.Error("文件传输错误，错误码：" + code);
                        taskUI.OnError();
                        main.Status = TaskStatusEnum.Stop;
                    }
                }
            }
        }

        private void Send(object task)
        {
            if (task == null)
                return;
            var instance = task as ITTInstance;
            if (instance == null)
                return;
            var main = instance.MainWorker;
            if (main == null)
                return;
            var parent = instance.ParentWorker;
            if (parent == null)
                return;
            var shared = parent.SharedWorker;
            if (shared == null)
                return;

            var buffer = shared.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return;
            var network = main.GetResource("NetworkConnector") as INetworkConnector;
            var requestId = main.GetResource("RequestId") as string;
            var requestMethod = main.GetResource("RequestMethod") as string;

            //分帧, 计算是否需要分帧
            var funcCode = "continue";
            // funcCode marks the frame: begin at seek 0, end when no frame follows, continue
            // otherwise; a file that fits in one frame is at seek 0 with no next frame and goes
            // out as end, since the end test runs last.
            if (buffer.Frame.FileSeek == 0)
            {
                funcCode = "begin";
            }
            if (!buffer.HasNextFrame())
            {
                funcCode = "end";
            }
            var requestBytes = P700RemoteTaskManager.GetDataBytes(buffer.Frame, requestMethod, requestId, buffer.MD5, buffer.FileSize, funcCode);
            // SendTime is stamped just before sending; OnCheckTask measures its 12-second timeout
            // from this value, for first sends and resends alike.
            buffer.SendTime = DateTime.Now;
            network.Send(requestBytes);
        }
    }
}
