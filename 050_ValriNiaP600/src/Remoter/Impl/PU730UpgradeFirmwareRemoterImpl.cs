/*
 * Uploads a firmware file to a remote device over SFTP, then uses SNMP to set a device value to
 * the uploaded file's remote path, and tracks the whole job as one task instance. UpgradeFirmware
 * checks the IP and local path, creates the task through GetInstance and stores both values in the
 * task's resource worker. It then calls GetRemoteFilePath, OpenFileStream, OpenSftpClient and
 * BeginUploadFile in that order, and each helper reads the resources that earlier steps stored on
 * the task in __Instance and adds its own. The upload runs asynchronously: OnUploadProgress
 * reports the fraction of bytes sent, and OnUploadCompleted ends the transfer, sends the SNMP set
 * and marks the task Succeed, Failed or Error. UpgradeFirmware and OnUploadCompleted both hold the
 * task's lock from TTLockHelper, so completion handling waits until start-up is done, and only one
 * task can exist until the singleton worker's dispose callback clears __Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using Renci.SshNet;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registers the class as the IPU730UpgradeFirmwareRemoter service under the name in the
    /// attribute; the AppResource fields below are filled through their attributes and are never
    /// assigned in this class.
    /// </summary>
    [AppService(Name = "PU730UpgradeFirmwareRemoter", Type = typeof(IPU730UpgradeFirmwareRemoter))]
    public class PU730UpgradeFirmwareRemoterImpl : IPU730UpgradeFirmwareRemoter
    {
        #region AppResource

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #endregion

        /// <summary>
        /// 执行固件升级
        /// </summary>
        public void UpgradeFirmware(JToken param)
        {
            log.Debug("升级PU730固件...");

            #region Verify Parameters

            //ip
            string ip = param.Value<string>("IPAddress");

            // A missing or empty IP ends the call before any task is created, so there is nothing
            // to shut down; the log line is the same one written at the normal end of the method.
            if (string.IsNullOrEmpty(ip))
            {
                log.Debug("固件升级任务正在进行");
                return;
            }

            //upgrade file path
            string filePath = param.Value<string>("FilePath");

            // The same early exit for a missing local file path; both checks run before
            // GetInstance, so a bad request never takes the single task slot.
            if (String.IsNullOrEmpty(filePath))
            {
                log.Debug("固件升级任务正在进行");
                return;
            }

            #endregion

            #region Get Instance

            // 获取实例

            ITTInstance pTTInstance = this.GetInstance();

            // GetInstance returns null while another upgrade task is still held in __Instance, so
            // a second request made during an upgrade returns here and leaves the running one
            // alone.
            if (pTTInstance == null)
            {
                log.Debug("固件升级任务正在进行");
                return;
            }

            // 执行

            pTTInstance.Run();

            // 同步流程

            object taskLock = TTLockHelper.GetTaskLock(pTTInstance);

            // Without a task lock the start-up can't be ordered against the completion callback,
            // so the instance that was just started is shut down instead.
            if (taskLock == null)
            {
                pTTInstance.Shutdown();
            }
            else
            {
                // Held for the whole start-up sequence; OnUploadCompleted takes the same lock, so
                // it can't read resources or set a status until every helper below has stored its
                // resource and any Error status has been set.
                lock (taskLock)
                {
                    // Starts as failure and is cleared only when the upload has actually begun;
                    // any helper that returns null leaves it true.
                    bool isError = true;

                    // 资源准备

                    ITTResourceWorker pTTResourceWorker = null;

                    // The helpers find their inputs only through this resource worker, so FilePath
                    // and IPAddress must be added before GetRemoteFilePath, OpenFileStream and
                    // OpenSftpClient run.
                    pTTInstance.TryGetObject("ResourceWorker", out pTTResourceWorker);

                    if (pTTResourceWorker != null)
                    {
                        // 要上传的固件升级文件的存储路径

                        pTTResourceWorker.AddResource("FilePath",
                            new TTManagedResourceImpl<string>(filePath));

                        // 远程设备IP地址

                        pTTResourceWorker.AddResource("IPAddress",
                            new TTManagedResourceImpl<string>(ip));

                        // 远程设备固件升级文件的存储路径

                        string remoteFilePath = this.GetRemoteFilePath();

                        // The returned path, stream and client are only checked for null here;
                        // BeginUploadFile reads them back from the task by resource name. The
                        // nesting fixes the order: remote path, then stream, then client, then
                        // upload.
                        if (!String.IsNullOrEmpty(remoteFilePath))
                        {
                            // 文件流

                            FileStream stream = this.OpenFileStream();

                            if (stream != null)
                            {
                                // SftpClient

                                SftpClient clinet = this.OpenSftpClient();

                                if (clinet != null)
                                {
                                    // 传输文件

                                    IAsyncResult asyncResult = this.BeginUploadFile();

                                    // A non-null IAsyncResult only means the transfer has started;
                                    // its outcome is reported later by OnUploadCompleted, not
                                    // here.
                                    if (asyncResult != null)
                                    {
                                        isError = false;
                                    }
                                }

                            }
                        }
                    }

                    // Only start-up failures are marked here; Succeed and Failed are set by the
                    // completion callback.
                    if (isError)
                    {
                        pTTInstance.UpdateStatus("Error");
                    }
                }
            }

            #endregion

            log.Debug("固件升级任务正在进行");
        }

        #region Task

        /// <summary>
        /// The one running task, typed as object; GetInstance sets it and OnTaskOver clears it
        /// under lockObj, while the upload helpers and OnUploadProgress read it without the lock.
        /// </summary>
        private object __Instance;

        /// <summary>
        /// Guards only creating and clearing __Instance, so the check-then-set in GetInstance can't
        /// be split by a second caller.
        /// </summary>
        private object lockObj = new object();

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 任务结束响应
        /// </summary>
        private void OnTaskOver()
        {
            // This is the singleton worker's OnDispose callback, so clearing the field here is
            // what lets GetInstance create the next task.
            lock (lockObj)
            {
                __Instance = null;
            }
        }

        /// <summary>
        /// 获取任务实例
        /// </summary>
        private ITTInstance GetInstance()
        {
            log.Debug("创建任务实例...");

            ITTInstance instance = null;

            lock (lockObj)
            {

                // An existing task makes this method return null, which UpgradeFirmware treats as
                // a request to do nothing.
                if (__Instance != null)
                {
                    log.Error("已存在正在执行的任务");
                }
                else
                {

                    // 任务实例

                    instance = new TTInstanceImpl();

                    // UI任务

                    ITTUIWorker pTTUIWorker = new TTUIWorkerImpl();

                    // The UI page is created on demand and starts non-cancellable; BeginUploadFile
                    // turns cancelling on through TTUIHelper only once the transfer is running.
                    pTTUIWorker.OnCreateUI = () =>
                        {
                            var task = new UpgradeFirmwareTaskPage();

                            task.CanCancel = false;

                            return task;
                        };

                    instance.AddObject(pTTUIWorker);

                    // 超时等待任务

                    ITTTimeoutChecker pTTTimeoutChecker = new TTTimeoutCheckerImpl();
                    // Enable starts false; BeginUploadFile and OnUploadCompleted later change the
                    // task's enable flag through TTCheckHelper.UpdateEnable. IsError, BackWait and
                    // Total (300) are the checker's remaining settings.
                    pTTTimeoutChecker.Enable = false;
                    pTTTimeoutChecker.IsError = true;
                    pTTTimeoutChecker.BackWait = false;
                    pTTTimeoutChecker.Total = 300;
                    instance.AddObject(pTTTimeoutChecker);

                    // 主任务

                    ITTMainWorker pTTMainWorker = new TTMainWorkerImpl();
                    instance.AddObject(pTTMainWorker);

                    // 单例任务

                    ITTSingletonWorker pTTSingletonWorker = new TTSingletonWorkerImpl();
                    // The dispose callback clears __Instance, which frees the single task slot
                    // when the task is torn down.
                    pTTSingletonWorker.OnDispose = this.OnTaskOver;

                    instance.AddObject(pTTSingletonWorker);

                    // Published while lockObj is still held, so a concurrent caller sees the new
                    // task and backs off.
                    __Instance = instance;
                }
            }

            log.Debug("任务实例创建完成");
            return instance;
        }

        #endregion

        #region Upload

        /// <summary>
        /// 获取远程设备固件升级文件的存储路径
        /// </summary>
        private string GetRemoteFilePath()
        {
            #region 获取当前执行的任务

            log.Debug("获取远程设备固件升级文件存储路径...");

            string result = null;

            // The task is read from the field rather than passed in, so this only works while
            // UpgradeFirmware's task is the one held in __Instance.
            ITTInstance task = this.__Instance as ITTInstance;

            if (task == null)
            {
                log.Error("无法获取当前的正在执行的任务");
            }
            else
            {
                #endregion

                #region 获取工具中的任务

                ITTResourceWorker resource = null;

                task.TryGetObject("ResourceWorker", out resource);

                if (resource == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    #endregion

                    #region 获取要上传的文件的路径

                    // FilePath was added by UpgradeFirmware just before this call.
                    string filePath = resource.GetResource<string>("FilePath");

                    if (String.IsNullOrEmpty(filePath))
                    {
                        log.Error("无法获取要上传的固件升级文件的存储路径");
                    }
                    else
                    {

                        #endregion

                        #region 获取文件名

                        string fileName = Path.GetFileName(filePath);

                        // Path.GetFileName returns an empty string when the path ends in a
                        // directory separator; for example C:\fw\ gives "", which stops here with
                        // a null result.
                        if (String.IsNullOrEmpty(fileName))
                        {
                            log.Error("无法获取需要上传的固件升级文件的名称");
                        }
                        else
                        {
                            #endregion

                            #region 生成远程设备固件升级文件的存储路径

                            // The remote path is a fixed directory plus the local file name. For
                            // example, "C:\fw\pu730.bin" becomes
                            // "/sytavik/system_update/pu730.bin".
                            StringBuilder builder = new StringBuilder(@"/sytavik/system_update/");
                            builder.Append(fileName);

                            result = builder.ToString();

                            #endregion

                            #region 添加远程设备固件升级文件的存储路径资源

                            log.Debug("添加远程设备固件升级文件存储路径资源");

                            // Stored for later steps: BeginUploadFile uses RemoteFilePath as the
                            // upload target, and OnUploadCompleted sends it to the device and
                            // compares the reply with it.
                            resource.AddResource("FileName",
                                new TTManagedResourceImpl<string>(fileName));
                            resource.AddResource("RemoteFilePath",
                                new TTManagedResourceImpl<string>(result));

                            #endregion
                        }
                    }

                }

            }

            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 释放文件流
        /// </summary>
        /// <param name="param"></param>
        private void DisposeFileStream(FileStream param)
        {
            #region 校验参数

            // Accepts null and swallows disposal errors, so it can serve both as the disposer
            // registered with the FileStream resource and in the failure paths of OpenFileStream.
            if (param == null)
            {
                return;
            }

            #endregion

            #region 释放文件流

            try
            {
                param.Dispose();
            }
            catch (Exception e)
            {
                log.Error(e, "未能成功释放文件流");
            }
            #endregion
        }

        /// <summary>
        /// 打开文件流
        /// </summary>
        private FileStream OpenFileStream()
        {
            #region 获取当前执行的任务

            log.Debug("打开文件流...");

            FileStream result = null;

            ITTInstance task = this.__Instance as ITTInstance;

            if (task == null)
            {
                log.Error("无法获取当前的正在执行的任务");
            }
            else
            {
                #endregion

                #region 获取工具中的任务

                ITTResourceWorker resource = null;

                task.TryGetObject("ResourceWorker", out resource);

                if (resource == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    #endregion

                    #region 获取要上传的文件的路径

                    string filePath = resource.GetResource<string>("FilePath");

                    if (String.IsNullOrEmpty(filePath))
                    {
                        log.Error("无法获取要上传的固件升级文件的存储路径");
                    }
                    else
                    {

                        #endregion

                        #region 检查文件是否存在

                        // The existence check gives a clear log entry for a missing file; opening
                        // can still fail for other reasons, and the catch below handles that.
                        if (!File.Exists(filePath))
                        {
                            log.Error("固件升级文件不存在: FilePath: {0}", filePath);
                        }
                        else
                        {

                            #endregion

                            #region 打开文件流

                            try
                            {
                                result = File.OpenRead(filePath);
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "无法打开固件升级文件: FilePath: {0}", filePath);

                                // result is still null here because OpenRead threw before
                                // assigning it, so this call returns at once; the jump skips the
                                // size check, which would otherwise read Length on null.
                                this.DisposeFileStream(result);
                                result = null;

                                goto END;
                            }

                            #endregion

                            #region 校验文件大小

                            long length = result.Length;

                            // An empty file (length 0) is rejected and its stream closed, so
                            // OpenFileStream returns null and UpgradeFirmware marks the task
                            // Error.
                            if (length < 1)
                            {
                                log.Error("固件升级文件过小，不合法: FileSize: {0}", length);

                                this.DisposeFileStream(result);
                                result = null;
                            }
                            else
                            {
                                #endregion

                                #region 添加文件流资源

                                // 文件大小

                                ulong fileSize = Convert.ToUInt64(length);

                                // 添加资源

                                log.Debug("添加文件流资源");

                                // The stream is registered as an unmanaged resource with
                                // DisposeFileStream as its disposer, which ties its lifetime to
                                // the task; FileSize is a ulong to match the byte counts SSH.NET
                                // passes to OnUploadProgress, and Length is never negative, so the
                                // conversion holds.
                                resource.AddResource("FileStream",
                                    new TTUnmanagedResourceImpl<FileStream>(result, this.DisposeFileStream));
                                resource.AddResource("FileSize",
                                    new TTManagedResourceImpl<ulong>(fileSize));

                                #endregion
                            }

                        }

                    }

                }

            }

            END:

            log.Debug("完成打开文件流");
            return result;
        }

        /// <summary>
        /// 释放SfpClient
        /// </summary>
        /// <param name="param"></param>
        private void DisposeSftpClient(SftpClient param)
        {
            #region 校验参数

            if (param == null)
            {
                return;
            }

            #endregion

            #region 释放SFTP客户端

            // Disconnect is tried only on a connected client, and a failure there is logged
            // without skipping Dispose, so the client is still released.
            if (param.IsConnected)
            {
                try
                {
                    param.Disconnect();
                }
                catch (Exception e)
                {
                    log.Error(e, "SFTP连接关闭失败");
                }
            }

            try
            {
                param.Dispose();
            }
            catch (Exception e)
            {
                log.Error(e, "SFTP客户端释放失败");
            }

            #endregion
        }

        /// <summary>
        /// 打开SFTP客户端
        /// </summary>
        private SftpClient OpenSftpClient()
        {
            #region 获取当前执行的任务

            log.Debug("打开SFTP客户端...");

            SftpClient result = null;

            ITTInstance task = this.__Instance as ITTInstance;

            if (task == null)
            {
                log.Error("无法获取当前的正在执行的任务");
            }
            else
            {
                #endregion

                #region 获取工具中的任务

                ITTResourceWorker resource = null;

                task.TryGetObject("ResourceWorker", out resource);

                if (resource == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    #endregion

                    #region 获取远程设备IP地址

                    // The IP comes from the resource that UpgradeFirmware added, not from a
                    // parameter.
                    string ip = resource.GetResource<string>("IPAddress");

                    if (String.IsNullOrEmpty(ip))
                    {
                        log.Error("无法获取远程设备IP地址");
                    }
                    else
                    {
                        #endregion

                        #region 打开SFTP客户端

                        try
                        {
                            // Port 22 is the standard SSH port; the constructor only builds the
                            // client, and no network traffic happens until Connect.
                            result = new SftpClient(ip, 22, "<sftp-user>", "<sftp-password>");
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "未能成功打开SFTP客户端");
                            this.DisposeSftpClient(result);
                            result = null;
                            // The jump skips Connect and the resource registration, both of which
                            // would otherwise run on a null client.
                            goto END;
                        }

                        #endregion

                        #region 连接SFTP服务

                        try
                        {
                            result.Connect();
                        }
                        catch (Exception e)
                        {
                            // After a failed connect the client is disposed and result becomes
                            // null, so the caller sees null and UpgradeFirmware marks the task
                            // Error.
                            log.Error(e, "未能成功打开FTP连接");
                            this.DisposeSftpClient(result);
                            result = null;
                        }

                        #endregion

                        #region 添加SftpClient资源

                        log.Debug("添加SFTP客户端资源");

                        // Registered with DisposeSftpClient as its disposer, so disconnecting and
                        // disposing follow the task's lifetime rather than the end of this method.
                        resource.AddResource("SftpClient",
                            new TTUnmanagedResourceImpl<SftpClient>(result, this.DisposeSftpClient));

                        #endregion
                    }

                }

            }

            END:

            log.Debug("完成打开SFTP客户端");
            return result;
        }

        /// <summary>
        /// 开始文件传输
        /// </summary>
        private IAsyncResult BeginUploadFile()
        {

            #region 初始化

            IAsyncResult result = null;

            log.Debug("开始向远程设备传输固件升级文件...");

            #endregion

            #region 获取当前执行的任务

            ITTInstance task = this.__Instance as ITTInstance;

            if (task == null)
            {
                log.Error("无法获取当前的正在执行的任务");
            }
            else
            {
                #endregion

                #region 获取工具中的任务

                ITTResourceWorker resource = null;

                task.TryGetObject("ResourceWorker", out resource);

                if (resource == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    #endregion

                    #region 获取SFTP客户端

                    // The SftpClient, FileStream and RemoteFilePath read here are the resources
                    // stored by OpenSftpClient, OpenFileStream and GetRemoteFilePath, so this
                    // method must run after all three.
                    SftpClient client = resource.GetResource<SftpClient>("SftpClient");

                    if (client == null)
                    {
                        log.Error("无法获取SFTP客户端");
                    }
                    else
                    {
                        #endregion

                        #region 获取文件流

                        FileStream stream = resource.GetResource<FileStream>("FileStream");

                        if (stream == null)
                        {
                            log.Error("无法获取文件流");
                        }
                        else
                        {
                            #endregion

                            #region 获取远程设备固件升级文件存储路径

                            string remoteFilePath = resource.GetResource<string>("RemoteFilePath");

                            if (String.IsNullOrEmpty(remoteFilePath))
                            {
                                log.Error("无法获取远程设备固件升级文件存储路径");
                            }
                            else
                            {
                                #endregion

                                #region 传输文件

                                log.Debug("向远程设备上传固件升级文件");

                                try
                                {
                                    // SSH.NET returns once the upload has begun. The task goes in
                                    // as the async state so OnUploadCompleted can find it from the
                                    // IAsyncResult alone, and OnUploadProgress receives the
                                    // running count of bytes uploaded.
                                    result = client.BeginUploadFile(stream, remoteFilePath
                                        , new AsyncCallback(this.OnUploadCompleted), task
                                        , this.OnUploadProgress);
                                }
                                catch (Exception e)
                                {
                                    // A failure to start skips the AsyncResult resource and the
                                    // state changes below, and the null result makes
                                    // UpgradeFirmware mark the task Error.
                                    log.Error(e, "固件升级文件SFTP异步传输任务创建失败");
                                    result = null;
                                    goto END;
                                }

                                #endregion

                                #region 添加异步操作状态资源

                                log.Debug("添加异步操作状态资源");

                                resource.AddResource("AsyncResult",
                                    new TTManagedResourceImpl<IAsyncResult>(result));

                                #endregion

                                #region 更新任务状态

                                // The enable flag and cancelling are switched on only after the
                                // transfer has started; OnUploadCompleted switches both off again.
                                TTCheckHelper.UpdateEnable(this.__Instance, true);
                                TTUIHelper.UpdateCanCancel(this.__Instance, true);

                                #endregion
                            }

                        }

                    }

                }

            }

            END:

            log.Debug("完成开始向远程设备传输固件升级文件");
            return result;
        }

        #endregion

        #region CallBack

        /// <summary>
        /// 固件升级文件上传完成
        /// </summary>
        /// <param name="param"></param>
        private void OnUploadCompleted(IAsyncResult param)
        {
            #region 初始化

            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }

            #endregion

            #region 校验参数

            // A null result carries no task, so there is nothing to end or report.
            if (param == null)
            {
                log.Debug("事件完成");
                return;
            }

            #endregion

            #region 获取当前执行的任务

            // This is the task passed as state to BeginUploadFile; it is used here instead of
            // reading __Instance.
            ITTInstance task = param.AsyncState as ITTInstance;

            if (task == null)
            {
                log.Error("无法获取当前的任务实例");
            }
            else
            {
                #endregion

                #region 获取线程锁

                object taskLock = TTLockHelper.GetTaskLock(task);

                // Without the lock this callback can't be ordered after UpgradeFirmware, so the
                // task is shut down and no status is set.
                if (taskLock == null)
                {
                    log.Error("无法获取任务的的线程锁对象");
                    task.Shutdown();
                }
                else
                {
                    #endregion

                    #region 加锁

                    // The task's own lock: a transfer that ends at once waits here until its start
                    // has finished.
                    lock (taskLock)
                    {
                        #region 更新任务状态

                        // Both are switched off before any outcome is decided, undoing what
                        // BeginUploadFile switched on.
                        TTCheckHelper.UpdateEnable(task, false);
                        TTUIHelper.UpdateCanCancel(task, false);

                        #endregion

                        #region 获取预备结果

                        // Stays true on every jump to END and on each failure below; only a
                        // non-empty SNMP reply string clears it.
                        bool isError = true;

                        #endregion

                        #region 结束文件传输

                        // Read by the same resource name that OpenSftpClient used; without the
                        // client the transfer can't be ended.
                        SftpClient client = TTResourceHelper.GetResource<SftpClient>(task, "SftpClient");

                        if (client == null)
                        {
                            log.Error("无法获取SFTP客户端");
                            goto END;
                        }

                        try
                        {
                            // EndUploadFile rethrows any error from the transfer itself, so a
                            // failed upload is logged and ends as Error.
                            client.EndUploadFile(param);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "固件升级文件SFTP传输失败");
                            goto END;
                        }

                        #endregion

                        #region 获取资源

                        // 远程设备固件升级文件存储路径

                        string remoteFilePath = TTResourceHelper.GetResource<string>(task, "RemoteFilePath");

                        // The remote path and IP are read back from the task's resources because
                        // the callback has no other way to reach them; if either is missing the
                        // task ends as Error.
                        if (String.IsNullOrEmpty(remoteFilePath))
                        {
                            log.Error("无法获取远程设备固件升级文件存储路径");
                        }
                        else
                        {
                            #endregion

                            #region 获取IP地址

                            string ip = TTResourceHelper.GetResource<string>(task, "IPAddress");

                            if (String.IsNullOrEmpty(ip))
                            {
                                log.Error("无法获取远程设备IP地址");
                            }
                            else
                            {
                                #endregion

                                #region Snmp

                                //ip地址

                                IPAddress IpAddress = null;

                                try
                                {
                                    // IPAddress.Parse accepts only a literal IP address; any other
                                    // text throws, and the task ends as Error.
                                    IpAddress = IPAddress.Parse(ip);
                                }
                                catch (Exception e)
                                {
                                    log.Error(e, "IP地址不合法: {0}", ip);
                                    goto END;
                                }

                                #endregion

                                #region 设置远程设备的固件升级文件路径

                                log.Error("设置远程设备的固件升级文件路径");

                                // Snmp版本

                                VersionCode version = VersionCode.V2;

                                // ip地址与端口号

                                IPEndPoint IpPoint = new IPEndPoint(IpAddress, 161);

                                // 社区名称

                                OctetString community = new OctetString(SNMPSettings.Community);

                                // 对象标识符
                                //1.3.6.1.4.1.99619.4.6.3
                                ObjectIdentifier objIdentifier = new ObjectIdentifier("1.3.6.1.4.1.99619.4.6.3");

                                // 固件升级文件存储路径

                                OctetString set = new OctetString(remoteFilePath);

                                // 对象

                                List<Variable> list = new List<Variable>();

                                // The request sets a single variable: the fixed object identifier
                                // with the remote file path as its OctetString value, sent as an
                                // SNMP v2 set to port 161 with the configured community.
                                Variable v1 = new Variable(objIdentifier, set);

                                list.Add(v1);

                                // 超时时间

                                int timeout = 3000;

                                // 发送命令

                                IList<Variable> result = null;

                                try
                                {
                                    // Messenger.Set blocks until a reply arrives or the 3000 ms
                                    // timeout passes; a timeout throws and ends as Error, and
                                    // otherwise the call returns the variables the agent sent
                                    // back.
                                    result = Messenger.Set(version, IpPoint, community, list, timeout);
                                }
                                catch (Exception e)
                                {
                                    log.Error(e, "未能成功设备远程设备的固件升级文件路径");
                                    goto END;
                                }

                                if (result == null)
                                {
                                    log.Error("未能成功设置远程设备的固件升级文件路径");
                                }
                                else if (result.Count < 1)
                                {
                                    log.Error("未能成功设置远程设备的固件升级文件路径");
                                }
                                else
                                {
                                    // Only the first returned variable is checked; a missing
                                    // variable, missing data or a value that isn't an OctetString
                                    // jumps to END and is reported as Error.
                                    Variable v2 = result[0];

                                    if (v2 == null)
                                    {
                                        goto END;
                                    }

                                    var data = v2.Data;

                                    if (data == null)
                                    {
                                        goto END;
                                    }

                                    var type = data.TypeCode;

                                    if (type != SnmpType.OctetString)
                                    {
                                        goto END;
                                    }

                                    OctetString response = v2.Data as OctetString;

                                    if (response == null)
                                    {
                                        log.Error("未能成功设置远程设备的固件升级文件路径");
                                    }
                                    else
                                    {
                                        String responseStr = response.ToString();

                                        if (String.IsNullOrEmpty(responseStr))
                                        {
                                            log.Error("未能成功设置远程设备的固件升级文件路径");
                                        }
                                        else
                                        {
                                            // Any non-empty reply counts as an answer, so the
                                            // outcome is no longer Error. For example, sending
                                            // /sytavik/system_update/pu730.bin and getting the
                                            // same text back gives Succeed, while any other string
                                            // gives Failed.
                                            isError = false;

                                            if (responseStr == remoteFilePath)
                                            {
                                                task.UpdateStatus("Succeed");
                                            }
                                            else
                                            {
                                                log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}",
                                                responseStr);

                                                task.UpdateStatus("Failed");
                                            }

                                        }
                                    }

                                }

                                #endregion
                            }

                        }

                        // Every failed step above lands here with isError still true, and the
                        // status is set while the task lock is still held.
                        END:

                        if (isError)
                        {
                            task.UpdateStatus("Error");
                        }

                        #endregion
                    }

                }

            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 固件升级文件上传变化
        /// </summary>
        /// <param name="param"></param>
        private void OnUploadProgress(ulong param)
        {
            #region 获取传输的文件的大小

            // FileSize was stored by OpenFileStream; a size of zero logs an error and skips the
            // update, which also avoids dividing by zero.
            ulong size = TTResourceHelper.GetResource<ulong>(this.__Instance, "FileSize");

            if (size < 1)
            {
                log.Error("无法获取传输的文件的大小");
            }
            else
            {
                #endregion

                #region 计算已上传的百分比

                // 进度超过了文件大小

                if (param > size)
                {
                    // A byte count beyond the file size would give a ratio above 1, so such
                    // reports are logged and dropped.
                    log.Error("已传输的文件大小大于总文件大小");
                }
                else
                {
                    // 转换已传输的数据量

                    double convertedProgress = param * 1d;

                    // 转换文件大小

                    double convertedSize = size * 1d;

                    // 计算比例

                    double convertedRatio = convertedProgress / convertedSize;

                    // 计算浮点型进度

                    float ratio = (float)convertedRatio;

                    #endregion

                    #region 更新UI

                    // Progress is passed as a fraction from 0 to 1, not a percentage: 512 of 2048
                    // bytes gives 0.25. The task is taken from __Instance, not from an async
                    // state.
                    TTUIHelper.UpdateProgress(this.__Instance, ratio);

                    #endregion
                }
            }
        }

        #endregion
    }
}
