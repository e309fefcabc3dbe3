/*
 * Uploads a firmware file to a CI610 device over SFTP, then tells the device through an SNMP set
 * where the file lies. UpgradeFirmware builds a single task instance and stores its inputs as
 * named resources on that task's resource worker. It then calls the private steps in a fixed
 * order: remote path, local file stream, SFTP client, asynchronous upload. Each step reads what
 * earlier steps stored, through the shared __Instance field, so the steps cannot be reordered or
 * called before GetInstance. The upload finishes in OnUploadCompleted, which sends the SNMP set
 * and records Succeed, Failed or Error on the task, while OnUploadProgress feeds the progress
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

using NLog;

using Newtonsoft.Json.Linq;

using Renci.SshNet;

using ValriNia.P600.Remoter;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered under the service name and interface given here, so callers reach the upgrade
    /// through ICI610UpgradeFirmwareRemoter.
    /// </summary>
    [AppService(Name = "CI610UpgradeFirmwareRemoter", Type = typeof(ICI610UpgradeFirmwareRemoter))]
    public class CI610UpgradeFirmwareRemoterImpl : ICI610UpgradeFirmwareRemoter
    {
        #region StaticFields

        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region StaticProperties

        #endregion

        #region Properties

        #endregion

        #region Fields

        /// <summary>
        /// Guards reads and writes of __Instance in GetInstance and OnTaskOver, so two callers
        /// cannot both create a task; the step methods read __Instance without taking it.
        /// </summary>
        private object lockObj = new object();

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Starts an upgrade and returns once the upload is under way, not when it ends. param must
        /// carry non-empty IPAddress and FilePath strings; if either is missing, or a task is
        /// already running, nothing is started. Every exit, including errors, reaches the same
        /// closing log line.
        /// </summary>
        public void UpgradeFirmware(JToken param)
        {
            log.Debug("升级CI610固件...");
            if (param == null)
            {
                log.Error("无法获取升级任务参数");
                goto __out__;
            }
            // Value<string> gives null for a missing key, which the empty check below turns into
            // an early exit.
            var ipAddress = param.Value<string>("IPAddress");
            if (String.IsNullOrEmpty(ipAddress))
            {
                log.Error("无法获取远程设备IP地址");
                goto __out__;
            }
            var firmwareFilePath = param.Value<string>("FilePath");
            if(String.IsNullOrEmpty(firmwareFilePath))
            {
                log.Error("无法获取固件升级文件存储路径");
                goto __out__;
            }
            // Returns null while another task still holds __Instance, so only one upgrade can run
            // at a time.
            var instance = GetInstance();
            if (instance == null)
            {
                log.Error("无法创建任务实例");
                goto __out__;
            }
            // The task lock is looked up only after Run; if it is missing, the just-started
            // instance is shut down rather than left registered.
            instance.Run();
            var taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock == null)
            {
                log.Error("无法获取任务线程锁对象");
                instance.Shutdown();
                goto __out__;
            }
            // Holding the task's lock across all steps keeps OnUploadCompleted, which takes the
            // same lock, from running before the upload start and its resources are fully set up.
            lock(taskLock)
            {
                var isError = true;
                // A loop that runs once: each break leaves early with isError still true, and only
                // reaching the end of the sequence clears it.
                for (; ; )
                {
                    var resourceWorker = default(ITTResourceWorker);
                    instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                    if (resourceWorker == null)
                    {
                        log.Error("无法获取资源任务对象");
                        break;
                    }
                    // The later steps read these values back from the resource worker by name
                    // rather than taking them as arguments.
                    resourceWorker.AddResource<String>("FilePath", new TTManagedResourceImpl<String>(firmwareFilePath));
                    resourceWorker.AddResource<String>("IPAddress", new TTManagedResourceImpl<String>(ipAddress));
                    // Order matters: BeginUploadFile needs RemoteFilePath, FileStream and
                    // SftpClient, which this call and the next two store.
                    var remoteFilePath = GetRemoteFilePath();
                    if (String.IsNullOrEmpty(remoteFilePath))
                    {
                        log.Error("无法获取远程设备固件升级文件存储路径");
                        break;
                    }

                    // On a later failure the stream and client are not closed here; they are
                    // registered on the resource worker together with their dispose callbacks.
                    var fileStream = OpenFileStream();
                    if (fileStream == null)
                    {
                        log.Error("未能成功打开固件升级文件流");
                        break;
                    }

                    var ftpClient = OpenSftpClient();
                    if (ftpClient == null)
                    {
                        log.Error("未能成功打开SFTP客户端");
                        break;
                    }

                    var asyncOperationResult = BeginUploadFile();
                    if (asyncOperationResult == null)
                    {
                        log.Error("未能成功开始上传固件升级文件");
                        break;
                    }
                    isError = false;
                    break;
                }
                // Marks the task as Error for any failed step; on success the final status is left
                // to OnUploadCompleted.
                if (isError)
                {
                    instance.UpdateStatus("Error");
                }
            }

        __out__:
            log.Debug("固件升级任务正在进行");
        }

        #endregion

        #region Protected

        #endregion

        #region Private

        /// <summary>
        /// Set as the singleton worker's OnDispose callback; clearing __Instance lets the next
        /// GetInstance create a new task.
        /// </summary>
        private void OnTaskOver()
        {
            lock (lockObj)
            {
                __Instance = null;
            }
        }

        /// <summary>
        /// Builds the task from its workers and publishes it in __Instance under lockObj. Returns
        /// null, without building anything, when a task already exists.
        /// </summary>
        private ITTInstance GetInstance()
        {
            log.Debug("创建任务实例...");
            var taskInstance = default(ITTInstance);
            lock (lockObj)
            {
                if (__Instance != null)
                {
                    log.Error("已存在正在执行的任务");
                }
                else
                {
                    taskInstance = new TTInstanceImpl();
                    var uiWorker = new TTUIWorkerImpl();
                    {
                        uiWorker.OnCreateUI = () => 
                        {
                            // The page starts with CanCancel false; BeginUploadFile turns cancel
                            // on once the transfer is running, and OnUploadCompleted turns it off
                            // again.
                            var taskPage = new UpgradeFirmwareTaskPage();
                            taskPage.CanCancel = false;
                            return taskPage;
                        };
                        taskInstance.AddObject(uiWorker);
                    }
                    var timeoutChecker = new TTTimeoutCheckerImpl();
                    {
                        // Disabled at creation; BeginUploadFile enables it only after the upload
                        // has begun, and OnUploadCompleted disables it again, so it is active only
                        // while the transfer runs.
                        timeoutChecker.Enable = false;
                        timeoutChecker.IsError = true;
                        timeoutChecker.BackWait = false;
                        timeoutChecker.Total = 300;
                        taskInstance.AddObject(timeoutChecker);
                    }
                    var mainWorker = new TTMainWorkerImpl();
                    {
                        taskInstance.AddObject(mainWorker);
                    }
                    // When this worker is disposed, OnTaskOver runs and frees the single-task
                    // slot.
                    var singleTaskWorker = new TTSingletonWorkerImpl();
                    singleTaskWorker.OnDispose = OnTaskOver;
                    taskInstance.AddObject(singleTaskWorker);
                    __Instance = taskInstance;
                }
            }

            log.Debug("任务实例创建完成");
            return taskInstance;
        }

        /// <summary>
        /// Builds the device-side path from the stored FilePath and stores both FileName and
        /// RemoteFilePath as resources. Returns null on any missing input, in which case neither
        /// resource is added.
        /// </summary>
        private string GetRemoteFilePath()
        {
            log.Debug("获取远程设备固件升级文件存储路径...");
            var result = default(String);
            var taskInstance = __Instance as ITTInstance;
            if (taskInstance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto __out__;
            }
            var resourceWorker = default(ITTResourceWorker);
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
            {
                log.Error("无法获取资源任务");
                goto __out__;
            }
            var filePath = resourceWorker.GetResource<string>("FilePath");
            if (String.IsNullOrEmpty(filePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");
                goto __out__;
            }
            
            // GetFileName yields an empty name for a path ending in a separator, such as C:\fw\,
            // and that case is rejected here.
            var fileName = System.IO.Path.GetFileName(filePath);
            if (String.IsNullOrEmpty(fileName))
            {
                log.Error("无法获取需要上传的固件升级文件的名称");
                goto __out__;
            }

            // Every upload goes to a fixed folder on the device, keeping only the local file name.
            // For example, C:\fw\ci610.bin becomes /sytavik/system_update/ci610.bin.
            var sb = new StringBuilder("/sytavik/system_update/");
            sb.Append(fileName);
            result = sb.ToString();

            // RemoteFilePath is read back by BeginUploadFile as the upload target and by
            // OnUploadCompleted for the SNMP set and the check of the device's reply.
            log.Debug("添加远程设备固件升级文件存储路径资源");
            resourceWorker.AddResource<String>("FileName", new TTManagedResourceImpl<String>(fileName));
            resourceWorker.AddResource<String>("RemoteFilePath", new TTManagedResourceImpl<String>(result));

        __out__:
            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// Release callback for the file stream resource. Null is ignored, and a failing Dispose is
        /// logged rather than thrown, so the cleanup path goes on.
        /// </summary>
        private void DisposeFileStream(System.IO.FileStream param)
        {
            if (param == null)
            {
                goto __out__;
            }

            try
            {
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功释放文件流");
            }

        __out__:
            return;
        }

        /// <summary>
        /// Opens the firmware file for reading and stores the stream and its length as resources.
        /// Returns null if the path is missing, the file does not exist, it cannot be opened or it
        /// is empty.
        /// </summary>
        private System.IO.FileStream OpenFileStream()
        {
            log.Debug("打开文件流...");

            var fileStream = default(System.IO.FileStream);
            var taskInstance = __Instance as ITTInstance;
            if (taskInstance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto __out__;
            }
            var resourceWorker = default(ITTResourceWorker);
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
            {
                log.Error("无法获取资源任务");
                goto __out__;
            }
            var filePath = resourceWorker.GetResource<String>("FilePath");
            if (String.IsNullOrEmpty(filePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");
                goto __out__;
            }
            // Checked before opening so that a missing file gets its own log line; OpenRead can
            // still fail, and the catch below handles that.
            if (!System.IO.File.Exists(filePath))
            {
                log.Error("固件升级文件不存在: FilePath: {0}", filePath);
                goto __out__;
            }
            try
            {
                fileStream = System.IO.File.OpenRead(filePath);
            }
            catch(Exception ex)
            {
                log.Error(ex, "无法打开固件升级文件: FilePath: {0}", filePath);
                // fileStream is still null here because OpenRead threw, so this call does nothing.
                DisposeFileStream(fileStream);
                fileStream = null;
                goto __out__;
            }
            var fileSize = fileStream.Length;
            // An empty file is rejected, which also keeps FileSize at 1 or more; OnUploadProgress
            // divides by it.
            if(fileSize < 1)
            {
                log.Error("固件升级文件过小，不合法: FileSize: {0}", fileSize);
                DisposeFileStream(fileStream);
                fileStream = null;
                goto __out__;
            }
            // A stream's Length is never negative, so the conversion to ulong cannot fail; the
            // upload progress callback also counts bytes as ulong.
            var realFileSize = Convert.ToUInt64(fileSize);
            log.Debug("添加文件流资源");
            // Stored as an unmanaged resource with DisposeFileStream as its release callback, so
            // the stream stays open for the asynchronous upload after this method returns.
            resourceWorker.AddResource<System.IO.FileStream>("FileStream", new TTUnmanagedResourceImpl<System.IO.FileStream>(fileStream, DisposeFileStream));
            resourceWorker.AddResource<ulong>("FileSize", new TTManagedResourceImpl<ulong>(realFileSize));

        __out__:
            log.Debug("完成打开文件流");

            return fileStream;
        }

        /// <summary>
        /// Release callback for the SFTP client. It disconnects only when connected, then disposes;
        /// each step is caught on its own, so a failed disconnect still lets Dispose run.
        /// </summary>
        private void DisposeSftpClient(SftpClient param)
        {
            if (param == null)
            {
                goto __out__;
            }

            if (param.IsConnected)
            {
                try
                {
                    param.Disconnect();
                }
                catch(Exception ex)
                {
                    log.Error(ex, "SFTP连接关闭失败");
                }
            }
            try
            {
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "SFTP客户端释放失败");
            }

        __out__:
            return;
        }

        /// <summary>
        /// Creates an SFTP client for the stored IPAddress and connects it, then stores it as an
        /// unmanaged resource with DisposeSftpClient. Returns null when the constructor throws, and
        /// also when Connect throws, after disposing the client.
        /// </summary>
        private SftpClient OpenSftpClient()
        {
            log.Debug("打开SFTP客户端...");
            var sftpClient = default(SftpClient);
            var taskInstance = __Instance as ITTInstance;
            if (taskInstance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto __out__;
            }
            var resourceWorker = default(ITTResourceWorker);
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
            {
                log.Error("无法获取资源任务");
                goto __out__;
            }
            var address = resourceWorker.GetResource<String>("IPAddress");
            if (String.IsNullOrEmpty(address))
            {
                log.Error("无法获取远程设备IP地址");
                goto __out__;
            }
            try
            {
                // Port 22 and the account name are fixed; only the host comes from the task.
                sftpClient = new SftpClient(address, 22, "sytavik", "<SFTP_PASSWORD>");
            }
            catch(Exception ex)
            {
                log.Error(ex, "未能成功打开SFTP客户端");
                DisposeSftpClient(sftpClient);
                sftpClient = null;
                goto __out__;
            }
            try
            {
                sftpClient.Connect();
            }
            catch(Exception ex)
            {
                log.Error(ex, "未能成功打开FTP连接");
                DisposeSftpClient(sftpClient);
                sftpClient = null;
            }
            
            log.Debug("添加SFTP客户端资源");
            resourceWorker.AddResource<SftpClient>("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(sftpClient, DisposeSftpClient));

        __out__:
            log.Debug("完成打开SFTP客户端");

            return sftpClient;
        }

        /// <summary>
        /// Starts the asynchronous SFTP upload of the stored stream to RemoteFilePath. The task
        /// instance is passed as the async state so OnUploadCompleted can find it, and
        /// OnUploadProgress receives byte counts. Returns null on a missing resource or if starting
        /// the upload throws.
        /// </summary>
        private IAsyncResult BeginUploadFile()
        {
            var asyncOperationResult = default(IAsyncResult);

            log.Debug("开始向远程设备传输固件升级文件...");
            var taskInstance = __Instance as ITTInstance;
            if (taskInstance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto __out__;
            }
            var resourceWorker = default(ITTResourceWorker);
            taskInstance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
            if (resourceWorker == null)
            {
                log.Error("无法获取资源任务");
                goto __out__;
            }
            var sftpClient = resourceWorker.GetResource<SftpClient>("SftpClient");
            if (sftpClient == null)
            {
                log.Error("无法获取SFTP客户端");
                goto __out__;
            }
            var fileStream = resourceWorker.GetResource<System.IO.FileStream>("FileStream");
            if (fileStream == null)
            {
                log.Error("无法获取文件流");
                goto __out__;
            }
            var remoteFilePath = resourceWorker.GetResource<string>("RemoteFilePath");
            if (String.IsNullOrEmpty(remoteFilePath))
            {
                log.Error("无法获取远程设备固件升级文件存储路径");
                goto __out__;
            }
            log.Debug("向远程设备上传固件升级文件");
            try
            {
                asyncOperationResult = sftpClient.BeginUploadFile(fileStream, remoteFilePath, OnUploadCompleted, taskInstance, OnUploadProgress);
            }
            catch(Exception ex)
            {
                log.Error(ex, "固件升级文件SFTP异步传输任务创建失败");
                asyncOperationResult = null;
                goto __out__;
            }
            //添加状态资源
            log.Debug("添加异步操作状态资源");
            resourceWorker.AddResource<IAsyncResult>("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(asyncOperationResult));

            // Only now, with the transfer running, are the timeout checker and the page's cancel
            // option switched on.
            TTCheckHelper.UpdateEnable(__Instance, true);
            TTUIHelper.UpdateCanCancel(__Instance, true);
        
        __out__:
            log.Debug("完成开始向远程设备传输固件升级文件");

            return asyncOperationResult;
        }

        /// <summary>
        /// Handles the end of the upload. After EndUploadFile confirms the transfer, it sets the
        /// device's firmware file path over SNMP and then sets the task status. The status is
        /// Succeed when the device echoes the same path, Failed when it answers with a different
        /// string, and Error on any other failure.
        /// </summary>
        private void OnUploadCompleted(IAsyncResult param)
        {
            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }
            if (param == null)
            {
                goto __out__;
            }
            // The state object is the task instance passed by BeginUploadFile, so this handler
            // finds its task without reading __Instance.
            var taskInstance = param.AsyncState as ITTInstance;
            if(taskInstance == null)
            {
                log.Error("无法获取当前的任务实例");
                goto __out__;
            }
            var taskLock = TTLockHelper.GetTaskLock(taskInstance);
            if (taskLock == null)
            {
                log.Error("无法获取任务的的线程锁对象");
                taskInstance.Shutdown();
                goto __out__;
            }
            // The task's own lock: a transfer that ends at once waits here until its start has
            // finished.
            lock(taskLock)
            {
                //获取资源
                TTCheckHelper.UpdateEnable(taskInstance, false);
                // Matches the timeout checker change just above: both were switched on by
                // BeginUploadFile and are switched off now that the transfer has ended.
                TTUIHelper.UpdateCanCancel(taskInstance, false);
                var isError = true;
                for (; ; )
                {
                    var sftpClient = TTResourceHelper.GetResource<SftpClient>(taskInstance, "SftpClient");
                    if (sftpClient == null)
                    {
                        log.Error("无法获取SFTP客户端");
                        break;
                    }
                    try
                    {
                        // EndUploadFile rethrows any error raised during the transfer, so a failed
                        // upload ends here as Error before any SNMP traffic is sent.
                        sftpClient.EndUploadFile(param);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "固件升级文件上传失败");
                        break;
                    }
                    var remoteFilePath = TTResourceHelper.GetResource<String>(taskInstance, "RemoteFilePath");
                    if (String.IsNullOrEmpty(remoteFilePath))
                    {
                        log.Error("无法获取远程设备固件升级文件存储路径");
                        break;
                    }
                    var ipAddress = TTResourceHelper.GetResource<String>(taskInstance, "IPAddress");
                    if (String.IsNullOrEmpty(ipAddress))
                    {
                        log.Error("无法获取远程设备IP地址");
                        break;
                    }
                    var ip = default(IPAddress);
                    try
                    {
                        // Parse accepts only a literal address, so an IPAddress value that worked
                        // as a host name for SFTP ends the task as Error here.
                        ip = IPAddress.Parse(ipAddress);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "IP地址不合法: {0}", ipAddress);
                        break;
                    }
                    log.Error("设置远程设备的固件升级文件路径");
                    // An SNMP v2c set to the device's port 161, using the community from
                    // SNMPSettings, writes RemoteFilePath as an OctetString to a single object;
                    // Messenger.Set waits up to 3000 ms for the reply.
                    var version = VersionCode.V2;
                    var ipEndPoint = new IPEndPoint(ip, 161);
                    var community = new OctetString(SNMPSettings.Community);
                    var objectId = new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.3");
                    var octetString = new OctetString(remoteFilePath);
                    var variableList = new List<Variable>();
                    var variable = new Variable(objectId, octetString);
                    variableList.Add(variable);
                    var timeout = 3000;
                    var variables = default(IList<Variable>);
                    try
                    {
                        variables = Messenger.Set(version, ipEndPoint, community, variableList, timeout);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "未能成功设备远程设备的固件升级文件路径");
                        break;
                    }
                    if (variables == null)
                    {
                        log.Error("未能成功设置远程设备的固件升级文件路径");
                        break;
                    }
                    if (variables.Count < 1)
                    {
                        log.Error("未能成功设置远程设备的固件升级文件路径");
                        break;
                    }
                    // Only the first returned variable is checked. A null entry, null data or a
                    // non-OctetString type leaves isError true, and the task ends as Error without
                    // a log line.
                    var response = variables[0];
                    if (response == null)
                    {
                        break;
                    }
                    var snmpDdata = response.Data;
                    if (snmpDdata == null)
                    {
                        break;
                    }
                    var snmpType = snmpDdata.TypeCode;
                    if (snmpType != SnmpType.OctetString)
                    {
                        break;
                    }
                    var value = response.Data as OctetString;
                    if (value == null)
                    {
                        log.Error("未能成功设置远程设备的固件升级文件路径");
                        break;
                    }
                    var str = value.ToString();
                    if (String.IsNullOrEmpty(str))
                    {
                        log.Error("未能成功设置远程设备的固件升级文件路径");
                        break;
                    }
                    // Reaching this point means the device answered with a non-empty string, and
                    // the status then depends only on whether it echoed the path. For example,
                    // sending /sytavik/system_update/ci610.bin and getting the same string back
                    // gives Succeed.
                    isError = false;
                    if (str == remoteFilePath)
                    {
                        taskInstance.UpdateStatus("Succeed");
                    }
                    else
                    {
                        log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}", str);
                        taskInstance.UpdateStatus("Failed");
                    }
                    break;
                }
                if (isError)
                {
                    taskInstance.UpdateStatus("Error");
                }
            }

        __out__:

            log.Debug("事件完成");
            return;
        }

        /// <summary>
        /// Receives the count of bytes uploaded so far and reports it as a fraction of FileSize;
        /// for example, 512 of 2048 bytes gives 0.25. Unlike OnUploadCompleted, it reads the task
        /// through __Instance.
        /// </summary>
        private void OnUploadProgress(ulong param)
        {
            var totalFileSize = TTResourceHelper.GetResource<ulong>(__Instance, "FileSize");
            // A FileSize below 1 cannot come from OpenFileStream, which rejects empty files, so
            // such a value is treated as unavailable and no progress is reported.
            if (totalFileSize < 1)
            {
                log.Error("无法获取传输的文件的大小");
                goto __out__;
            }
            // Counts above the total are dropped rather than shown as more than complete.
            if (param > totalFileSize)
            {
                log.Error("已传输的文件大小大于总文件大小");
                goto __out__;
            }

            // Both values are converted to double before the ratio is narrowed to float, because
            // integer division of the ulong values would give 0 until the transfer is complete.
            var prepareProgress = param * 1.0;
            var totalProgress = totalFileSize * 1.0;

            var progress = (float)(prepareProgress / totalProgress);
            TTUIHelper.UpdateProgress(__Instance, progress);

        __out__:
            return;
        }

        #endregion

        #endregion

        #region Event Handlers

        #endregion

        #region Delegates

        #endregion

        #region Types

        #endregion

        #region FileChain Entries

        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #endregion

        #region File Entry

        /// <summary>
        /// The running task instance, or null when none is running. GetInstance sets it, OnTaskOver
        /// clears it, and each step casts it to ITTInstance.
        /// </summary>
        private object __Instance;

        #endregion
    }
}
