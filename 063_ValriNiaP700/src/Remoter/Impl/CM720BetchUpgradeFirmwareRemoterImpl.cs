/*
 * Runs a batch firmware upgrade that sends one decrypted firmware image to a list of devices, one
 * device after another. BetchUpgradeFirmware builds a parent task with a progress page and a
 * shared frame buffer. It unpacks the gzip tar package into a temporary folder, finds the firmware
 * through the package's INI config, decrypts it into the buffer and deletes the folder.
 * CreateSubTask takes the next device row and starts a child task with its own network connector.
 * It is also registered as the parent's child-over callback, so the devices are handled in a
 * chain. Within a child, Send, OnDataReceived and OnCheckTask share the buffer through the
 * parent's shared worker: each matching acknowledgement advances one frame, and silence of 12
 * seconds or more leads to a resend.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.UI.Local;
using NLog;
using System;
using Mimevan.Tools.UI;
using System.IO;
using System.Windows.Forms;
using ValriNia.Common;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.IO.INI;
using System.Diagnostics;
using Mimevan.Tools.IO;
using ValriNia.P700.Remoter;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// Registered as the named service for ICM720BetchUpgradeFirmwareRemoter; the public fields
    /// below are tied to app resources by the names given in their attributes.
    /// </summary>
    [AppService(Name = "CM720BetchUpgradeFirmwareRemoter", Type = typeof(ICM720BetchUpgradeFirmwareRemoter))]
    public class CM720BetchUpgradeFirmwareRemoterImpl : ICM720BetchUpgradeFirmwareRemoter
    {
        /// <summary>
        /// One logger is shared by every instance; messages stay in the code's original language.
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Translates the ${...} keys that build the error box title and text when the firmware
        /// file can't be used.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI is used only to post message boxes with BeginInvoke, so they open on the root
        /// GUI's thread rather than the caller's.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Must name a writable folder: GetFileInfo creates a new GUID-named subfolder here on
        /// every run and ClearTempPath deletes it afterwards.
        /// </summary>
        [AppResource("TempDirectory")]
        public string TempDirectory;

        /// <summary>
        /// 批量升级固件
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public void BetchUpgradeFirmware(JToken param)
        {
            //文件路径
            string filePath = param.Value<string>("FilePath");
            //设备列表
            JArray deviceJArray = param["DeviceList"] as JArray;

            //任务
            ITTInstance taskInstance = new TTInstanceImpl();
            //UI
            ITTUIWorker taskUIWroker = new TTUIWorkerImpl();
            // The page is built when the UI worker asks for it, and the device array rides along
            // in Tag; CreateSubTask later reads the page's Rows queue and each row's Tag.
            taskUIWroker.Enable = true;
            taskUIWroker.OnCreateUI = () =>
            {
                CM720BetchUpgradeFirmwareRemoteTaskPage taskPage = new CM720BetchUpgradeFirmwareRemoteTaskPage();
                taskPage.Tag = deviceJArray;
                return taskPage;
            };
            // OnCancel is attached to this parent task, not to the children, so it looks up the
            // running child through SubWorker.
            taskInstance.UIWorker = taskUIWroker;

            //任务主线程
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            mainWorker.OnCancel = OnCancel;
            // The same buffer object goes into both the main and the shared worker; child tasks
            // reach it only through their parent worker's SharedWorker.
            IFileSendBuffer dataBuffer = new FileSendBufferImpl();
            mainWorker.AddResource("DataBuffer", dataBuffer);

            // Stored in the shared worker as well, so that each child copies it into its own main
            // worker, where Send uses it in frames and OnDataReceived matches replies against it.
            string requestMethod = "sytavik.event.set.upgrade";
            mainWorker.AddResource("RequestMethod", requestMethod);
            taskInstance.MainWorker = mainWorker;

            //任务共享
            ITTSharedWorker sharedWorker = new TTSharedWorkerImpl();
            sharedWorker.AddResource("DataBuffer", dataBuffer);
            sharedWorker.AddResource("RequestMethod", requestMethod);
            taskInstance.SharedWorker = sharedWorker;

            // The page is read from TaskUI only after Run, and it must be a
            // CM720BetchUpgradeFirmwareRemoteTaskPage, because the next line dereferences it.
            taskInstance.Run();

            #region 获取升级文件的信息

            CM720BetchUpgradeFirmwareRemoteTaskPage window = taskUIWroker.TaskUI as CM720BetchUpgradeFirmwareRemoteTaskPage;
            // Cancel stays off while the package is unpacked and decrypted; CreateSubTask turns it
            // back on once the first frame of a device has been sent.
            window.CanCancle = false;
            JToken p = new JObject();
            p["FilePath"] = filePath;

            JToken fileInfo = GetFileInfo(p);
            if (fileInfo != null)
            {
                // Holds the extracted firmware path only when the config named a file inside the
                // temp folder; otherwise the value read here is null.
                filePath = fileInfo.Value<string>("FilePath");
                // Decryption must come before ClearTempPath, because the extracted firmware file
                // lives in the temp folder that the next call deletes.
                byte[] data = P700RemoteTaskManager.CM720DecryptUpgradeFirmwareFile(filePath);
                ClearTempPath(fileInfo);

                if (data != null && data.Length > 0)
                {
                    // Every frame that is later sent to any device comes from this one buffer;
                    // only non-empty decrypted data gets this far.
                    dataBuffer.Load(data, 2048);
                    // Starts the first device only; each later device is started from the parent
                    // worker's OnChildTaskOver callback when the previous child ends.
                    CreateSubTask(taskInstance);
                }
                else
                {
                    // The error box is owned by the task window and posted with BeginInvoke, so
                    // the Stop status below is set without waiting for the user to close it.
                    Form taskWindow = taskUIWroker.TaskUI as Form;
                    if (taskWindow != null)
                    {
                        string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                        string message = LanguageHelper.Translate("${P700.FBU.FileError}");
                        GUIStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                        {
                            MessageBox.Show(taskWindow, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));
                    }

                    //任务结束
                    mainWorker.Status = TaskStatusEnum.Stop;
                }
            }
            else
            {
                // Same error path as the one for empty decrypted data: an error box, then the
                // parent task is stopped.
                Form taskWindow = taskUIWroker.TaskUI as Form;
                if (taskWindow != null)
                {
                    string title = LanguageHelper.Translate("${P700.MessageType.Error}");
                    string message = LanguageHelper.Translate("${P700.FBU.FileError}");
                    GUIStack.RootGUI.BeginInvoke((MethodInvoker)(() =>
                    {
                        MessageBox.Show(taskWindow, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }));
                }

                //任务结束
                mainWorker.Status = TaskStatusEnum.Stop;
            }

            #endregion
        }

        /// <summary>
        /// 创建子任务
        /// </summary>
        private void CreateSubTask(object param)
        {
            // Takes object because it also serves as the OnChildTaskOver callback; in both uses it
            // receives the parent task, and any missing piece quietly ends the chain.
            if (param == null)
                return;

            ITTInstance task = param as ITTInstance;
            if (task == null)
                return;

            ITTSharedWorker sharedWorker = task.SharedWorker;
            if (sharedWorker == null)
                return;

            IFileSendBuffer dataBuffer = sharedWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
                return;

            ITTUIWorker taskUIWroker = task.UIWorker;
            if (taskUIWroker == null)
                return;

            CM720BetchUpgradeFirmwareRemoteTaskPage taskWindow = taskUIWroker.TaskUI as CM720BetchUpgradeFirmwareRemoteTaskPage;
            if (taskWindow == null)
                return;
            // Cancel is held off while the next device's task is being wired up.
            if (taskWindow.CanCancle)
                taskWindow.CanCancle = false;

            // An empty or missing queue means every device has been handled, so the parent task is
            // stopped and no further child is created.
            if (taskWindow.Rows == null ||
                taskWindow.Rows.Count < 1)
            {
                ITTMainWorker taskMainWorker = task.MainWorker;
                if (taskMainWorker != null)
                {
                    //任务结束
                    taskMainWorker.Status = TaskStatusEnum.Stop;
                }
                return;
            }

            // Dequeuing means each row is handled once; CurrentRow now points at the device being
            // upgraded, and its Tag carries the device JSON.
            taskWindow.CurrentRow = taskWindow.Rows.Dequeue();
            if (taskWindow.CurrentRow == null)
                return;

            JToken value = taskWindow.CurrentRow.Tag as JToken;
            if (value == null)
                return;

            dataBuffer.Transmitting = false;

            string requestMethod = sharedWorker.GetResource("RequestMethod") as string;

            // Both values come from the row's JSON and bind the connector to that one device.
            string networkCardId = value.Value<string>("NetworkCardId");
            string ipAddress = value.Value<string>("IPAddress");

            ITTInstance newTask = new TTInstanceImpl();
            #region 设置CheckWorker

            // The check worker calls OnCheckTask for the timeout and resend logic, and OnError to
            // mark this device's row as failed.
            ITTCheckWorker checkWorker = new TTCheckWorkerImpl();
            checkWorker.Enable = true;
            checkWorker.OnCheck = OnCheckTask;
            checkWorker.OnError = OnError;

            newTask.CheckWorker = checkWorker;

            #endregion
            #region 设置MainWorker

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            //网络连接器
            INetworkConnector networkConnector = new NetworkConnectorImpl();
            networkConnector.NetworkCardId = networkCardId;
            networkConnector.RemoteIPAddressString = ipAddress;
            networkConnector.OnDataReceived = OnDataReceived;
            networkConnector.Task = newTask;
            networkConnector.RenderUI();
            mainWorker.AddResource("NetworkConnector", networkConnector);

            // A fresh request id for each device means OnDataReceived drops any reply that carries
            // an earlier device's id.
            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestMethod", requestMethod);
            mainWorker.AddResource("RequestId", requestId);

            newTask.MainWorker = mainWorker;

            #endregion
            #region 设置ParentWorker

            // Links the child to the parent; OnChildTaskOver = CreateSubTask is what moves on to
            // the next device after this child ends.
            ITTParentWorker parentWorker = new TTParentWorkerImpl();
            parentWorker.Task = task;
            parentWorker.OnChildTaskOver = CreateSubTask;
            // Handing over the parent's shared worker is the only way the child's handlers reach
            // DataBuffer and the request method.
            parentWorker.SharedWorker = sharedWorker;

            // The row is stored as TaskUI, and OnError and OnDataReceived cast it to
            // BetchUpgradeFirmwareRowRemoteTaskPage to report progress or failure.
            parentWorker.AddResource("TaskUI", taskWindow.CurrentRow);

            newTask.ParentWorker = parentWorker;

            #endregion

            // The order matters: the child runs, the connector starts, the buffer moves to its
            // next frame, and only then is that frame sent. A frame at file seek 0 goes out as
            // "begin".
            newTask.Run();

            networkConnector.Startup();
            dataBuffer.GetNextFrame();
            Send(newTask);
            taskWindow.CanCancle = true;

            // The parent's SubWorker always points at the newest child, which is the task that
            // OnCancel sends its cancel frame through.
            ITTSubWorker subWorker = task.SubWorker;
            if (subWorker == null)
            {
                subWorker = new TTSubWorkerImpl();
                task.SubWorker = subWorker;
            }
            subWorker.Task = newTask;
        }

        /// <summary>
        /// 任务取消
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool OnCancel(object task)
        {
            // Returns true on every path, including the early exits where no cancel frame is sent.
            if (task == null)
                return true;

            ITTInstance newTask = task as ITTInstance;
            if (newTask == null)
                return true;

            // The handler is registered on the parent task, so the cancel frame is sent through
            // the child task that is currently running.
            ITTSubWorker subWorker = newTask.SubWorker;
            if (subWorker != null && subWorker.Task as ITTInstance != null)
                newTask = subWorker.Task as ITTInstance;

            // After the switch above, the main and parent workers belong to the running child,
            // whose connector and request id address the current device.
            ITTMainWorker mainWorker = newTask.MainWorker;
            if (mainWorker == null)
                return true;

            ITTParentWorker parentWorker = newTask.ParentWorker;
            if (parentWorker == null)
                return true;

            ITTSharedWorker sharedWorker = parentWorker.SharedWorker;
            if (sharedWorker == null)
                return true;
            IFileSendBuffer dataBuffer = sharedWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
                return true;
            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            if (networkConnector == null)
                return true;

            string requestMethod = sharedWorker.GetResource("RequestMethod") as string;
            string requestId = mainWorker.GetResource("RequestId") as string;

            // The cancel frame carries the same method, request id, MD5 and file size as the data
            // frames, so it refers to the same transfer.
            byte[] data = P700RemoteTaskManager.GetCancelBytes(requestMethod, requestId, dataBuffer.MD5, dataBuffer.FileSize);
            networkConnector.Send(data);

            return true;
        }

        /// <summary>
        /// 业务检查
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        private bool OnCheckTask(object task)
        {
            // True means the transfer is on time; false is returned only when a sent frame has
            // waited 12 seconds or more without being replaced.
            bool result = true;

            if (task == null)
                return result;
            ITTInstance newTask = task as ITTInstance;
            if (newTask == null)
                return result;
            ITTParentWorker parentWorker = newTask.ParentWorker;
            if (parentWorker == null)
                return result;
            ITTSharedWorker sharedWorker = parentWorker.SharedWorker;
            if (sharedWorker == null)
                return result;
            IFileSendBuffer dataBuffer = sharedWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
                return result;

            // With no send time recorded the check logs an error but still reports true.
            if (dataBuffer.SendTime.HasValue == false)
            {
                log.Error("无法获取当前包的发送时间");
            }
            else
            {
                DateTime time = DateTime.Now;
                TimeSpan timeSpan = time - dataBuffer.SendTime.Value;
                // The limit is 12 seconds; for example, a frame sent 12.5 seconds ago gives a span
                // of 12.5 seconds, which is at least 12, so the result is false.
                TimeSpan overTime = new TimeSpan(0, 0, 12);
                if (timeSpan >= overTime)
                {
                    result = false;
                    // A timed-out frame is resent while ErrorCount is under 6; once it reaches 6,
                    // false is still returned but nothing more is sent.
                    if (dataBuffer.ErrorCount < 6)
                    {
                        dataBuffer.ErrorCount++;
                        // Send does not advance the frame, so the same frame goes out again, and
                        // its new SendTime restarts the 12-second window.
                        Send(task);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 错误处理
        /// </summary>
        private void OnError(object task)
        {
            // Only marks the device's row as failed through the row page; the task status is not
            // changed here.
            if (task == null)
                return;

            ITTInstance newTask = task as ITTInstance;
            if (newTask == null)
                return;
            ITTParentWorker parentWorker = newTask.ParentWorker;
            if (parentWorker == null)
                return;

            BetchUpgradeFirmwareRowRemoteTaskPage page = parentWorker.GetResource("TaskUI") as BetchUpgradeFirmwareRowRemoteTaskPage;
            if (page == null)
                return;

            page.OnError();
        }

        /// <summary>
        /// 数据接受回调
        /// </summary>
        /// <param name="task"></param>
        /// <param name="source"></param>
        /// <param name="dataBytes"></param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null)
                return;
            ITTInstance newTask = task as ITTInstance;
            if (newTask == null)
                return;
            ITTMainWorker mainWorker = newTask.MainWorker;
            if (mainWorker == null)
                return;
            ITTParentWorker parentWorker = newTask.ParentWorker;
            if (parentWorker == null)
                return;
            ITTSharedWorker sharedWorker = parentWorker.SharedWorker;
            if (sharedWorker == null)
                return;
            IFileSendBuffer dataBuffer = sharedWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
                return;

            BetchUpgradeFirmwareRowRemoteTaskPage page = parentWorker.GetResource("TaskUI") as BetchUpgradeFirmwareRowRemoteTaskPage;
            if (page == null)
                return;

            // Replies for one child are handled under its main worker's TaskLock, so checking the
            // seek, advancing the frame and sending the next one never overlap.
            object locker = mainWorker.TaskLock;
            if (locker == null)
                return;
            lock (locker)
            {
                string jsonString = null;
                // Payloads that TryGetJson rejects, or that give an empty string, are ignored
                // without any error.
                if (RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
                {
                    if (jsonString == null || jsonString.Length < 1)
                        return;

                    JToken jsonStringObject = JObject.Parse(jsonString);

                    // The source is expected to be a JToken carrying the sender's NetworkCardId;
                    // any other source is ignored.
                    JToken remoteAddress = source as JToken;
                    if (remoteAddress == null)
                        return;

                    string selfNetworkCardId = mainWorker.GetResource("NetworkCardId") as string;
                    string requestId = mainWorker.GetResource("RequestId") as string;
                    string requestMethod = mainWorker.GetResource("RequestMethod") as string;

                    string networkCardId = remoteAddress.Value<string>("NetworkCardId");
                    string id = jsonStringObject.Value<string>("id");
                    string method = jsonStringObject.Value<string>("method");

                    #region 检查数据

                    // A reply counts only if its network card, request id and method all match the
                    // values this child stored; anything else is dropped silently.
                    if (networkCardId != selfNetworkCardId)
                        return;
                    if (id != requestId)
                        return;
                    if (method != requestMethod)
                        return;

                    #endregion

                    #region 检查状态

                    // Code 0 means the device accepted the frame; any other code fails the row and
                    // stops this child.
                    int code = jsonStringObject.Value<int>("code");
                    if (code == 0)
                    {
                        long fileSeek = jsonStringObject.Value<long>("file_seek");
                        // The device returns the file_seek of the frame it took, and it must equal
                        // the current frame's seek before the buffer can move on.
                        if (fileSeek == dataBuffer.Frame.FileSeek)
                        {
                            if (dataBuffer.HasNextFrame())
                            {
                                // Progress is the acknowledged frame's start offset over the file
                                // size; for example, a seek of 4096 in a 10240-byte file gives
                                // 0.4. It reaches 1 only in the last-frame branch.
                                double percent = (fileSeek * 1.0) / (dataBuffer.FileSize * 1.0);
                                float progress = (float)percent;
                                page.OnProgress(progress);

                                dataBuffer.GetNextFrame();
                                // The next frame goes out right after it is taken from the buffer,
                                // so a transfer moves forward only when acknowledgements arrive.
                                Send(task);
                            }
                            else
                            {
                                // The last frame was acknowledged; stopping the child lets the
                                // parent's OnChildTaskOver start the next device.
                                page.OnProgress(1);
                                //任务结束
                                mainWorker.Status = TaskStatusEnum.Stop;
                            }
                        }
                        else
                        {
                            // A seek that doesn't match fails this device only; the chain still
                            // goes on when the child's task ends.
                            log.Warn("文件传输异常，文件位置无法对应：[" + fileSeek + "," + dataBuffer.Frame.FileSeek + "]");
                            page.OnError();
                            //任务结束
                            mainWorker.Status = TaskStatusEnum.Stop;
                            return;
                        }
                    }
                    else
                    {
                        log.Error("文件传输错误，错误码：" + code);
                        page.OnError();
                        //任务结束
                        mainWorker.Status = TaskStatusEnum.Stop;
                        return;
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="task"></param>
        private void Send(object task)
        {
            if (task == null)
                return;
            ITTInstance newTask = task as ITTInstance;
            if (newTask == null)
                return;
            ITTMainWorker mainWorker = newTask.MainWorker;
            if (mainWorker == null)
                return;
            ITTParentWorker parentWorker = newTask.ParentWorker;
            if (parentWorker == null)
                return;
            ITTSharedWorker sharedWorker = parentWorker.SharedWorker;
            if (sharedWorker == null)
                return;
            IFileSendBuffer dataBuffer = sharedWorker.GetResource("DataBuffer") as IFileSendBuffer;
            if (dataBuffer == null)
                return;

            // The connector and request id come from the child's main worker, so each frame is
            // sent to that child's device.
            INetworkConnector networkConnector = mainWorker.GetResource("NetworkConnector") as INetworkConnector;
            string requestId = mainWorker.GetResource("RequestId") as string;
            string requestMethod = mainWorker.GetResource("RequestMethod") as string;

            // The method field is chosen from where the frame sits. A frame at seek 0 is "begin",
            // the last frame is "end", and any other frame is "continue". A single-frame file ends
            // up as "end", because that check comes second.
            string method = "continue";
            if (dataBuffer.Frame.FileSeek == 0)
                method = "begin";
            if (dataBuffer.HasNextFrame() == false)
                method = "end";

            byte[] bytes = P700RemoteTaskManager.GetDataBytes(dataBuffer.Frame, requestMethod, requestId, dataBuffer.MD5, dataBuffer.FileSize, method);

            // SendTime is stamped before sending, and OnCheckTask measures the 12-second timeout
            // from this moment.
            dataBuffer.SendTime = DateTime.Now;
            networkConnector.Send(bytes);
        }

        /// <summary>
        /// 获取固件文件信息
        /// </summary>
        /// <returns></returns>
        private JToken GetFileInfo(JToken param)
        {
            log.Debug("分析升级文件...");
            JToken sr = null;
            string filePath = param.Value<string>("FilePath");

            #region 解压缩文件
            log.Debug("解压缩文件");
            // A new GUID folder per call keeps the files of separate runs apart.
            string guid = Guid.NewGuid().ToString();
            string tempIndexPath = Path.Combine(TempDirectory, guid);
            if(!Directory.Exists(tempIndexPath))
            {
                Directory.CreateDirectory(tempIndexPath);
            }

            sr = new JObject();
            // TempIndexPath is recorded before extraction, so ClearTempPath can remove the folder
            // even when unpacking fails.
            sr["TempIndexPath"] = tempIndexPath;

            Stream input = null;
            Stream fz = null;
            try
            {
                // The package is read as a gzip stream and then as a tar archive inside it.
                using (input = File.OpenRead(filePath))
                using (fz = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(input))
                {
                    ExtractTar(fz, tempIndexPath);
                }
            }
            catch (Exception e)
            {
                // Extraction errors, including an entry path that escapes the folder, are only
                // logged; the method goes on, and the config lookup below then usually finds
                // nothing.
                log.Error(e, "解压缩升级文件时发生错误");
            }
            finally
            {
                if (fz != null)
                {
                    fz.Close();
                }
                if (input != null)
                {
                    input.Close();
                }
            }

            string configFileName = Path.GetFileName(filePath);
            if (configFileName != null && configFileName.Length > 0)
            {
                // Expects package X.tar.gz to hold a folder X with a file named config; for
                // example, fw.tar.gz is read from <temp>\fw\config.
                configFileName = configFileName.Replace(".tar.gz", "");
                string configPath = Path.Combine(tempIndexPath, configFileName);
                string configFilePath = Path.Combine(configPath, "config");
                if(File.Exists(configFilePath))
                {
                    INIDocument doc = new INIDocument();
                    doc.Load(configFilePath);
                    IINISection section = doc["Info"];
                    if(section != null)
                    {
                        // Braces are stripped and commas turned into semicolons, so a value like
                        // {A,B} becomes A;B. A missing key here is not checked the way FILE_NAME
                        // is.
                        sr["HardwareVersion"] = section["HARDWARE_VERSION"].Replace("{", "").Replace("}", "").Replace(",", ";");
                        sr["SoftwareVersion"] = section["FIRMWARE_VERSION"].Replace("\"", "");

                        // FILE_NAME is optional; without it fileName stays null and no FilePath is
                        // set.
                        string fileName = section.ContainsKey("FILE_NAME") ? section["FILE_NAME"].Replace("\"", "") : null;
                        sr["FileName"] = fileName;
                        string firmwareTempPath = Path.Combine(tempIndexPath, configFileName);
                        // GetFullPath resolves any ".." in the name, so the containment check
                        // below compares the real target path.
                        string fileTempPath = fileName == null ? null : Path.GetFullPath(Path.Combine(firmwareTempPath, fileName));
                        // The firmware name comes from the archive's config, so it is accepted
                        // only if it is given and stays inside the temp folder.
                        if (fileTempPath != null && IsInsideDirectory(fileTempPath, tempIndexPath))
                        {
                            sr["FilePath"] = fileTempPath;
                        }
                        else
                        {
                            log.Warn("配置文件中的固件文件名无效：" + fileName);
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

            #endregion

            // The returned object is never null and always carries TempIndexPath; FilePath is
            // present only when a valid firmware file was named.
            return sr;
        }

        /// <summary>
        /// 解压tar内容到指定目录
        /// </summary>
        private static void ExtractTar(Stream stream, string destinationDirectory)
        {
            // Writes every entry under destinationDirectory and throws on the first entry that
            // would land outside it; entries written before that stay on disk.
            ICSharpCode.SharpZipLib.Tar.TarInputStream tarIn = new ICSharpCode.SharpZipLib.Tar.TarInputStream(stream);
            ICSharpCode.SharpZipLib.Tar.TarEntry entry;
            while ((entry = tarIn.GetNextEntry()) != null)
            {
                // Slashes become the platform separator and leading separators are trimmed, so an
                // absolute entry name is joined under the destination instead of replacing it.
                string name = entry.Name.Replace('/', Path.DirectorySeparatorChar).TrimStart(Path.DirectorySeparatorChar);
                string destPath = Path.GetFullPath(Path.Combine(destinationDirectory, name));
                if (!IsInsideDirectory(destPath, destinationDirectory))
                    throw new InvalidDataException("压缩包中的路径无效：" + entry.Name);

                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(destPath);
                    continue;
                }

                // Parent folders are created for files whose directory entries are absent or come
                // later in the archive.
                string parent = Path.GetDirectoryName(destPath);
                if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent))
                    Directory.CreateDirectory(parent);

                // File.Create overwrites a file of the same name, so a later duplicate entry
                // replaces an earlier one.
                using (FileStream output = File.Create(destPath))
                {
                    tarIn.CopyEntryContents(output);
                }
            }
        }

        /// <summary>
        /// 判断路径是否位于指定目录内
        /// </summary>
        private static bool IsInsideDirectory(string path, string directory)
        {
            // A trailing separator is added so that sibling names with the same prefix don't
            // match; for example, C:\t\ab\x is not inside C:\t\a. The directory itself also tests
            // false, since its full path lacks that separator.
            string root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case, so paths that differ only in letter case count as
            // inside.
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 清除缓存文件夹
        /// </summary>
        /// <param name="param"></param>
        private void ClearTempPath(JToken param)
        {
            // A null info object is ignored; otherwise the folder named by TempIndexPath is
            // deleted along with all its contents.
            if (param != null)
            {
                string tempIndexPath = param.Value<string>("TempIndexPath");
                if (Directory.Exists(tempIndexPath))
                {
                    try
                    {
                        Directory.Delete(tempIndexPath, true);
                    }
                    catch (Exception e)
                    {
                        // A failed delete is only logged, so leftover temp files never stop the
                        // upgrade.
                        log.Error(e, "缓存文件夹删除失败");
                    }
                }
            }
        }
    }
}
