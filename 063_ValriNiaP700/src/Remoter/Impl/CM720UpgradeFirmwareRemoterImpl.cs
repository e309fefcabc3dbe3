/*
 * Runs a firmware upgrade of a remote device over a network connector. The package is unpacked
 * from a .tar.gz into a temp folder, its "config" INI names the firmware file, and
 * P700RemoteTaskManager decrypts that file. The resulting bytes are then sent frame by frame
 * through a send buffer. UpgradeFirmware builds a task from UI, check and main workers and stores
 * the connector, request id and method, network card id and buffer as named main-worker resources,
 * which every callback looks up again by name. The next frame goes out only after a reply with the
 * current file seek arrives; OnCheckTask resends a frame when its reply is overdue, and OnCancel
 * sends a cancel message tied to the same request.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using ValriNia.Common.TATK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.IO.INI;
using System.IO;
using ICSharpCode.SharpZipLib.Tar;
using ICSharpCode.SharpZipLib.GZip;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// 远程升级P700固件任务实现
    /// </summary>
    [AppService(Name = "CM720UpgradeFirmwareRemoter", Type = typeof(ICM720UpgradeFirmwareRemoter))]
    public class CM720UpgradeFirmwareRemoterImpl : ICM720UpgradeFirmwareRemoter
    {

        /// <summary>
        /// 多语言转换器
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// 界面堆栈
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 临时文件目录
        /// </summary>
        [AppResource("TempDirectory")]
        public string TempDirectory;

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 升级固件
        /// </summary>
        /// <param name="param">包含升级固件任务所需的网卡Id，升级固件文件路径等信息的JSON对象</param>
        public void UpgradeFirmware(JToken param)
        {
            // Missing keys give null here; the network card id is later compared against the card
            // a reply came from, and IPAddress becomes the connector's remote address.
            string networkCardId = param.Value<string>("NetworkCardId");
            string remoteEP = param.Value<string>("IPAddress");
            string filePath = param.Value<string>("FilePath");

            ITTInstance task = new TTInstanceImpl();

            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            uiWorker.Enable = true;
            // The task page is not built here; the UI worker calls this factory when it needs the
            // page.
            uiWorker.OnCreateUI = () => { return new CM720UpgradeFirmwareRemoteTaskPage(); };
            task.UIWorker = uiWorker;

            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            // The check worker stays off while the package is unpacked and decrypted, and is
            // switched on only after the first frame is sent. ErrorMax 6 and Interval 12 equal the
            // retry limit and 12-second delay hard-coded in OnCheckTask, so changing one side
            // alone puts them out of step.
            checkWorker.Enable = false;
            checkWorker.ErrorMax = 6;
            checkWorker.Interval = 12;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;

            task.CheckWorker = checkWorker;

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            mainWorker.OnCancel = OnCancel;

            task.MainWorker = mainWorker;

            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = remoteEP;
            networkConnector.OnDataReceived = OnDataReceived;
            networkConnector.Task = task;
            networkConnector.RenderUI();

            // Send, OnCancel, OnCheckTask and OnDataReceived fetch these resources by the same
            // string keys. If a key is renamed here, those methods find nothing and return early
            // without sending or reporting anything.
            mainWorker.AddResource("NetworkConnector", networkConnector);

            // This id goes into every data and cancel message, and replies carrying another id are
            // dropped in OnDataReceived.
            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string requestMethod = "sytavik.event.set.upgrade";

            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestId", requestId);
            mainWorker.AddResource("RequestMethod", requestMethod);

            IFileSendBuffer dataBuffer = new FileSendBufferImpl();
            mainWorker.AddResource("DataBuffer", dataBuffer);
            
            task.Run();

            networkConnector.Startup();

            // TaskUI is read after Run. When it is not an ITTUI, the cancel toggling below is
            // skipped.
            ITTUI tui = uiWorker.TaskUI as ITTUI;
            if (tui != null)
            {
                // Cancelling is blocked while the package is prepared. It is re-enabled only after
                // the first frame has gone out, so it stays blocked on the error paths.
                tui.CanCancle = false;
            }

            JToken _params = new JObject();
            _params["FilePath"] = filePath;
            JToken fileInfo = GetFileInfo(_params);
            if(fileInfo != null)
            {
                // This is null when GetFileInfo could not resolve a firmware entry inside the
                // extraction folder.
                filePath = fileInfo.Value<string>("FilePath");

                byte[] data = P700RemoteTaskManager.CM720DecryptUpgradeFirmwareFile(filePath);

                // The decrypted image is held in the byte array, so the extracted files are no
                // longer needed and the temp folder is removed straight away.
                ClearTempPath(fileInfo);

                if (data != null && data.Length > 0)
                {
                    // 2048 is passed to Load together with the image. GetNextFrame is called
                    // before the first Send because Send reads Frame.FileSeek to choose the frame
                    // type.
                    dataBuffer.Load(data, 2048);
                    dataBuffer.Transmitting = false;
                    dataBuffer.GetNextFrame();

                    // The first frame is sent before the check worker is enabled. Send stamps
                    // SendTime, so the first check finds a send time instead of logging that none
                    // exists.
                    Send(task);

                    checkWorker.Enable = true;                    
                    if (tui != null)
                    {
                        tui.CanCancle = true;
                    }
                }
                else
                {
                    Form form = uiWorker.TaskUI as Form;
                    if (form != null)
                    {
                        string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                        string message = LanguageHelper.Translate("${P700.UpdateFirmwareFileError}");
                        // Control.Invoke runs the dialog on the root GUI's thread and waits for it
                        // to close. The status is therefore set only after the user dismisses the
                        // message.
                        GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }
                    // The same status value is set on every terminal path in this class, whether
                    // success or failure.
                    mainWorker.Status = 3;
                }
            }
            else
            {
                Form form = uiWorker.TaskUI as Form;
                if (form != null)
                {
                    string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P700.UpdateFirmwareFileError}");
                    GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }
                mainWorker.Status = 3;
            }
        }

        /// <summary>
        /// 检查升级任务状态
        /// </summary>
        /// <param name="task">任务实例</param>
        /// <returns>false表示当前包响应超时，true表示任务正常</returns>
        private bool OnCheckTask(object task)
        {
            // Missing pieces count as "healthy" (true), so a task without a buffer or a send time
            // is never reported as timed out.
            if (task == null)
            {
                return true;
            }

            ITTInstance _task = task as ITTInstance;
            if (_task == null)
            {
                return true;
            }

            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null)
            {
                return true;
            }

            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return true;
            }

            if (!dataBuffer.SendTime.HasValue)
            {
                log.Error("无法获取当前包的发送时间");
                return true;
            }

            DateTime now = DateTime.Now;

            // The delay is measured from the latest transmission of the current frame, because
            // Send restamps SendTime on every resend. For example, a frame sent at t and checked
            // at t+13 s gives 13 s ≥ 12 s, so the check counts as overdue.
            TimeSpan delay = now - dataBuffer.SendTime.Value;
            TimeSpan maxDelay = new TimeSpan(0, 0, 12);

            if (delay >= maxDelay)
            {
                // Each overdue check raises ErrorCount and resends the same frame until ErrorCount
                // reaches 6. After that, overdue checks still return false but nothing is resent.
                if (dataBuffer.ErrorCount < 6)
                {
                    dataBuffer.ErrorCount++;

                    this.Send(task);
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 升级失败处理
        /// </summary>
        /// <param name="task">任务实例</param>
        private void OnError(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance _task = task as ITTInstance;
            if (_task == null)
            {
                return;
            }

            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            ITTUIWorker uiWorker = _task.UIWorker;
            if (uiWorker == null)
            {
                return;
            }

            Form form = uiWorker.TaskUI as Form;
            if (form == null)
            {
                return;
            }

            string title = LanguageHelper.Translate("${P700.MessageType.Error}");
            string message = LanguageHelper.Translate("${P700.UpdateFirmwareTimeout}");

            // BeginInvoke queues the dialog and returns at once, so the check worker's thread is
            // not held. Unlike the other failure paths, this one leaves Status unchanged and sends
            // no cancel message.
            GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
            {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }));
        }

        /// <summary>
        /// 处理撤销事件
        /// </summary>
        /// <param name="task">任务实例</param>
        /// <returns>是否允许撤销当前正在运行的任务</returns>
        private bool OnCancel(object task)
        {
            // Every path returns true, so cancellation is never refused. The cancel message is
            // sent only when both the buffer and the connector are present.
            if (task == null)
            {
                return true;
            }

            ITTInstance _task = task as ITTInstance;
            if (_task == null)
            {
                return true;
            }

            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null)
            {
                return true;
            }

            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return true;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null)
            {
                return true;
            }

            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            // The cancel message repeats the request method and id with the file's MD5 and size,
            // the same identifiers that Send puts in each data message.
            byte[] data = P700RemoteTaskManager.GetCancelBytes(requestMethod, requestId, dataBuffer.MD5, dataBuffer.FileSize);
            networkConnector.Send(data);

            return true;
        }

        /// <summary>
        /// 处理远程发送的来数据
        /// </summary>
        /// <param name="task">任务实例</param>
        /// <param name="source">数据来源</param>
        /// <param name="dataBytes">数据</param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance _task = task as ITTInstance;
            if (_task == null)
            {
                return;
            }

            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }

            ITTCheckWorker checkWorker = _task.CheckWorker;
            if (checkWorker == null)
            {
                return;
            }

            ITTUIWorker uiWorker = _task.UIWorker;
            if (uiWorker == null)
            {
                return;
            }

            ITTUI tui = uiWorker.TaskUI as ITTUI;
            if (tui == null)
            {
                return;
            }

            Form form = uiWorker.TaskUI as Form;
            if (form == null)
            {
                return;
            }

            // The source must be a JToken that carries the NetworkCardId the data arrived on. Any
            // other source is ignored.
            JToken from = source as JToken;
            if (from == null)
            {
                return;
            }

            object taskLock = mainWorker.TaskLock;
            if (taskLock == null)
            {
                return;
            }

            // Replies are handled one at a time under the main worker's lock. Two replies
            // therefore cannot both advance the buffer and send frames at the same moment.
            lock (taskLock)
            {
                string json = null;
                if (!RemoteTaskConstClass.TryGetJson(dataBytes, out json))
                {
                    return;
                }

                if (string.IsNullOrEmpty(json))
                {
                    return;
                }

                JToken res = JObject.Parse(json);
                if (res == null)
                {
                    return;
                }

                string requestNetworkCardId = mainWorker.GetResource("NetworkCardId") as string;
                string requestId = mainWorker.GetResource("RequestId") as string;
                string requestMethod = mainWorker.GetResource("RequestMethod") as string;

                string responseNetworkCardId = from.Value<string>("NetworkCardId");
                string responseId = res.Value<string>("id");
                string responseMethod = res.Value<string>("method");
                int responseCode = res.Value<int>("code");

                // A reply for another card, method or request is dropped silently. It changes
                // neither the buffer nor the status, so the timeout check may still resend.
                if (responseNetworkCardId != requestNetworkCardId) return;
                if (responseMethod != requestMethod) return;
                if (responseId != requestId) return;

                if (responseCode == 0)
                {
                    // The device echoes the seek of the frame it accepted, and the next frame is
                    // taken only when that seek equals the current frame's. This keeps one frame
                    // in flight. For example, with the current frame at 4096, a reply of 4096
                    // advances, while a reply of 2048 fails the task as a seek mismatch.
                    long respFileSeek = res.Value<long>("file_seek");
                    if (respFileSeek == dataBuffer.Frame.FileSeek)
                    {
                        if (dataBuffer.HasNextFrame())
                        {
                            #region 发送固件数据

                            // Progress is the acknowledged frame's start offset over the file
                            // size. For example, seek 4096 of a 10240-byte file gives 0.4. Because
                            // the last frame's start is below the size, the completion branch sets
                            // 1.0 explicitly.
                            double process = respFileSeek * 1.0 / (dataBuffer.FileSize * 1.0);

                            float progress = (float)process;

                            tui.OnProgress(progress);

                            dataBuffer.GetNextFrame();

                            Send(task);

                            #endregion
                        }
                        else
                        {
                            // The check worker is turned off first so that no timeout resend
                            // follows the last acknowledgement, and cancelling is blocked because
                            // nothing is left to cancel.
                            checkWorker.Enable = false;
                            tui.CanCancle = false;

                            tui.OnProgress(1.0f);//更新完毕
                            
                            string MessageText = LanguageHelper.Translate("${P700.UpgradeFirmwareCompleted}");
                            string InfoMessage = LanguageHelper.Translate("${P700.MessageType.Info}");
                            GUIStack.RootGUI.Invoke(new MethodInvoker(() =>
                            {
                                MessageBox.Show(form, MessageText, InfoMessage, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }));

                            mainWorker.Status = 3;
                        }
                    }
                    else
                    {
                        // A seek mismatch ends the task instead of resending, so a reply for an
                        // older frame fails the upgrade.
                        log.Warn("文件传输异常，文件位置无法对应：[" + respFileSeek + "," + dataBuffer.Frame.FileSeek + "]");

                        string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                        string message = LanguageHelper.Translate("${P700.UpdateFirmwareError}");
                        GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                        {
                            MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));

                        mainWorker.Status = 3;
                    }
                }
                else
                {
                    // Any non-zero code ends the task. The code is only logged, and the user sees
                    // the general upgrade-error message.
                    log.Error("文件传输错误，错误码：" + responseCode);

                    string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P700.UpdateFirmwareError}");
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                    mainWorker.Status = 3;
                }
            }
        }

        /// <summary>
        /// 发送固件数据至远程设备
        /// </summary>
        /// <param name="task">任务实例</param>
        private void Send(object task)
        {
            if (task == null)
            {
                return;
            }

            ITTInstance _task = task as ITTInstance;
            if (_task == null)
            {
                return;
            }

            ITTMainWorker mainWorker = _task.MainWorker;
            if (mainWorker == null)
            {
                return;
            }

            IFileSendBuffer dataBuffer = mainWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
            {
                return;
            }

            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null)
            {
                return;
            }

            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            // The frame type is "begin" at seek 0, "end" when no frame follows, and "continue"
            // otherwise. "end" is checked last, so an image that fits in one frame is sent as
            // "end".
            string fileType = "continue";

            if(dataBuffer.Frame.FileSeek==0){
                fileType = "begin";
            }

            if (!dataBuffer.HasNextFrame())
            {
                fileType = "end";
            }

            byte[] data = P700RemoteTaskManager.GetDataBytes(dataBuffer.Frame, requestMethod, 
                requestId, dataBuffer.MD5, dataBuffer.FileSize, fileType);
            // SendTime is stamped just before sending, so both first sends and resends restart the
            // 12-second window that OnCheckTask measures.
            dataBuffer.SendTime = DateTime.Now;
            networkConnector.Send(data);
        }

        /// <summary>
        /// 分析升级文件信息
        /// </summary>
        /// <param name="param">升级文件参数</param>
        /// <returns>升级文件信息</returns>
        private JToken GetFileInfo(JToken param)
        {
            log.Debug("分析升级文件...");

            JToken res = null;

            log.Debug("解压缩文件");
            string filePath = param.Value<string>("FilePath");
            // A fresh GUID folder under TempDirectory keeps concurrent or repeated upgrades from
            // extracting into the same place.
            string tempId = Guid.NewGuid().ToString();
            string tempDir = Path.Combine(TempDirectory, tempId);
            if (!Directory.Exists(tempDir))
            {
                Directory.CreateDirectory(tempDir);
            }
            res = new JObject();
            // The temp folder path is recorded before extraction, so ClearTempPath can remove the
            // folder even when extraction or the config lookup fails.
            res["TempIndexPath"] = tempDir;
            Stream inStream = null;
            Stream gzipStream = null;
            TarArchive tarArchive = null;
            try
            {
                using (Stream _inStream = File.OpenRead(filePath))
                {
                    inStream = _inStream;
                    using (Stream _gzipStream = new GZipInputStream(inStream))
                    {
                        gzipStream = _gzipStream;
                        tarArchive = TarArchive.CreateInputTarArchive(gzipStream);
                        tarArchive.ExtractContents(tempDir);
                        tarArchive.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Extraction errors are logged and not rethrown. The config file is then usually
                // missing, and FilePath stays unset.
                log.Error(e, "解压缩升级文件时发生错误");
            }
            finally
            {
                if (tarArchive != null)
                    tarArchive.Close();
                if (gzipStream != null)
                {
                    gzipStream.Close();
                }
                if (inStream != null)
                {
                    inStream.Close();
                }
            }
            string fileName = Path.GetFileName(filePath);//获取文件名
            if (fileName != null && fileName.Length > 0)
            {

                // The package must contain a top-level folder named after the archive, without
                // ".tar.gz", that holds "config". For example, fw1.tar.gz is read from
                // <temp>/fw1/config.
                fileName = fileName.Replace(".tar.gz", "");
                string tempFilePath = Path.Combine(tempDir, fileName);
                string tempConfigPath = Path.Combine(tempFilePath, "config");
                if (File.Exists(tempConfigPath))
                {
                    INIDocument doc = new INIDocument();
                    doc.Load(tempConfigPath);
                    IINISection section = doc["Info"];
                    if (section != null)
                    {
                        // Braces are removed and commas become semicolons, so a value written as
                        // {A,B} is stored as A;B. FIRMWARE_VERSION only has its double quotes
                        // stripped.
                        res["HardwareVersion"] = section["HARDWARE_VERSION"].Replace("{", "").Replace("}", "").Replace(",", ";");
                        res["SoftwareVersion"] = section["FIRMWARE_VERSION"].Replace("\"", "");
                        // FILE_NAME is optional. When it is absent, no upgrade path is built and
                        // FilePath is left unset.
                        string tempFileName = section.ContainsKey("FILE_NAME") ? section["FILE_NAME"].Replace("\"", "") : null;
                        res["FileName"] = tempFileName;
                        string _tempFilePath = Path.Combine(tempDir, fileName);
                        string upgradePath = tempFileName == null ? null : Path.Combine(_tempFilePath, tempFileName);
                        // FILE_NAME comes from the archive. The resolved path is accepted only if
                        // it is given and stays under the extraction folder, and otherwise
                        // FilePath is left unset.
                        if (upgradePath != null && IsInsideDirectory(tempDir, upgradePath))
                        {
                            res["FilePath"] = upgradePath;
                        }
                        else
                        {
                            log.Warn("升级文件路径超出解压目录：" + tempFileName);
                        }
                    }
                    else
                    {
                        log.Warn("无法从配置文件中获取Info块");
                    }
                }
                else
                {
                    log.Warn("无法获取解压后的配置文件");
                }
            }
            return res;
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        /// <param name="baseDir">目录</param>
        /// <param name="path">路径</param>
        /// <returns>位于目录之内返回true</returns>
        private static bool IsInsideDirectory(string baseDir, string path)
        {
            // Both paths go through GetFullPath, so ".." segments are resolved before comparing.
            // For example, base C:\t\g and path C:\t\g\fw\..\..\x resolve to C:\t\g\ and C:\t\x,
            // which gives false.
            string baseFull = Path.GetFullPath(baseDir);
            // The trailing separator stops a sibling such as C:\t\g2 from matching base C:\t\g. It
            // also means the base folder itself is not counted as inside.
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string pathFull = Path.GetFullPath(path);
            // The comparison ignores case, so paths that differ only in letter case are treated as
            // the same.
            return pathFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 清空临时文件
        /// </summary>
        /// <param name="param">目录参数</param>
        private void ClearTempPath(JToken param)
        {
            if (param != null)
            {
                // A missing TempIndexPath gives null, and Directory.Exists(null) returns false, so
                // nothing is deleted.
                string tempPath = param.Value<string>("TempIndexPath");
                if (Directory.Exists(tempPath))
                {
                    try
                    {
                        // The folder is deleted recursively. A failure is logged and swallowed so
                        // that the upgrade can continue with the bytes already in memory.
                        Directory.Delete(tempPath, true);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "缓存文件夹删除失败");
                    }
                }
            }
        }
    }
}
