/*
 * Fetches a log file from a remote device as a chunked, resumable transfer driven by a task
 * instance. GetDeviceLog builds the instance with UI, check and main workers. It stores the
 * connector, request identifiers, target path and receive buffer as named main-worker resources,
 * then sends a "begin" request. OnDataReceived handles JSON status replies ("ok", "end", error
 * codes) and binary file frames, adding each matching frame to the buffer and asking for the next
 * one with a "continue" request. OnCheckTask resends the last request when a reply is overdue, and
 * OnCancel sends the device a cancel command.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;

namespace ValriNia.P500.Remoter.Impl
{
    /// <summary>
    /// Registered as the IGetDeviceLogRemoter service; the callbacks below dereference
    /// LanguageHelper and GUIStack without null checks, so both resources must be injected before a
    /// transfer starts.
    /// </summary>
    [AppService(Name = "GetDeviceLogRemoter", Type = typeof(IGetDeviceLogRemoter))]
    public class GetDeviceLogRemoterImpl : IGetDeviceLogRemoter
    {
        /// <summary>
        /// One logger shared by every instance of this class; it records file write failures, check
        /// errors and protocol messages.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Every message box is queued through GUIStack.RootGUI.BeginInvoke, so dialogs run on that
        /// control's thread rather than on the thread that raised them.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// param must carry NetworkCardId, IPAddress and FilePath; a missing key yields null from
        /// Value&lt;String&gt;, and that null is stored and used as is.
        /// </summary>
        public void GetDeviceLog(JToken param)
        {
            string NetworkCardId = param.Value<String>("NetworkCardId");
            string IPAddress = param.Value<String>("IPAddress");
            string filePath = param.Value<String>("FilePath");

            ITTInstance instance = new TTInstanceImpl();
            ITTUIWorker uiWorker = new TTUIWorkerImpl();

            uiWorker.Enable = true;
            // The page created here is what later callbacks fetch through TaskUI, casting it to
            // ITTUI for progress and messages and to Form as the owner of dialogs.
            uiWorker.OnCreateUI = () =>
            {
                return new GetDeviceLogRemoteTaskPage();
            };

            instance.UIWorker = uiWorker;

            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();

            // Interval of 12 seconds matches the 12-second limit in OnCheckTask, and ErrorMax 6
            // matches its ErrorCount < 6 retry limit; keep them in step when changing either.
            checkWorker.Enable = true;
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 12; //单位：秒
            // OnCheckTask returns false for an overdue reply; OnError shows the timeout dialog.
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;

            instance.CheckWorker = checkWorker;

            ITTMainWorker mainWorker = new TTMainWorkerImpl();

            // OnCancel notifies the device and returns true on every path, so cancelling never
            // blocks teardown.
            mainWorker.OnCancel = OnCancel;

            instance.MainWorker = mainWorker;

            // Task is set to this instance; OnDataReceived expects its task argument to be an
            // ITTInstance and ignores the data otherwise.
            INetworkConnector connector = new NetworkConnectorImpl();

            connector.NetworkCardId = NetworkCardId;
            connector.RemoteIPAddressString = IPAddress;
            connector.OnDataReceived = OnDataReceived;
            connector.Task = instance;

            mainWorker.AddResource("NetworkConnector", connector);

            // RequestId and RequestMethod go into every begin, continue and cancel message, and
            // incoming frames are accepted only when they carry these same values.
            string RequestId = RemoteTaskConstClass.GenerateRequestId();
            string RequestMethod = "sytavik.event.get.log";

            // These string keys are read back with GetResource in every callback; a renamed key
            // makes those lookups yield null.
            mainWorker.AddResource("NetworkCardId", NetworkCardId);
            mainWorker.AddResource("RequestId", RequestId);
            mainWorker.AddResource("RequestMethod", RequestMethod);
            mainWorker.AddResource("FilePath", filePath);

            /* 负责远程数据缓冲 */
            IFileReceiveBuffer buffer = new FileReceiveBufferImpl();

            // The buffer collects frames by file offset and holds SendTime, ErrorCount and
            // FileSeek, which OnCheckTask uses to decide whether and how to resend.
            mainWorker.AddResource("DataBuffer", buffer);

            // Run comes first, then the connector starts, and only then does Restart send the
            // first "begin" and stamp SendTime, the moment OnCheckTask measures its timeout from.
            instance.Run();

            connector.Startup();

            Restart(instance);
        }

        private bool OnCheckTask(object task)
        {
            // Stays true when any piece is missing or the last request is under 12 seconds old;
            // becomes false when no SendTime exists or the request is at least 12 seconds old.
            bool ret = true;

            if (task == null) return ret; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            ITTInstance instance = task as ITTInstance;

            if (instance == null) return ret;

            ITTMainWorker mainWorker = instance.MainWorker;

            if (mainWorker == null) return ret;

            IFileReceiveBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (buffer == null) return ret;

            // Example: SendTime 11 seconds ago gives an 11-second delay, below max, so the check
            // passes; 12 seconds ago equals max and counts as overdue.
            if (buffer.SendTime != null)
            {
                DateTime now = DateTime.Now;
                TimeSpan delay = now - buffer.SendTime.Value;
                TimeSpan max = new TimeSpan(0, 0, 12);

                if (delay >= max)
                {
                    ret = false; //自定义任务超时机制

                    // At most six resends: ErrorCount goes from 0 up to 6, after which overdue
                    // checks only return false without sending anything.
                    if (buffer.ErrorCount < 6)
                    {
                        buffer.ErrorCount += 1;

                        try
                        {
                            // With no FileSeek no frame position is known, so the whole request
                            // restarts with "begin"; otherwise "continue" asks again from the
                            // stored offset.
                            if (buffer.FileSeek == null)
                            {
                                Restart(task);
                            }
                            else
                            {
                                Next(task);
                            }
                        }
                        catch (Exception e)
                        {
                            // A failing send is only logged; the check result stays false and
                            // ErrorCount keeps its increment.
                            log.Error(e, "执行任务检查时发生错误");
                        }
                    }
                }
            }
            else
            {
                // A missing SendTime means no request has been stamped yet; it is treated as
                // overdue under the same six-retry rule.
                ret = false; //自定义任务超时机制

                if (buffer.ErrorCount < 6)
                {
                    buffer.ErrorCount += 1;

                    try
                    {
                        if (buffer.FileSeek == null)
                        {
                            Restart(task);
                        }
                        else
                        {
                            Next(task);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "执行任务检查时发生错误");
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Shows the localized timeout error over the task form, and returns silently when the
        /// task, its UI worker or its form is unavailable.
        /// </summary>
        private void OnError(object task)
        {
            if (task == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            ITTInstance instance = task as ITTInstance;

            if (instance == null) return;

            ITTUIWorker uiWorker = instance.UIWorker;

            if (uiWorker == null) return;

            Form form = uiWorker.TaskUI as Form;

            if (form == null) return;

            string ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");

            string FileErrorText = LanguageHelper.Translate("${P500.GetDeviceLogTimeout}");

            // BeginInvoke queues the dialog and returns at once, so this callback does not wait
            // for the user.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(form, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        private bool OnCancel(object task)
        {
            if (task == null)
            {
                return true; //允许任务进行销毁。如要拒绝，请固定返回 false，不建议进行UI引导性的返回
            }

            ITTInstance instance = task as ITTInstance;

            if (instance == null)
            {
                return true; //允许任务进行销毁。如要拒绝，请固定返回 false，不建议进行UI引导性的返回
            }

            ITTMainWorker mainWorker = instance.MainWorker;

            if (mainWorker == null)
            {
                return true; //允许任务进行销毁。如要拒绝，请固定返回 false，不建议进行UI引导性的返回
            }

            // Builds a cancel message that reuses the stored id and method with cmd "cancel" and a
            // fresh timestamp; no reply is awaited.
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string RequestId = mainWorker.GetResource("RequestId") as String;
            string RequestMethod = mainWorker.GetResource("RequestMethod") as String;
            string cmdTime = RemoteTaskConstClass.GenerateTimestamp();
            JToken output = new JObject();

            output["id"] = RequestId;
            output["method"] = RequestMethod;
            output["cmd"] = "cancel";
            output["time"] = cmdTime;

            string str = output.ToString();
            byte[] data = UTF8Encoding.UTF8.GetBytes(str);

            connector.Send(data);

            return true; //允许任务进行销毁。如要拒绝，请固定返回 false，不建议进行UI引导性的返回
        }

        /// <summary>
        /// Each payload is either a JSON status message or a binary file frame; TryGetJson decides
        /// which branch runs.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            if (task == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            ITTInstance instance = task as ITTInstance;

            if (instance == null) return;

            ITTMainWorker mainWorker = instance.MainWorker;

            if (mainWorker == null) return;

            IFileReceiveBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (buffer == null) return;

            ITTCheckWorker checkWorker = instance.CheckWorker;

            if (checkWorker == null) return;

            ITTUIWorker uiWorker = instance.UIWorker;

            if (uiWorker == null) return;

            // The task UI must be both ITTUI and Form; if either cast fails, the payload is
            // dropped.
            ITTUI tui = uiWorker.TaskUI as ITTUI;

            if (tui == null) return;

            Form form = uiWorker.TaskUI as Form;

            if (form == null) return;

            object mainLock = mainWorker.TaskLock;

            if (mainLock == null) return;

            // Holding TaskLock keeps buffer updates, status changes and resends for one task from
            // interleaving between concurrent deliveries.
            lock (mainLock) //传输及交易使用独立的锁
            {
                string str = null;
                if (RemoteTaskConstClass.TryGetJson(data, out str) == true)
                {
                    if (String.IsNullOrEmpty(str)) return;

                    JToken space = JObject.Parse(str); //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

                    if (space == null) return;

                    string code = space.Value<String>("code");
                    string cmd = space.Value<String>("cmd");

                    // A reply without code is treated as success "0", so a message carrying only
                    // cmd is still processed.
                    if (String.IsNullOrEmpty(code))
                    {
                        code = "0";
                    }

                    if (code == "0")
                    {
                        // "end": timeout checks are turned off, cancelling is disabled and
                        // progress shows 100% before the buffered file is written.
                        if (cmd == "end")
                        {
                            checkWorker.Enable = false;
                            tui.CanCancle = false;
                            tui.OnProgress(1.0f);
                            string filePath = mainWorker.GetResource("FilePath") as string;
                            // null or empty buffered data leaves check false, which leads to the
                            // file error dialog instead of a write.
                            byte[] base64Data = buffer.GetDataBytes();
                            bool check = false;

                            if(base64Data != null && base64Data.Length > 0)
                            {
                                try
                                {
                                    // WriteAllBytes creates or overwrites the file; a null path, a
                                    // bad path or denied access throws, and the error is logged
                                    // and reported as a file error.
                                    File.WriteAllBytes(filePath, base64Data);

                                    check = true;
                                }
                                catch (Exception e)
                                {
                                    check = false;
                                    log.Error(e, $"日志文件写入失败");
                                }
                            }

                            /* 主界面调用方式 */

                            if(check == true)
                            {
                                string InfoText = LanguageHelper.Translate("${P500.MessageType.Question}");
                                string OpenFileIndexText = LanguageHelper.Translate("${P500.OpenFileIndex}");

                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                {
                                    // The folder holding the saved file is offered to the user; on
                                    // Yes, Explorer opens it, with the path quoted so spaces
                                    // survive.
                                    string parentPath = Directory.GetParent(filePath).FullName;

                                    if (parentPath != null && parentPath.Length > 0)
                                    {
                                        if (Directory.Exists(parentPath))
                                        {
                                            DialogResult r = MessageBox.Show(form, OpenFileIndexText, InfoText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                            if (r == DialogResult.Yes)
                                            {
                                                System.Diagnostics.Process.Start("explorer.exe", "\"" + parentPath + "\"");
                                            }
                                        }
                                    }
                                }));
                            }
                            else
                            {
                                string ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");

                                string FileErrorText = LanguageHelper.Translate("${P500.FileError}");

                                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                                {
                                    MessageBox.Show(form, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }));
                            }

                            // Stop is set right after the dialog is queued, so the task stops
                            // before the user answers.
                            mainWorker.Status = TaskStatusEnum.Stop;
                        }
                        else if (cmd == "ok")
                        {
                            // "ok": the device accepted the request and is preparing the file, so
                            // timeout checks stay off until the first frame turns them back on.
                            checkWorker.Enable = false;
                            log.Debug($"获取设备日志文件的请求已被接收，正在压缩日志文件");
                            string WaitLogFileText = LanguageHelper.Translate("${P500.WaitLogFile}");
                            tui.ShowMessage(WaitLogFileText);
                        }
                        else
                        {
                            // An unknown cmd stops the task with a log entry only and no dialog.
                            log.Error($"无法识别的命令: Cmd: {cmd}");

                            mainWorker.Status = TaskStatusEnum.Stop;
                        }
                    }
                    else
                    {
                        // A nonzero code shows the device-log error dialog and stops the task.
                        log.Debug($"未能成功获取设备日志: 错误代码: Code: {code}");
                        string ErrorMessageText = LanguageHelper.Translate("${P500.MessageType.Error}");

                        string FileErrorText = LanguageHelper.Translate("${P500.GetDeviceLogError}");

                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, FileErrorText, ErrorMessageText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));

                        mainWorker.Status = TaskStatusEnum.Stop;
                    }
                }
                else
                {
                    /* 传输文件内容 */
                    object check = null;
                    // Every decoded frame turns the check worker back on, so a transfer that
                    // stalls after any frame resumes timeout retries.
                    if (RemoteTaskConstClass.TryGetObject(data, typeof(ReceiveFileDataStruct), out check) == true)
                    {
                        checkWorker.Enable = true;
                        string GettingDeviceLogText = LanguageHelper.Translate("${P500.GettingDeviceLog}");
                        tui.ShowMessage(GettingDeviceLogText);
                        ReceiveFileDataStruct dataStruct = (ReceiveFileDataStruct)check;

                        if (dataStruct != null)
                        {
                            JToken src = source as JToken;

                            if (src == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

                            string src_NetworkCardId = mainWorker.GetResource("NetworkCardId") as String;
                            string src_RequestId = mainWorker.GetResource("RequestId") as String;
                            string src_RequestMethod = mainWorker.GetResource("RequestMethod") as String;

                            string dst_NetworkCardId = src.Value<String>("NetworkCardId");
                            string dst_RequestId = dataStruct.RequestId;
                            string dst_RequestMethod = dataStruct.RequestMethod;

                            // A frame is dropped unless the card id from source and the frame's
                            // request id and method all equal the stored values, so replies to
                            // another request never reach the buffer.
                            if (dst_NetworkCardId != src_NetworkCardId) return;

                            if (dst_RequestId != src_RequestId) return;

                            if (dst_RequestMethod != src_RequestMethod) return;


                            // Only the first BufSize bytes of Buffer are kept; Skip(0) leaves the
                            // sequence unchanged.
                            buffer.AddFrame(dataStruct.FileSeek, dataStruct.Buffer.Skip(0).Take(dataStruct.BufSize).ToArray());

                            // Example: FileSeek 3072 and FileSize 4096 give 0.75; the value comes
                            // from this frame's FileSeek.
                            double progress = (dataStruct.FileSeek * 1.0) / (dataStruct.FileSize * 1.0);
                            float uiProgress = (float)progress;

                            tui.OnProgress(uiProgress);

                            // The next chunk is requested at once, so the transfer runs one
                            // "continue" request per accepted frame.
                            Next(task);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends "begin" for the whole file; it runs at start and when a timeout occurs before any
        /// offset is known.
        /// </summary>
        private void Restart(object task)
        {
            if (task == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            ITTInstance instance = task as ITTInstance;

            if (instance == null) return;

            ITTMainWorker mainWorker = instance.MainWorker;

            if (mainWorker == null) return;

            /* 负责远程数据缓冲 */
            IFileReceiveBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (buffer == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            /* 负责通道数据传输 */
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string RequestId = mainWorker.GetResource("RequestId") as String;
            string RequestMethod = mainWorker.GetResource("RequestMethod") as String;
            string cmdTime = RemoteTaskConstClass.GenerateTimestamp();

            // SendTime is stamped before sending, so OnCheckTask counts its 12 seconds from this
            // request.
            buffer.SendTime = DateTime.Now;

            JToken output = new JObject();

            output["id"] = RequestId;
            output["method"] = RequestMethod;
            // Message fields: id and method identify the request, cmd selects the action and time
            // carries a fresh timestamp.
            output["cmd"] = "begin";
            output["time"] = cmdTime;

            string str = output.ToString();
            byte[] data = UTF8Encoding.UTF8.GetBytes(str);

            connector.Send(data);
        }

        /// <summary>
        /// Same as Restart, but asks for data from the buffer's FileSeek with cmd "continue".
        /// </summary>
        private void Next(object task)
        {
            if (task == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            ITTInstance instance = task as ITTInstance;

            if (instance == null) return;

            ITTMainWorker mainWorker = instance.MainWorker;

            if (mainWorker == null) return;

            /* 负责远程数据缓冲 */
            IFileReceiveBuffer buffer = mainWorker.GetResource("DataBuffer") as IFileReceiveBuffer;

            if (buffer == null) return; //防止非正常调用引发异常，以下请参考 PORT SDK 开发文档

            /* 负责通道数据传输 */
            INetworkConnector connector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string RequestId = mainWorker.GetResource("RequestId") as String;
            string RequestMethod = mainWorker.GetResource("RequestMethod") as String;
            string cmdTime = RemoteTaskConstClass.GenerateTimestamp();

            buffer.SendTime = DateTime.Now;

            JToken output = new JObject();

            output["id"] = RequestId;
            output["method"] = RequestMethod;
            output["cmd"] = "continue";
            // FileSeek.Value throws InvalidOperationException when FileSeek is null; OnCheckTask
            // calls Next only when FileSeek has a value.
            output["file_seek"] = buffer.FileSeek.Value;
            output["time"] = cmdTime;

            string str = output.ToString();
            byte[] data = UTF8Encoding.UTF8.GetBytes(str);

            connector.Send(data);
        }
    }
}
