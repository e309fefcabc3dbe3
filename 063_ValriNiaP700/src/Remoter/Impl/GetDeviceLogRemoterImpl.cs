/*
 * Downloads a log file from a remote device in chunks over a network connector and saves it to a
 * local path. GetDeviceLog builds a task from a UI worker, a check worker and a main worker. It
 * stores the connector, ids, target path and a receive buffer as named resources on the main
 * worker, then sends a "begin" request. OnDataReceived keeps only replies matching this card,
 * method and request id, adds each chunk to the buffer and asks for the next one, and on "end"
 * writes the file and offers to open its folder. OnCheckTask resends a request when no reply has
 * arrived within 12 seconds, and OnCancel sends a "cancel" request.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// Exposed as the IGetDeviceLogRemoter service named GetDeviceLogRemoter. The two public fields
    /// below are marked as AppResource and are never assigned in this class, so they must be set
    /// from outside before any translation or dialog is shown.
    /// </summary>
    [AppService(Name="GetDeviceLogRemoter",Type=typeof(IGetDeviceLogRemoter))]
    public class GetDeviceLogRemoterImpl:IGetDeviceLogRemoter
    {
        /// <summary>
        /// Shared logger; it records a missing send time in OnCheckTask and file write failures in
        /// OnDataReceived.
        /// </summary>
        private static NLog.Logger log=NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Translates the message keys used in the timeout and file error dialogs.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// Its RootGUI is used to marshal every message box onto the GUI thread.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        /// <summary>
        /// Sets up and starts one download; every later step runs through the callbacks wired here,
        /// which all receive the task object and read their state from its main worker's resources.
        /// </summary>
        public void GetDeviceLog(JToken param)
        {
            // With Newtonsoft a missing key yields null here; the values are passed on without
            // checks.
            string networkCardId = param.Value<string>("NetworkCardId");
            string remoteIPAddressString = param.Value<string>("IPAddress");
            string saveFilePath = param.Value<string>("FilePath");
            //create task
            ITTInstance ttInstance = new TTInstanceImpl();
            //create ui worker
            ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
            ttUIWorker.Enable = true;
            // The worker creates the task page through this factory. OnError and OnDataReceived
            // later need that page to be both an ITTUI and a Form.
            ttUIWorker.OnCreateUI = () => new GetDeviceLogRemoteTaskPage();
            ttInstance.UIWorker = ttUIWorker;
            //create check worker
            ITTCheckWorker ttCheckWorker = new TTCheckWorkerImpl();
            ttCheckWorker.Enable = true;
            // ErrorMax 6 and Interval 12 match the limits hardcoded in OnCheckTask (error count
            // below 6, 12 second timeout), so changing one side alone makes them disagree.
            ttCheckWorker.ErrorMax = 6;
            ttCheckWorker.Interval = 12;
            ttCheckWorker.OnCheck = OnCheckTask;
            ttCheckWorker.OnError = OnError;
            ttInstance.CheckWorker = ttCheckWorker;
            //create main worker
            ITTMainWorker ttMainWorker = new TTMainWorkerImpl();
            // Sends a "cancel" request when the user cancels the task.
            ttMainWorker.OnCancel = OnCancel;
            ttInstance.MainWorker = ttMainWorker;
            //create UDP connection object
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = remoteIPAddressString;
            // Replies are routed to OnDataReceived together with the task set on the next line,
            // which is how that callback finds the buffer and workers.
            networkConnector.OnDataReceived = OnDataReceived;
            networkConnector.Task = ttInstance;
            networkConnector.RenderUI();//Render Distribute UI
            // Resources are looked up by these exact string keys in every callback below, so a
            // renamed key must be changed everywhere or the lookups silently fail their type
            // checks.
            ttMainWorker.AddResource("NetworkConnector", networkConnector);
            //create UDP request content
            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string requestMethod = "sytavik.event.get.log";
            ttMainWorker.AddResource("NetworkCardId", networkCardId);
            ttMainWorker.AddResource("RequestId", requestId);
            ttMainWorker.AddResource("RequestMethod", requestMethod);
            ttMainWorker.AddResource("FilePath", saveFilePath);
            // The buffer collects the chunks and also carries SendTime, ErrorCount and FileSeek,
            // which drive the timeout and resend logic.
            IFileReceiveBuffer dataBuffer = new FileReceiveBufferImpl();
            ttMainWorker.AddResource("DataBuffer", dataBuffer);
            //note: data buffer should be created before task running finished
            ttInstance.Run();
            networkConnector.Startup();
            Restart(ttInstance);
        }
        /// <summary>
        /// Periodic health check. It returns true when there is no buffer, no send time yet, or the
        /// last request is younger than 12 seconds; otherwise it returns false. For example, a
        /// request sent at t and checked at t+13s gives 13s ≥ 12s: result false, ErrorCount 0
        /// becomes 1, and the request is sent again.
        /// </summary>
        private bool OnCheckTask(object task)
        {
            bool result = true;
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    if (ttMainWorker.GetResource("DataBuffer") is IFileReceiveBuffer dataBuffer)
                    {
                        //check PDU exception
                        if (dataBuffer.SendTime == null)
                        {
                            // SendTime stays null until Restart has run, so the check passes
                            // rather than counting an error.
                            log.Error("无法获取当前包的发送时间");
                            //maybe program never start, then nothing to do
                        }
                        else
                        {
                            var now = DateTime.Now;
                            var timeSpan = now - dataBuffer.SendTime.Value;
                            var maxSecondInterval = new TimeSpan(0, 0, 12);
                            // The comparison is inclusive, so exactly 12 seconds already counts as
                            // a timeout.
                            if (timeSpan>=maxSecondInterval)
                            {
                                result = false;
                                // After six resends the count stays at 6. The method still returns
                                // false but sends nothing more.
                                if (dataBuffer.ErrorCount < 6)
                                {
                                    dataBuffer.ErrorCount++;
                                    //send request again
                                    if (dataBuffer.FileSeek == null)
                                    {
                                        Restart(task);
                                    }
                                    else
                                    {
                                        Next(task);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Only shows a translated timeout message over the task page. It does not stop the task,
        /// and the page stays open for the user to close.
        /// </summary>
        private void OnError(object task)
        {
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    //show UI error message
                    if (ttInstance.UIWorker is ITTUIWorker ttUIWorker)
                    {
                        if (ttUIWorker.TaskUI is System.Windows.Forms.Form form)
                        {
                            var title = LanguageHelper.Translate("${P700.MessageType.Error}");
                            var message = LanguageHelper.Translate("${P700.GetDeviceLogTimeout}");
                            // BeginInvoke queues the dialog onto the root GUI thread and returns
                            // at once, so this handler does not block until the user clicks OK.
                            GUIStack.RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                            {
                                System.Windows.Forms.MessageBox.Show(form, message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            }));
                        }
                    }
                    //then wait user close the task page
                }
            }
        }

        /// <summary>
        /// Sends a "cancel" request carrying the same id and method as the download. It returns
        /// true even when no connector is found and nothing is sent.
        /// </summary>
        private bool OnCancel(object task)
        {
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    //prepare to send cancel PDU and close UI
                    if (ttMainWorker.GetResource("NetworkConnector") is INetworkConnector networkConnector)
                    {
                        var requestId = ttMainWorker.GetResource("RequestId") as string;
                        var requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
                        var timestamp = RemoteTaskConstClass.GenerateTimestamp();
                        JToken jtContent = new JObject();
                        jtContent["id"] = requestId;
                        jtContent["method"] = requestMethod;
                        jtContent["cmd"] = "cancel";
                        jtContent["time"] = timestamp;
                        var data = RemoteTaskConstClass.ToByteArray(jtContent);
                        networkConnector.Send(data);
                    }
                }
            }
            return true;
        }
        
        /// <summary>
        /// Handles one reply. The raw bytes hold the chunk, and source must be a JToken whose
        /// NetworkCardId identifies the card it arrived on. If any worker, the buffer, the page
        /// type or the source type is missing, the packet is ignored without a resend;
        /// OnCheckTask's timeout is what retries.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    if (ttMainWorker.GetResource("DataBuffer") is IFileReceiveBuffer dataBuffer)
                    {
                        if (ttInstance.CheckWorker is ITTCheckWorker ttCheckWorker)
                        {
                            if (ttInstance.UIWorker is ITTUIWorker ttUIWorker)
                            {
                                if (ttUIWorker.TaskUI is ITTUI aTaskUI)
                                {
                                    if (ttUIWorker.TaskUI is System.Windows.Forms.Form form)
                                    {
                                        if (source is JToken jt)
                                        {
                                            // A null task lock drops the packet. Otherwise the
                                            // lock serialises this handler with other code using
                                            // the same lock, so chunks are added and follow-up
                                            // requests sent one at a time.
                                            var taskLock = ttMainWorker.TaskLock;
                                            if (taskLock == null)
                                            {
                                                return;
                                            }
                                            lock (taskLock)
                                            {
                                                object obj = null;
                                                // Bytes that do not parse into a FileDataStruct are
                                                // dropped here, again relying on the check timeout
                                                // to request them again.
                                                if (RemoteTaskConstClass.TryGetObject(data, typeof(FileDataStruct), out obj))
                                                {
                                                    if (obj is FileDataStruct fileData)
                                                    {
                                                        var localNetworkCardId = ttMainWorker.GetResource("NetworkCardId") as string;
                                                        var localRequestId = ttMainWorker.GetResource("RequestId") as string;
                                                        var localRequestMethod = ttMainWorker.GetResource("RequestMethod") as string;

                                                        var remoteNetworkCardId = jt.Value<string>("NetworkCardId");
                                                        var remoteRequestId = fileData.RequestId;
                                                        var remoteRequestMethod = fileData.MethodName;
                                                        // Together these three tests discard replies for
                                                        // another card, another method or an earlier request
                                                        // id, such as late answers to a previous download.
                                                        if (remoteNetworkCardId != localNetworkCardId)
                                                        {
                                                            return;
                                                        }
                                                        if (remoteRequestMethod != localRequestMethod)
                                                        {
                                                            return;
                                                        }
                                                        if (remoteRequestId != localRequestId)
                                                        {
                                                            return;
                                                        }

                                                        //save byte to file system
                                                        dataBuffer.AddFrame(fileData.FileSeek, fileData.Buffer.Skip(0).Take(fileData.BufSize).ToArray());
                                                        // The final chunk's frame has already been added
                                                        // above, so the buffer is complete before the file
                                                        // is assembled.
                                                        if (fileData.Cmd == "end")
                                                        {
                                                            //disable check
                                                            ttCheckWorker.Enable = false;
                                                            // Once the last chunk is in, checking stops and the
                                                            // user can no longer cancel, so no resend or cancel
                                                            // request follows the end.
                                                            aTaskUI.CanCancle = false;
                                                            //update UI
                                                            aTaskUI.OnProgress(1f);
                                                            //write file
                                                            var localFilePath = ttMainWorker.GetResource("FilePath") as string;
                                                            // Assembles all received frames into the file
                                                            // contents.
                                                            var bytes = dataBuffer.GetDataBytes();
                                                            // A null or empty result writes nothing and shows no
                                                            // message, but the status is still set to 3 below.
                                                            if (bytes == null)
                                                            {
                                                                //data no found?
                                                                
                                                            }
                                                            else if (bytes.Length < 1)
                                                            {
                                                                //data no found?
                                                                
                                                            }
                                                            else
                                                            {
                                                                try
                                                                {
                                                                    // WriteAllBytes creates the file or overwrites an
                                                                    // existing one at that path.
                                                                    File.WriteAllBytes(localFilePath, bytes);
                                                                }
                                                                catch (Exception ex)
                                                                {
                                                                    // On failure the error is logged and shown over the
                                                                    // task page, and the status is set to 3. The early
                                                                    // return skips the open-folder prompt.
                                                                    log.Error(ex, "日志文件写入失败");

                                                                    var ErrorMessageText = LanguageHelper.Translate("${P700.MessageType.Error}");
                                                                    var FileErrorText = LanguageHelper.Translate("${P700.Device.Log.FileError}");
                                                                    GUIStack.RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                                                    {
                                                                        System.Windows.Forms.MessageBox.Show(form, FileErrorText, ErrorMessageText, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                                                    }));
                                                                    ttMainWorker.Status = 3;
                                                                    return;
                                                                }
                                                                // The folder containing the saved file is offered
                                                                // for opening.
                                                                string indexPath = Directory.GetParent(localFilePath).FullName;
                                                                if (!string.IsNullOrEmpty(indexPath))
                                                                {
                                                                    if (Directory.Exists(indexPath))
                                                                    {
                                                                        // These two lookups fetch the language helper
                                                                        // through the application's service registry by
                                                                        // name, not through the LanguageHelper field.
                                                                        var InfoText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.MessageType.Question}");
                                                                        var OpenFileIndexText = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Device.Log.OpenFileIndex}");
                                                                        GUIStack.RootGUI.BeginInvoke(new System.Windows.Forms.MethodInvoker(() =>
                                                                        {
                                                                            // The question dialog runs on the GUI thread, and
                                                                            // Explorer is only launched if the user answers Yes.
                                                                            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(form, OpenFileIndexText, InfoText, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
                                                                            if (result == System.Windows.Forms.DialogResult.Yes)
                                                                            {
                                                                                // The folder path is wrapped in quotes so paths
                                                                                // containing spaces reach Explorer as a single
                                                                                // argument.
                                                                                Process.Start("explorer.exe", "\"" + indexPath + "\"");
                                                                            }
                                                                        }));
                                                                    }
                                                                }
                                                            }
                                                            //close task
                                                            ttMainWorker.Status = 3;
                                                            //then, wait user close the page
                                                        }
                                                        else
                                                        {
                                                            //update UI progress
                                                            var progress = (fileData.FileSeek*1.0) / (fileData.FileSize*1.0);
                                                            // Progress is the fraction of the file already
                                                            // received, from FileSeek over FileSize; for
                                                            // example, 2048 of 8192 bytes gives 0.25.
                                                            var uiProgress = (float)progress;
                                                            aTaskUI.OnProgress(uiProgress);
                                                            // Asks for the next chunk from the buffer's FileSeek
                                                            // while still inside the task lock.
                                                            Next(task);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends a "begin" request with file_seek 0 and records the send time that OnCheckTask
        /// measures its 12 second timeout from. It is used both for the first request and when no
        /// chunk has arrived yet.
        /// </summary>
        private void Restart(object task)
        {
            //send 'begin' PDU
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    if (ttMainWorker.GetResource("DataBuffer") is IFileReceiveBuffer dataBuffer)
                    {
                        if (ttMainWorker.GetResource("NetworkConnector") is INetworkConnector networkConnector)
                        {
                            var requestId = ttMainWorker.GetResource("RequestId") as string;
                            var requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
                            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
                            // The send time is set before sending, so the timeout clock covers the
                            // time until the reply arrives.
                            dataBuffer.SendTime = System.DateTime.Now;
                            JToken jtContent = new JObject();
                            jtContent["id"] = requestId;
                            jtContent["method"] = requestMethod;
                            jtContent["cmd"] = "begin";
                            jtContent["file_seek"] = 0;
                            jtContent["time"] = timestamp;
                            var data = RemoteTaskConstClass.ToByteArray(jtContent);
                            networkConnector.Send(data);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sends a "continue" request from the buffer's current FileSeek and resets the send time.
        /// It requires FileSeek to be set; OnCheckTask only calls it when FileSeek is not null, and
        /// OnDataReceived calls it only after adding a frame.
        /// </summary>
        private void Next(object task)
        {
            //send 'next' PDU
            if (task is ITTInstance ttInstance)
            {
                if (ttInstance.MainWorker is ITTMainWorker ttMainWorker)
                {
                    if (ttMainWorker.GetResource("DataBuffer") is IFileReceiveBuffer dataBuffer)
                    {
                        if (ttMainWorker.GetResource("NetworkConnector") is INetworkConnector networkConnector)
                        {
                            var requestId = ttMainWorker.GetResource("RequestId") as string;
                            var requestMethod = ttMainWorker.GetResource("RequestMethod") as string;
                            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
                            dataBuffer.SendTime = System.DateTime.Now;
                            JToken jtContent = new JObject();
                            jtContent["id"] = requestId;
                            jtContent["method"] = requestMethod;
                            jtContent["cmd"] = "continue";
                            // The offset is taken from the buffer, not from the received packet,
                            // so the resume point follows what the buffer has actually stored.
                            jtContent["file_seek"] = dataBuffer.FileSeek.Value;
                            jtContent["time"] = timestamp;
                            var data = RemoteTaskConstClass.ToByteArray(jtContent);
                            networkConnector.Send(data);
                        }
                    }
                }
            }
        }
    }
}
