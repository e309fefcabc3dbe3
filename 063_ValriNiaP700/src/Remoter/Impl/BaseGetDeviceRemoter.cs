/*
 * Fetches a device's configuration over the network as a chunked transfer and returns it as a JSON
 * view. GetDevice builds a task from UI, check and main workers. It stores the connector, request
 * id and method, card id and receive buffer as named resources on the main worker, sends a "begin"
 * request and then blocks on the main worker's AutoResetEvent. OnDataReceived keeps only replies
 * that match the request, appends each frame and asks for the next one with "continue". On "end"
 * it hands the assembled text to the subclass's GetDeviceFromXml. OnCheckTask resends after a
 * stall, and OnCancel sends "cancel". Every handler looks up shared state by string key, so those
 * keys must stay identical everywhere.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
    public abstract class BaseGetDeviceRemoter : IGetDeviceRemoter
    {
        /// <summary>
        /// Set through the AppResource attribute and used only to translate the title and message
        /// of the two error message boxes.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI.BeginInvoke posts each message box to the thread that owns the root control,
        /// instead of showing it from the callback's own thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        private static ILogger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Subclasses turn the reassembled reply text into the device view. A null result or an
        /// XmlException both end in the get-device error box; any other exception leaves
        /// OnDataReceived while it holds the task lock.
        /// </summary>
        public abstract JToken GetDeviceFromXml(string xmlText);

        /// <summary>
        /// param must carry NetworkCardId and IPAddress. The result is main.TaskResult, which this
        /// class sets only after a complete reply has been parsed into a non-null view.
        /// </summary>
        public JToken GetDevice(JToken param)
        {
            var networkCardId = param.Value<string>(@"NetworkCardId");
            var ipAddress = param.Value<string>(@"IPAddress");

            var task = new TTInstanceImpl();
            var ui = new TTUIWorkerImpl();
            ui.Enable = true;
            ui.OnCreateUI = () => new GetDeviceRemoteTaskPage();
            task.UIWorker = ui;

            var check = new TTCheckWorkerImpl();
            check.Enable = true;
            // These match the hard-coded limits in OnCheckTask (6 resends, 12 seconds), so change
            // both places together.
            check.ErrorMax = 6;
            check.Interval = 12;
            check.OnCheck = OnCheckTask;
            check.OnError = OnError;
            task.CheckWorker = check;

            var main = new TTMainWorkerImpl();
            main.OnCancel = OnCancel;
            task.MainWorker = main;
            // GetDevice blocks on this event after the first send. Nothing in this class sets it;
            // the main worker holds it.
            var are = new AutoResetEvent(false);
            main.ARE = are;

            var conn = new NetworkConnectorImpl();
            conn.NetworkCardId = networkCardId;
            conn.RemoteIPAddressString = ipAddress;
            conn.OnDataReceived = OnDataReceived;
            conn.Task = task;
            conn.RenderUI();
            main.AddResource(@"NetworkConnector", conn);

            // The id and method are kept as resources so that every handler stamps outgoing
            // requests with them and rejects replies for any other request.
            var requestId = RemoteTaskConstClass.GenerateRequestId();
            var requestMethod = @"sytavik.event.get.config";
            main.AddResource(@"NetworkCardId", networkCardId);
            main.AddResource(@"RequestId", requestId);
            main.AddResource(@"RequestMethod", requestMethod);

            // The buffer collects frames and also carries the send time, retry count and current
            // file seek that the handlers read.
            var dataBuffer = new FileReceiveBufferImpl();
            main.AddResource(@"DataBuffer", dataBuffer);

            // Restart reads the connector and buffer resources registered above, so it has to come
            // after them and after the connector has started.
            task.Run();
            conn.Startup();
            Restart(task);
            are.WaitOne();
            are.Close();
            are = null;

            return main.TaskResult as JToken;
        }

        /// <summary>
        /// Returns false only when the last send is at least 12 seconds old. For each such stall up
        /// to 6, it resends: "begin" if no frame has arrived yet (FileSeek is null), otherwise
        /// "continue" from FileSeek. Example: a send at t=0s and a check at t=13s gives a delay of
        /// 13s, which is at least 12s, so ErrorCount goes from 0 to 1 and a request is sent again.
        /// At ErrorCount 6 it still returns false but sends nothing more.
        /// </summary>
        private bool OnCheckTask(object task)
        {
            bool success = true;
            if (task is not ITTInstance _task)
                return success;

            if (_task.MainWorker is not ITTMainWorker _main)
                return success;

            if (_main.GetResource(@"DataBuffer") is not IFileReceiveBuffer _dataBuffer)
                return success;

            // A missing send time is logged but reported as success, so no resend happens.
            if (!_dataBuffer.SendTime.HasValue)
            {
                log.Error(@"无法获取当前包的发送时间");
                return true;
            }

            var now = DateTime.Now;
            var delay = now - _dataBuffer.SendTime.Value;
            var max = new TimeSpan(0, 0, 12);
            if (delay >= max)
            {
                success = false;
                if (_dataBuffer.ErrorCount < 6)
                {
                    _dataBuffer.ErrorCount++;
                    if (!_dataBuffer.FileSeek.HasValue)
                    {
                        Restart(task);
                    }
                    else
                    {
                        Next(task);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// The check worker's error callback. It shows the timeout message owned by the task's
        /// form, and does nothing if any worker or the form is missing.
        /// </summary>
        private void OnError(object task)
        {
            if (task is not ITTInstance _task)
                return;

            if (_task.MainWorker is not ITTMainWorker _main)
                return;

            if (_task.UIWorker is not ITTUIWorker _ui)
                return;

            if (_ui.TaskUI is not Form _form)
                return;

            var title = LanguageHelper.Translate(@"${P700.MessageType.Error}");
            var message = LanguageHelper.Translate(@"${P700.GetDeviceTimeout}");
            GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate
            {
                MessageBox.Show(_form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }

        /// <summary>
        /// Sends "cancel" with the same id and method as the transfer so the device can match it.
        /// It returns true in every path, even when a resource is missing.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task is not ITTInstance _task)
                return true;

            if (_task.MainWorker is not ITTMainWorker _main)
                return true;

            if (_main.GetResource(@"NetworkConnector") is not INetworkConnector _conn)
                return true;

            var requestId = _main.GetResource(@"RequestId") as string;
            var requestMethod = _main.GetResource(@"RequestMethod") as string;
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
            JToken json = new JObject();
            json[@"id"] = requestId;
            json[@"method"] = requestMethod;
            json[@"cmd"] = @"cancel";
            json[@"time"] = timestamp;
            var data = RemoteTaskConstClass.ToByteArray(json); 
            _conn.Send(data);

            return true;
        }

        /// <summary>
        /// source is a JToken holding the replying card id and IP; data is one serialized
        /// FileDataStruct. Any failed guard drops the packet without a log entry.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {   
            if (task is not ITTInstance _task)
                return;

            if (_task.MainWorker is not ITTMainWorker _main)
                return;

            var dataBuffer = _main.GetResource(@"DataBuffer") as IFileReceiveBuffer;
            if (dataBuffer is not IFileReceiveBuffer _dataBuffer)
                return;

            var check = _task.CheckWorker;
            if (check is not ITTCheckWorker _check)
                return;

            if (_task.UIWorker is not ITTUIWorker _ui)
                return;

            var _t = _ui.TaskUI as ITTUI;
            if (_t is not ITTUI)
                return;

            var form = _ui.TaskUI as Form;
            if (form is not Form _form)
                return;

            var config = source as JToken;
            if (config is not JToken)
                return;

            var taskLock = _main.TaskLock;
            if (taskLock is null)
                return;

            // Frame handling, result assignment and status change all happen under the main
            // worker's task lock.
            lock (taskLock)
            {
                object tmp = default;
                if (!RemoteTaskConstClass.TryGetObject(data, typeof(FileDataStruct), out tmp))
                    return;

                if (tmp is not FileDataStruct)
                    return;

                var requestData = (FileDataStruct)tmp;
                if (requestData is not FileDataStruct)
                    return;

                var networkCardId = _main.GetResource(@"NetworkCardId") as string;
                var requestId = _main.GetResource(@"RequestId") as string;
                var requestMethod = _main.GetResource(@"RequestMethod") as string;

                var respNetworkCardId = config.Value<string>(@"NetworkCardId");
                var respIPAddress = config.Value<string>(@"IPAddress");

                var respRequestId = requestData.RequestId;
                var respRequestMethod = requestData.MethodName;

                // A reply for another card, method or request id is ignored without a resend; the
                // check worker's 12-second timeout recovers from the miss.
                if (respNetworkCardId != networkCardId)
                    return;

                if (respRequestMethod != requestMethod)
                    return;

                if (respRequestId != requestId)
                    return;

                // Only the first BufSize bytes of Buffer are payload; they are stored at this
                // frame's FileSeek.
                dataBuffer.AddFrame(requestData.FileSeek, requestData.Buffer.Skip(0).Take(requestData.BufSize).ToArray());
                if (requestData.Cmd == @"end")
                {
                    JToken device = default;
                    // Once the last frame is in, checking is disabled and cancel is switched off
                    // before parsing begins.
                    check.Enable = false;
                    _t.CanCancle = false;

                    var replyXML = dataBuffer.GetDataString();
                    if (string.IsNullOrEmpty(replyXML))
                    {
                        log.Error(@"无法获取设备配置的字符串");
                    }
                    else
                    {
                        try
                        {
                            device = GetDeviceFromXml(replyXML);
                        }
                        catch (System.Xml.XmlException ex)
                        {
                            log.Error(ex, @"设备配置的XML格式无效");
                        }
                        if (device is null)
                        {
                            log.Error(@"无法将设备配置节点转化为设备配置视图");
                        }
                        else
                        {
                            // The view receives the card id and IP from the reply's source rather
                            // than from the parsed XML.
                            device[@"NetworkCardId"] = respNetworkCardId;
                            device[@"IPAddress"] = respIPAddress;
                        }
                    }

                    if (device is not null)
                    {
                        _main.TaskResult = device;
                    }
                    else
                    {
                        var title = LanguageHelper.Translate(@"${P700.MessageType.Error}");
                        var message = LanguageHelper.Translate(@"${P700.GetDeviceError}");
                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate
                        {
                            MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                    }

                    // Status 3 is set on both success and failure; on failure TaskResult stays
                    // unset, and an error box is shown instead.
                    _main.Status = 3;
                }
                else
                {
                    // Any command other than "end" requests the next chunk, which also refreshes
                    // SendTime for OnCheckTask.
                    Next(task);
                }
            }
        }

        /// <summary>
        /// Starts the transfer from offset 0 and stamps SendTime so that OnCheckTask measures the
        /// stall from this send.
        /// </summary>
        private void Restart(object task)
        {
            if (task is not ITTInstance _task)
                return;

            if (_task.MainWorker is not ITTMainWorker _main)
                return;

            if (_main.GetResource(@"DataBuffer") is not IFileReceiveBuffer _dataBuffer)
                return;

            if (_main.GetResource(@"NetworkConnector") is not INetworkConnector _conn)
                return;

            var requestId = _main.GetResource(@"RequestId") as string;
            var requestMethod = _main.GetResource(@"RequestMethod") as string;
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
            _dataBuffer.SendTime = DateTime.Now;
            JToken json = new JObject();
            json[@"id"] = requestId;
            json[@"method"] = requestMethod;
            json[@"cmd"] = @"begin";
            json[@"file_seek"] = 0;
            json[@"time"] = timestamp;
            var data = RemoteTaskConstClass.ToByteArray(json);
            _conn.Send(data);
        }

        /// <summary>
        /// Requests the chunk at FileSeek.Value, which throws if FileSeek has no value; OnCheckTask
        /// calls this only when HasValue is true.
        /// </summary>
        private void Next(object task)
        {
            if (task is not ITTInstance _task)
                return;

            if (_task.MainWorker is not ITTMainWorker _main)
                return;

            if (_main.GetResource(@"DataBuffer") is not IFileReceiveBuffer _dataBuffer)
                return;

            if (_main.GetResource(@"NetworkConnector") is not INetworkConnector _conn)
                return;

            var requestId = _main.GetResource(@"RequestId") as string;
            var requestMethod = _main.GetResource(@"RequestMethod") as string;
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
            _dataBuffer.SendTime = DateTime.Now;
            JToken json = new JObject();
            json[@"id"] = requestId;
            json[@"method"] = requestMethod;
            json[@"cmd"] = @"continue";
            json[@"file_seek"] = _dataBuffer.FileSeek.Value;
            json[@"time"] = timestamp;
            var data = RemoteTaskConstClass.ToByteArray(json);
            _conn.Send(data);
        }
    }
}
