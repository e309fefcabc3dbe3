/*
 * Upgrades firmware on a single device by streaming a file to it in frames over one network
 * connector. UpgradeFirmware stores the connector, card id, request id, method and file buffer as
 * resources of one main worker, sends the first frame and only then enables the check worker. Each
 * reply that matches card, method and id and acknowledges the current frame's seek advances the
 * buffer and sends the next frame. The last acknowledgement shows a completion box and stops the
 * task. OnCheckTask resends the current frame after 12 seconds without a reply, and OnCancel sends
 * a cancel request built from the same resources.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Threading.Tasks;
using ValriNia.Common.TATK;
using NLog;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// Registered as UpgradeFirmwareRemoter under IUpgradeFirmwareRemoter; the AppResource fields
    /// LanguageHelper and GUIStack are read only for the message boxes in OnError and
    /// OnDataReceived.
    /// </summary>
    [AppService(Name = "UpgradeFirmwareRemoter", Type = typeof(IUpgradeFirmwareRemoter))]
    public class UpgradeFirmwareRemoterImpl : IUpgradeFirmwareRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// 升级单个设备的固件
        /// </summary>
        /// <param name="param">必须包含NetworkCardId,IPAddress,FilePath属性</param>
        public void UpgradeFirmware(JToken param)
        {
            // The three values are read without checks; a missing key yields null, which is then
            // passed to the connector and to Load.
            var networkCardId = param.Value<string>("NetworkCardId");
            var ipAddress = param.Value<string>("IPAddress");
            var filePath = param.Value<string>("FilePath");
            //创建任务实例
            ITTInstance task = new TTInstanceImpl();
            //创建UI构造器
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            uiWorker.OnCreateUI = () => new CM720UpgradeFirmwareRemoteTaskPage();
            //绑定至任务实例
            task.UIWorker = uiWorker;
            //创建检查线程
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            // The check worker starts disabled so no timeout check runs before the first frame is
            // sent; ErrorMax 6 and Interval 12 sit beside the same 6-resend and 12-second limits
            // written into OnCheckTask.
            checkWorker.Enable = false;
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 12;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;

            //绑定至任务实例
            task.CheckWorker = checkWorker;
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            mainWorker.OnCancel = OnCancel;
            //绑定至任务实例
            task.MainWorker = mainWorker;
            //接收数据
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = ipAddress;
            //绑定线程任务实例
            networkConnector.OnDataReceived = OnDataReceived;
            // The connector holds this task itself, so OnDataReceived receives it and finds every
            // resource in its main worker.
            networkConnector.Task = task;
            //构造UI
            networkConnector.RenderUI();
            //将网络连接器添加至主线资源池
            mainWorker.AddResource("NetworkConnector", networkConnector);
            var requestId = RemoteTaskConstClass.GenerateRequestId();
            var requestMethod = "sytavik.event.set.upgrade";
            //添加网卡Id资源
            mainWorker.AddResource("NetworkCardId", networkCardId);
            //添加请求Id资源
            mainWorker.AddResource("RequestId", requestId);
            //添加请求方法资源
            mainWorker.AddResource("RequestMethod", requestMethod);
            //添加一个文件发送缓冲器作为资源到主线资源池
            var buffer = new FileSendBufferImpl();
            // Unlike the batch remoter, the buffer lives in this task's own main worker, and Send,
            // OnCheckTask, OnCancel and OnDataReceived all read it from there.
            mainWorker.AddResource("DataBuffer", buffer);

            // Run comes before the connector starts and before the file is loaded; TaskUI is read
            // only after Run.
            task.Run();

            networkConnector.Startup();

            var taskUI = uiWorker.TaskUI as ITTUI;
            if (taskUI != null)
                taskUI.CanCancle = false;

            // Setup order: load the file, clear Transmitting, fetch the first frame, send it,
            // which stamps SendTime, then enable checking and allow cancelling.
            buffer.Load(filePath, 2048);

            buffer.Transmitting = false;
            buffer.GetNextFrame();
            Send(task);
            // Enabling the check only now means OnCheckTask normally finds SendTime already set.
            checkWorker.Enable = true;
            if (taskUI != null)
                taskUI.CanCancle = true;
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
            var mainWorker = tk.MainWorker;
            if (mainWorker == null)
                return result;
            // Example: a SendTime 12 seconds in the past meets the limit, so false is returned;
            // while ErrorCount is 0 to 5 it rises by one and the current frame is sent again, and
            // at 6 only false is returned.
            var buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return result;
            if (buffer.SendTime == null)
            {
                log.Error("无法获取当前包的发送时间");
                return result;
            }
            var nowTime = DateTime.Now;
            var delta = nowTime - buffer.SendTime.Value;
            var errorTime = new TimeSpan(0, 0, 12);
            if (delta >= errorTime)
            {
                result = false;
                if (buffer.ErrorCount < 6)
                {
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
            var mainWorker = tk.MainWorker;
            if (mainWorker == null)
                return;
            var uiWorker = tk.UIWorker;
            if (uiWorker == null)
                return;
            // TaskUI must also be a Form, which owns the message box.
            var form = uiWorker.TaskUI as Form;
            if (form == null)
                return;
            var title = LanguageHelper.Translate("${P700.MessageType.Error}");
            var message = LanguageHelper.Translate("${P700.UpdateFirmwareTimeout}");
            // BeginInvoke queues the timeout box on the root GUI thread and returns at once, so
            // this method does not wait for the box.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(form, message, title,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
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
            // Every value comes from the task's own main worker; the cancel request carries the
            // same method and RequestId as the data frames, plus the file's MD5 and size, and true
            // is returned on every path.
            var mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
                return true;
            var buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return true;
            var network = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (network == null)
                return true;
            var requestId = mainWorker.GetResource("RequestId") as string;
            var requestMethod = mainWorker.GetResource("RequestMethod") as string;
            var requestBytes = P700RemoteTaskManager.GetCancelBytes(requestMethod, requestId, buffer.MD5, buffer.FileSize);
            network.Send(requestBytes);
            return true;
        }

        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            var taskInstance = task as ITTInstance;
            if (taskInstance == null)
                return;
            var mainWorker = taskInstance.MainWorker;
            if (mainWorker == null)
                return;
            var buffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return;
            var checkWorker = taskInstance.CheckWorker;
            if (checkWorker == null)
                return;
            var uiWorker = taskInstance.UIWorker;
            if (uiWorker == null)
                return;
            var taskUI = uiWorker.TaskUI as ITTUI;
            if (taskUI == null)
                return;
            // The page must be both an ITTUI for progress and cancel state and a Form to own
            // message boxes; if either cast fails, the reply is ignored.
            var form = uiWorker.TaskUI as Form;
            if (form == null)
                return;
            var requestInfo = source as JToken;
            if (requestInfo == null)
                return;
            var locker = mainWorker.TaskLock;
            if (locker == null)
                return;
            // Replies are processed under the main worker's TaskLock, so the file_seek check and
            // the move to the next frame happen for one reply at a time.
            lock (locker)
            {
                var content = null as string;
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out content))
                {
                    if (string.IsNullOrEmpty(content))
                        return;
                    var json = JObject.Parse(content);
                    if (json == null)
                        return;
                    var networkCardId = mainWorker.GetResource("NetworkCardId") as string;
                    var requestId = mainWorker.GetResource("RequestId") as string;
                    var requestMethod = mainWorker.GetResource("RequestMethod") as string;

                    var requestNetworkCardId = requestInfo.Value<string>("NetworkCardId");
                    var id = json.Value<string>("id");
                    var method = json.Value<string>("method");
                    var code = json.Value<int>("code");
                    // Filtering runs card, then method, then id; a reply that fails any test is
                    // dropped and does not restart the timeout, as SendTime changes only in Send.
                    if (requestNetworkCardId != networkCardId)
                        return;
                    if (method != requestMethod)
                        return;
                    if (id != requestId)
                        return;
                    if (code == 0)
                    {
                        var fileSeek = json.Value<long>("file_seek");
                        // file_seek must equal the seek of the frame just sent; a mismatch ends
                        // the upgrade with an error box.
                        if (fileSeek == buffer.Frame.FileSeek)
                        {
                            if (buffer.HasNextFrame())
                            {
                                // Example: with a 10240-byte file, an acknowledgement of the frame
                                // at seek 8192 shows 0.8 before the next frame is fetched and
                                // sent.
                                double percent = (fileSeek * 1.0) / ((buffer.FileSize) * 1.0);
                                var progress = (float)percent;
                                taskUI.OnProgress(progress);
                                buffer.GetNextFrame();
                                Send(task);
                            }
                            else
                            {
                                // Checking is turned off first so no resend fires after the final
                                // acknowledgement, and cancelling is blocked before the box
                                // appears.
                                checkWorker.Enable = false;
                                taskUI.CanCancle = false;
                                taskUI.OnProgress(1);
                                var MessageText = LanguageHelper.Translate("${P700.UpgradeFirmwareCompleted}");
                                var InfoMessage = LanguageHelper.Translate("${P700.MessageType.Info}");
                                // Invoke waits for the completion box to be closed, still inside
                                // the TaskLock, so the task is stopped only after the box is
                                // dismissed.
                                GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(form, MessageText, InfoMessage,
                                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }));
                                mainWorker.Status = TaskStatusEnum.Stop;
                            }
                        }
                        else
                        {
                            // Both a seek mismatch and a non-zero code log, queue an error box
                            // with BeginInvoke and stop the main worker without waiting for the
                            // box.
                            log.Warn("文件传输异常，文件位置无法对应：[" + fileSeek + "," + buffer.Frame.FileSeek + "]");
                            var title = LanguageHelper.Translate("${P700.MessageType.Error}");
                            var message = LanguageHelper.Translate("${P700.UpdateFirmwareError}");
                            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                            {
                                MessageBox.Show(form, message, title,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error); ;
                            }));
                            mainWorker.Status = TaskStatusEnum.Stop;
                        }
                    }
                    else
                    {
                        // Value<int> yields 0 when code is absent, so only a present non-zero code
                        // reaches this branch.
                        log.Error("文件传输错误，错误码：" + code);
                        var title = LanguageHelper.Translate("${P700.MessageType.Error}");
                        var message = LanguageHelper.Translate("${P700.UpdateFirmwareError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, message, title,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                        mainWorker.Status = TaskStatusEnum.Stop;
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
            var buffer = main.GetResource("DataBuffer") as IFileSendBuffer;
            if (buffer == null)
                return;
            var network = main.GetResource("NetworkConnector") as INetworkConnector;
            if (network == null)
                return;
            var requestId = main.GetResource("RequestId") as string;
            var requestMethod = main.GetResource("RequestMethod") as string;

            //分帧, 计算是否需要分帧
            var funcCode = "continue";
            // Frames are marked as in the batch remoter: begin at seek 0, end when HasNextFrame is
            // false, continue otherwise; the end test runs last, so a single-frame file goes out
            // as end.
            if (buffer.Frame.FileSeek == 0)
            {
                funcCode = "begin";
            }
            if (!buffer.HasNextFrame())
            {
                funcCode = "end";
            }
            var requestBytes = P700RemoteTaskManager.GetDataBytes(buffer.Frame, requestMethod, requestId, buffer.MD5, buffer.FileSize, funcCode);
            // SendTime is set before the bytes go out, for the first frame and for every resend
            // from OnCheckTask, so the 12-second window restarts on each send.
            buffer.SendTime = DateTime.Now;
            network.Send(requestBytes);
        }
    }
}
