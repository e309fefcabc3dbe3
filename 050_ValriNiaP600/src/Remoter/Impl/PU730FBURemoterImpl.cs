/*
 * Uploads one firmware file to a list of devices over SFTP, then uses SNMP to set each device's
 * firmware file path to the uploaded copy. The batch runs as a parent task, and each device gets a
 * child task; OnChildTaskOver creates one child per call. BetchUpgradeFirmware builds the parent,
 * records the local path, derives the remote path and opens one shared read stream, then calls
 * OnChildTaskOver with the parent to start the first device. Each child opens an SFTP client and
 * begins an asynchronous upload; OnUploadCompleted ends it, sends the SNMP set and settles the
 * child's status, while OnUploadProgress updates the row's progress. Only one batch can exist at a
 * time, because __ParentInstance (guarded by lockObj) holds the parent until its singleton worker
 * clears it.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Renci.SshNet;
using Renci.SshNet.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(
        Type=typeof(IPU730FBURemoter),
        Name="PU730FBURemoter"
    )]
    public class PU730FBURemoterImpl:IPU730FBURemoter
    {
        /// <summary>
        /// 服务端对象实例
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 语言支持助手
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// 界面容器对象引用
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 批量升级的日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 批量升级固件
        /// </summary>
        /// <param name="param">JSON格式的参数，包含固件升级文件路径和设备列表</param>
        public void BetchUpgradeFirmware(JToken param)
        {
            log.Debug("批量升级固件...");
            #region 获取参数
            // A missing or empty FilePath, or a DeviceList that is absent, not an array or empty,
            // ends the call with only the debug logs and no task created.
            string PkgFilePath = param.Value<string>("FilePath");
            if (!string.IsNullOrEmpty(PkgFilePath))
            {
                JArray DeviceList = param["DeviceList"] as JArray;
                if (DeviceList != null && DeviceList.Count >= 1)
                {
                    #region 创建父任务
                    // Returns null when a parent is already running, so a second batch request is
                    // dropped rather than queued.
                    ITTInstance Task = GetParentInstance(DeviceList);
                    if (Task != null)
                    {
                        // The parent is started before its resources are added, and all of that
                        // setup is done under the task's own lock.
                        Task.Run();
                        #region 创建任务资源
                        bool Failure = true;
                        // If the parent's lock cannot be obtained, the parent is shut down without
                        // its status ever being set.
                        object TaskLock = TTLockHelper.GetTaskLock(Task);
                        if (TaskLock == null)
                        {
                            log.Error("无法获取父任务的锁");
                            Task.Shutdown();
                        }
                        else
                        {
                            // Holding the parent's lock while resources are added and the first
                            // child is started makes other users of that lock wait until setup has
                            // finished.
                            lock (TaskLock)
                            {
                                // Failure is cleared only once the stream is open and the first
                                // child has been started; every earlier failure leaves it true, so
                                // the parent is marked Error below.
                                Failure = true;
                                ITTResourceWorker ResourceWorker = null;
                                Task.TryGetObject("ResourceWorker", out ResourceWorker);
                                if (ResourceWorker == null)
                                {
                                    log.Error("无法获取父任务的资源任务");
                                }
                                else
                                {
                                    // FilePath has to be stored before GetRemoteFilePath and
                                    // OpenFileStream are called, because both read it back from
                                    // the parent's resource worker through __ParentInstance, not
                                    // from this local variable.
                                    ResourceWorker.AddResource("FilePath", new TTManagedResourceImpl<string>(PkgFilePath));
                                    // The same value also goes into the shared resources, which
                                    // children read through TTParentHelper.GetSharedResource.
                                    TTSharedHelper.AddResource(Task, "FilePath", PkgFilePath);
                                    // Also stores FileName and RemoteFilePath as parent resources;
                                    // a null or empty result means one of those lookups failed.
                                    string RemoteFilePath = GetRemoteFilePath();
                                    if (!string.IsNullOrEmpty(RemoteFilePath))
                                    {
                                        // Opens one stream for the whole batch; it is stored as a
                                        // parent resource and reused by every child's upload. The
                                        // local variable is only checked for null.
                                        FileStream FileStream = OpenFileStream();
                                        if (FileStream != null)
                                        {
                                            Failure = false;
                                            // Passing the parent itself starts the first device:
                                            // OnChildTaskOver dequeues a row, creates its child
                                            // and begins the upload.
                                            OnChildTaskOver(Task);
                                        }
                                    }
                                }
                                if (Failure)
                                {
                                    // Marks the parent Error when the resource worker, the remote
                                    // path or the file stream could not be obtained.
                                    Task.UpdateStatus("Error");
                                }
                            }
                        }
                        #endregion
                    }
                    #endregion
                }
            }
            #endregion
            // Logged on every path, including the early returns where nothing was started.
            log.Debug("任务正在进行");
        }
        /// <summary>
        /// 父任务处理完成
        /// </summary>
        void OnParentTaskOver()
        {
            // Set as the singleton worker's OnDispose in GetParentInstance, so disposing the
            // parent clears the slot and lets the next BetchUpgradeFirmware create a new one.
            lock (lockObj)
            {
                __ParentInstance = null;
            }
        }
        /// <summary>
        /// 获取父任务实例
        /// </summary>
        /// <returns></returns>
        ITTInstance GetParentInstance(JArray param)
        {
            log.Debug("创建父任务...");
            ITTInstance Task = null;
            // The check and the assignment of __ParentInstance happen under lockObj, so two
            // concurrent requests cannot both create a parent.
            lock (lockObj)
            {
                #region 检查是否已存在执行中的父任务
                if (__ParentInstance != null)
                {
                    log.Error("已存在正在执行的父任务");
                }
                #endregion
                else
                {
                    #region 创建并初始化父任务-UI组件
                    // The parent is assembled from four workers: UI, shared, main and singleton.
                    // BetchUpgradeFirmware and the helpers below read the ResourceWorker through
                    // TryGetObject.
                    Task = new TTInstanceImpl();
                    ITTUIWorker UIWorker = new TTUIWorkerImpl();
                    // The page is built on request. Its Tag keeps the device array, and
                    // CreateSubTask later takes each device's FBURow from the page's Rows queue.
                    UIWorker.OnCreateUI = () =>
                    {
                        FBUTaskPage UI = new FBUTaskPage();
                        // Cancelling stays off until BeginUploadFile enables it through
                        // TTUIHelper.UpdateCanCancel once a transfer is under way.
                        UI.CanCancel = false;
                        UI.Tag = param;
                        return UI;
                    };
                    Task.AddObject(UIWorker);
                    #endregion
                    #region 创建并初始化父任务-共享资源任务
                    // Children get this worker through their ParentWorker, which is how they read
                    // FileStream, RemoteFilePath and FileSize.
                    ITTSharedWorker SharedWorker = new TTSharedWorkerImpl();
                    Task.AddObject(SharedWorker);
                    #endregion
                    #region 创建并初始化父任务-任务主控组件
                    ITTMainWorker MainWorker = new TTMainWorkerImpl();
                    Task.AddObject(MainWorker);
                    #endregion
                    #region 创建并初始化父任务-激活控制任务
                    ITTSingletonWorker SingletonWorker = new TTSingletonWorkerImpl();
                    // Ties the parent's lifetime to the single-batch slot: disposing this worker
                    // runs OnParentTaskOver.
                    SingletonWorker.OnDispose = OnParentTaskOver;
                    Task.AddObject(SingletonWorker);
                    #endregion
                    #region 返回记录父任务
                    // Recorded before the lock is released, so the helpers that read
                    // __ParentInstance can find this parent as soon as BetchUpgradeFirmware
                    // continues.
                    __ParentInstance = Task;
                    #endregion
                }
            }
            log.Debug("父任务创建完成");
            // Null when another parent is still running.
            return Task;
        }
        /// <summary>
        /// 获取远程设备固件升级文件的存储路径
        /// </summary>
        /// <returns></returns>
        string GetRemoteFilePath()
        {
            #region 处理需要返回的变量
            string RemoteFilePath = null;
            #endregion
            log.Debug("获取远程设备固件升级文件存储路径...");
            #region 获取父任务资源变量
            // Works on whatever parent __ParentInstance holds, not on a task passed in, so it must
            // run after GetParentInstance has set it.
            ITTInstance Task = __ParentInstance as ITTInstance;
            if (Task == null)
            {
                log.Error("无法获取当前的正在执行的父任务");
            }
            else
            {
                ITTResourceWorker ResourceWorker = null;
                Task.TryGetObject("ResourceWorker", out ResourceWorker);
                if (ResourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    // Reads the local path that BetchUpgradeFirmware stored just before this call.
                    string FilePath = ResourceWorker.GetResource<string>("FilePath");
                    if (string.IsNullOrEmpty(FilePath))
                    {
                        log.Error("无法获取要上传的固件升级文件的存储路径");
                    }
                    else
                    {
                        #region 获取固件升级文件的名称
                        // Path.GetFileName returns an empty string for a path that ends in a
                        // directory separator, for example C:\fw\, and that case is rejected here.
                        string FileName = System.IO.Path.GetFileName(FilePath);
                        if (string.IsNullOrEmpty(FileName))
                        {
                            log.Error("无法获取需要上传的固件升级文件的名称");
                        }
                        #endregion
                        else
                        {
                            #region 拼接出远程设备升级文件的存储路径
                            // The remote path is the fixed directory plus the local file name. For
                            // example, C:\fw\pkg.bin becomes /sytavik/system_update/pkg.bin.
                            StringBuilder Str=new StringBuilder("/sytavik/system_update/");
                            Str.Append(FileName);
                            RemoteFilePath = Str.ToString();
                            #endregion
                            #region 将远程设备固件升级文件的存储路径保存为共享资源
                            log.Debug("添加远程设备固件升级文件存储路径资源");
                            // Each value goes both into the parent's resource worker and into the
                            // shared resources; children read RemoteFilePath through the shared
                            // side in BeginUploadFile and OnUploadCompleted.
                            ResourceWorker.AddResource("FileName", new TTManagedResourceImpl<string>(FileName));
                            TTSharedHelper.AddResource(__ParentInstance, "FileName", FileName);
                            ResourceWorker.AddResource("RemoteFilePath", new TTManagedResourceImpl<string>(RemoteFilePath));
                            TTSharedHelper.AddResource(__ParentInstance, "RemoteFilePath", RemoteFilePath);
                            #endregion
                        }
                    }
                }
            }
            #endregion
            log.Debug("获取完成");
            // Null whenever any lookup fails; the caller treats that as a batch failure.
            return RemoteFilePath;
        }
        /// <summary>
        /// 释放文件流
        /// </summary>
        /// <param name="param"></param>
        void DisposeFileStream(FileStream param)
        {
            // A null stream is ignored, which lets the failure paths in OpenFileStream call this
            // without checking first.
            if (param == null)
            {
                return;
            }
            try
            {
                // Exceptions are logged, not rethrown, so this can be used as a resource release
                // callback without breaking whatever is releasing resources.
                param.Dispose();
            }
            catch(Exception e)
            {
                log.Error(e, "未能成功释放文件流");
            }
        }
        /// <summary>
        /// 打开文件流
        /// </summary>
        /// <returns></returns>
        FileStream OpenFileStream()
        {
            #region 处理需要返回的变量
            // Stays null on every failure, so the caller needs only a null check.
            FileStream FileStream = null;
            #endregion
            log.Debug("打开文件流...");
            #region 获取父任务资源变量
            ITTInstance Task = __ParentInstance as ITTInstance;
            if(Task == null)
            {
                log.Error("无法获取当前的正在执行的父任务");
            }
            else
            {
                ITTResourceWorker ResourceWorker = null;
                Task.TryGetObject("ResourceWorker", out ResourceWorker);
                if (ResourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    // The existence check comes before opening, so a missing file is logged with
                    // its path. Any later open error is caught and logged as well.
                    string FilePath = ResourceWorker.GetResource<string>("FilePath");
                    if(string.IsNullOrEmpty(FilePath))
                    {
                        log.Error("无法获取要上传的固件升级文件的存储路径");
                    }
                    else if(!System.IO.File.Exists(FilePath))
                    {
                        log.Error("固件升级文件不存在: FilePath: {0}", FilePath);
                    }
                    else
                    {
                        #region 打开文件流
                        try
                        {
                            FileStream = System.IO.File.OpenRead(FilePath);
                        }
                        catch(Exception e)
                        {
                            log.Error(e, "无法打开固件升级文件: FilePath: {0}", FilePath);
                            // FileStream is still null here, because OpenRead threw before
                            // assigning it, so this dispose call does nothing.
                            DisposeFileStream(FileStream);
                            FileStream = null;
                        }
                        if (FileStream != null)
                        {
                            long FileSize = FileStream.Length;
                            // An empty firmware file is rejected. This also keeps FileSize
                            // positive, which OnUploadProgress needs as the divisor.
                            if(FileSize < 1)
                            {
                                log.Error("固件升级文件过小，不合法: FileSize: {0}", FileSize);
                                DisposeFileStream(FileStream);
                                FileStream = null;
                            }
                            else
                            {
                                // The conversion cannot throw, because FileSize is at least 1
                                // here.
                                UInt64 ActualFileSize = Convert.ToUInt64(FileSize);
                                #region 添加文件流资源
                                log.Debug("添加文件流资源");
                                // The stream is wrapped with DisposeFileStream as its release
                                // callback, so the resource worker can close it with the parent's
                                // resources.
                                ResourceWorker.AddResource(
                                    "FileStream",
                                    new TTUnmanagedResourceImpl<FileStream>(FileStream,DisposeFileStream)
                                );
                                // Children read this same shared stream, which is why
                                // BeginUploadFile seeks to the start before each upload.
                                TTSharedHelper.AddResource(__ParentInstance, "FileStream", FileStream);
                                ResourceWorker.AddResource(
                                    "FileSize",
                                    new TTManagedResourceImpl<UInt64>(ActualFileSize)
                                );
                                // OnUploadProgress reads this value from every child as the total
                                // for its percentage.
                                TTSharedHelper.AddResource(__ParentInstance, "FileSize", ActualFileSize);
                                #endregion
                            }
                        }
                        #endregion
                    }
                }
            }
            #endregion
            log.Debug("完成打开文件流");
            return FileStream;
        }
        /// <summary>
        /// 创建子任务
        /// 用于执行单个设备的固件升级任务
        /// </summary>
        /// <returns></returns>
        ITTInstance CreateSubTask()
        {
            log.Debug("创建子任务...");
            #region 处理需要返回的变量
            // Stays null when the parent, its shared worker or its task page is missing, or when
            // no rows remain. OnChildTaskOver treats null as the end of the batch.
            ITTInstance SubInstance = null;
            #endregion
            #region 获取父任务
            ITTInstance Task = __ParentInstance as ITTInstance;
            if (Task == null)
            {
                log.Error("无法获取父任务");
            }
            #endregion
            else
            {
                #region 获取共享任务
                ITTSharedWorker SharedWorker = null;
                Task.TryGetObject("SharedWorker", out SharedWorker);
                if (SharedWorker == null)
                {
                    log.Error("无法获取共享任务");
                }
                #endregion
                else
                {
                    #region 获取批量升级列表UI界面
                    FBUTaskPage TaskPage = TTUIHelper.GetTaskUI<FBUTaskPage>(Task);
                    if (TaskPage == null)
                    {
                        log.Error("无法获取批量固件升级列表界面");
                    }
                    #endregion
                    else
                    {
                        #region 获取待升级的设备信息
                        // Each call dequeues at least one row, so the queue shrinks toward empty
                        // and the batch ends when no rows are left.
                        Queue<FBURow> Rows = TaskPage.Rows;
                        if (Rows != null && Rows.Count >= 1)
                        {
                            #region 获取需要升级固件的设备
                            FBURow Row = Rows.Dequeue();
                            JToken Device=Row.Tag as JToken;
                            // A row without a device JToken is skipped by recursing to the next
                            // row. For example, with rows [A with no Tag, B], A is dropped and B's
                            // child is returned; with only [A], the recursion finds the queue
                            // empty and returns null.
                            if(Device==null)
                            {
                                log.Error("无法获取需要升级的设备");
                                SubInstance = CreateSubTask();
                            }
                            #endregion
                            else
                            {
                                #region 获取需要升级的固件文件的增广名
                                string IPAddress = Device.Value<string>("IPAddress");
                                if(string.IsNullOrEmpty(IPAddress))
                                {
                                    log.Error("无法获取需要升级固件的设备的IP地址");
                                    // A device with no IPAddress is skipped the same way as a row
                                    // with no device.
                                    SubInstance = CreateSubTask();
                                }
                                #endregion
                                else
                                {
                                    #region 创建子任务
                                    #region 初始化子任务-创建子任务实例
                                    SubInstance = new TTInstanceImpl();
                                    #endregion
                                    #region 初始化子任务-UI组件
                                    ITTUIWorker UIWorker = new TTUIWorkerImpl();
                                    // The child's UI is the dequeued row itself, so progress and
                                    // status updates for this child appear on that row.
                                    UIWorker.TaskUI = Row;
                                    SubInstance.AddObject(UIWorker);
                                    #endregion
                                    #region 初始化子任务-检查超时
                                    // The timeout check starts disabled so that opening the SFTP
                                    // connection does not count against it. BeginUploadFile turns
                                    // it on once the transfer has started.
                                    ITTTimeoutChecker Timeout = new TTTimeoutCheckerImpl();
                                    //初始化检查的状态
                                    Timeout.Enable = false;
                                    Timeout.IsError = true;
                                    Timeout.BackWait = false;
                                    // A limit of 300 in whatever unit TTTimeoutCheckerImpl uses.
                                    Timeout.Total = 300;
                                    //添加到子任务
                                    SubInstance.AddObject(Timeout);
                                    #endregion
                                    #region 初始化子任务-任务主控组件
                                    ITTMainWorker MainWorker = new TTMainWorkerImpl();
                                    SubInstance.AddObject(MainWorker);
                                    #endregion
                                    #region 初始化子任务-任务资源任务
                                    ITTResourceWorker ResourceWorker = null;
                                    // The ResourceWorker is taken through TryGetObject after the
                                    // other workers are added, not created here. If it is not
                                    // found, the child is disposed and no further rows are tried.
                                    SubInstance.TryGetObject("ResourceWorker", out ResourceWorker);
                                    if (ResourceWorker == null)
                                    {
                                        log.Error("无法获取子任务的资源任务");
                                        SubInstance.Dispose();
                                        SubInstance = null;
                                    }
                                    else
                                    {
                                        //保存目标设备的IP地址到资源任务
                                        ResourceWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(IPAddress));
                                        #endregion
                                        #region 初始化子任务-关联父任务用于任务通知和资源共享
                                        // Links the child to the parent's task and shared worker,
                                        // so the TTParentHelper calls below can read the parent's
                                        // FileStream, RemoteFilePath and FileSize.
                                        ITTParentWorker ParentWorker = new TTParentWorkerImpl();
                                        ParentWorker.Task = Task;
                                        // Registers OnChildTaskOver as this child's callback; that
                                        // method creates the next child from the remaining rows.
                                        ParentWorker.OnChildTaskOver = OnChildTaskOver;
                                        ParentWorker.SharedWorker = SharedWorker;
                                        SubInstance.AddObject(ParentWorker);
                                        #endregion
                                    }
                                    #endregion
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
            log.Debug("子任务创建完成");
            return SubInstance;
        }
        /// <summary>
        /// 释放SFTP客户端
        /// </summary>
        /// <param name="param"></param>
        void DisposeSftpClient(SftpClient param)
        {
            // A null client is ignored, so failure paths can call this even when the constructor
            // threw.
            if (param == null)
            {
                return;
            }
            // Disconnect and Dispose each have their own try, so Dispose still runs when
            // Disconnect throws.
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
        }
        /// <summary>
        /// 打开SFTP客户端
        /// </summary>
        /// <returns></returns>
        SftpClient OpenSftpClient()
        {
            #region 处理需要返回的变量
            // Null means the client could not be created or its connection failed; OnChildTaskOver
            // then marks the child Error.
            SftpClient SftpClient = null;
            #endregion
            log.Debug("打开SFTP客户端...");
            #region 获取子任务
            // Finds the current child through the parent, not through an argument, so this must
            // run after OnChildTaskOver has created and started that child.
            ITTInstance Task = TTSubHelper.GetSubInstance(__ParentInstance);
            if(Task == null)
            {
                log.Error("无法获取当前的正在执行的子任务");
            }
            #endregion
            else
            {
                #region 获取子任务资源变量
                ITTResourceWorker ResourceWorker = null;
                Task.TryGetObject("ResourceWorker", out ResourceWorker);
                if (ResourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                }
                #endregion
                else
                {
                    #region 获取需要升级固件的设备的IP地址
                    // The child's IPAddress resource was stored by CreateSubTask.
                    string IPAddress = ResourceWorker.GetResource<string>("IPAddress");
                    if (string.IsNullOrEmpty(IPAddress))
                    {
                        log.Error("无法获取远程设备IP地址");
                    }
                    #endregion
                    else
                    {
                        #region 打开SFTP客户端
                        try
                        {
                            // Connects on the standard SSH port 22 with the fixed user name
                            // sytavik.
                            SftpClient = new SftpClient(IPAddress,22,"sytavik","SFTP_PASSWORD_PLACEHOLDER");
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "未能成功打开SFTP客户端");
                            DisposeSftpClient(SftpClient);
                            SftpClient = null;
                        }
                        if (SftpClient != null)
                        {
                            try
                            {
                                // Construction and connection are separate steps; a connection
                                // error disposes the client and returns null.
                                SftpClient.Connect();
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "未能成功打开FTP连接");
                                DisposeSftpClient(SftpClient);
                                SftpClient = null;
                            }
                            #endregion
                            #region 添加SFTP客户端资源
                            log.Debug("添加SFTP客户端资源");
                            // Stored in the child's resources with DisposeSftpClient as its
                            // release callback. BeginUploadFile and OnUploadCompleted fetch it
                            // from there by the name SftpClient.
                            ResourceWorker.AddResource(
                                "SftpClient",
                                new TTUnmanagedResourceImpl<SftpClient>(SftpClient, DisposeSftpClient)
                            );
                            #endregion
                        }
                    }
                }
            }
            log.Debug("完成打开SFTP客户端");
            return SftpClient;
        }
        /// <summary>
        /// 开始上传固件升级文件到远程设备
        /// </summary>
        /// <returns></returns>
        IAsyncResult BeginUploadFile()
        {
            // Null on any failure. A non-null result tells OnChildTaskOver that the transfer is
            // under way.
            IAsyncResult AsyncState = null;
            log.Debug("开始向远程设备传输固件升级文件...");
            #region 获取子任务
            ITTInstance Task = TTSubHelper.GetSubInstance(__ParentInstance);
            if (Task == null)
            {
                log.Error("无法获取当前的正在执行的子任务");
            }
            #endregion
            else
            {
                #region 获取子任务资源变量
                ITTResourceWorker ResourceWorker = null;
                Task.TryGetObject("ResourceWorker", out ResourceWorker);
                if (ResourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                }
                else
                {
                    // Expects OpenSftpClient to have stored the client in the current child's
                    // resources first.
                    SftpClient SftpClient = ResourceWorker.GetResource<SftpClient>("SftpClient");
                    if (SftpClient == null)
                    {
                        log.Error("无法获取SFTP客户端");
                    }
                    #endregion
                    else
                    {
                        #region 获取文件流
                        // Every child shares the parent's single stream instead of opening the
                        // file again.
                        FileStream FileStream = TTParentHelper.GetSharedResource<FileStream>(Task, "FileStream");
                        if (FileStream == null)
                        {
                            log.Error("无法获取文件流");
                        }
                        #endregion
                        else
                        {
                            #region 重置文件流
                            bool Reset = false;
                            try
                            {
                                // The previous device's upload left the shared stream at its end,
                                // so without this seek each upload after the first would send no
                                // data.
                                FileStream.Seek(0, System.IO.SeekOrigin.Begin);
                                Reset = true;
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "无法重置文件流位置");
                            }
                            #endregion
                            if (Reset)
                            {
                                #region 获取远程设备固件升级文件存储路径
                                string RemoteFilePath = TTParentHelper.GetSharedResource<string>(Task, "RemoteFilePath");
                                if (string.IsNullOrEmpty(RemoteFilePath))
                                {
                                    log.Error("无法获取远程设备固件升级文件存储路径");
                                }
                                #endregion
                                else
                                {
                                    #region 上传固件升级文件到远程设备
                                    log.Debug("向远程设备上传固件升级文件");
                                    try
                                    {
                                        // The child task is passed as the async state, which is
                                        // how OnUploadCompleted finds the child. The progress
                                        // callback receives the number of bytes uploaded so far.
                                        AsyncState = SftpClient.BeginUploadFile(
                                            FileStream,                     //要发送的文件流
                                            RemoteFilePath,                 //远程设备固件升级文件存储路径
                                            (ar)=>
                                            {
                                                OnUploadCompleted(ar);
                                            },  //发送完成弹出方法
                                            Task,                           //用户自定义参数
                                            OnUploadProgress                //发送进度弹出方法
                                        );
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "固件升级文件SFTP异步传输任务创建失败");
                                        AsyncState = null;
                                    }
                                    #endregion
                                    if (AsyncState != null)
                                    {
                                        #region 添加异步操作状态资源
                                        log.Debug("添加异步操作状态资源");
                                        // The IAsyncResult is kept among the child's resources
                                        // under AsyncResult.
                                        ResourceWorker.AddResource(
                                            "AsyncResult",
                                            new TTManagedResourceImpl<IAsyncResult>(AsyncState)
                                        );
                                        #endregion
                                        #region 启用超时检查并允许取消
                                        // The child's timeout check and the parent page's cancel
                                        // option are enabled only after the transfer has started.
                                        TTCheckHelper.UpdateEnable(Task, true);
                                        TTUIHelper.UpdateCanCancel(__ParentInstance, true);
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                }
            }
            log.Debug("完成开始向远程设备传输固件升级文件");
            return AsyncState;
        }
        /// <summary>
        /// 子任务执行完成事件
        /// </summary>
        /// <param name="task">任务系统任务实例</param>
        void OnChildTaskOver(object task)
        {
            log.Debug("子任务完成事件...");
            #region 父任务
            // Called both from BetchUpgradeFirmware with the parent and as each child's
            // ParentWorker callback. Either way, task must be the parent instance.
            ITTInstance Task = task as ITTInstance;
            if (Task == null)
            {
                log.Error("无法获取正在执行的父任务实例");
            }
            #endregion
            else
            {
                #region 创建子任务
                // A null result covers both an exhausted row queue and a failure while building
                // the child; either way the parent is marked Succeed.
                ITTInstance SubTask = CreateSubTask();
                #endregion
                #region 检查创建子任务是否成功
                //所有的任务均完成
                if (SubTask == null)
                {
                    Task.UpdateStatus("Succeed");
                }
                else
                {
                    // The child is started before its lock is requested, the same order
                    // BetchUpgradeFirmware uses for the parent.
                    SubTask.Run();
                    #endregion
                    #region 获取子任务锁
                    object TaskLock = TTLockHelper.GetTaskLock(SubTask);
                    if (TaskLock == null)
                    {
                        // If the child's lock cannot be obtained, the child is shut down without a
                        // status.
                        SubTask.Shutdown();
                    }
                    #endregion
                    else
                    {
                        #region 确保资源层在记录和检查过程中是安全的
                        bool Ret = false;
                        // The child's lock is held while the client is opened and the upload
                        // begins. OnUploadCompleted takes the same lock, so it cannot settle the
                        // child halfway through this setup.
                        lock (TaskLock)
                        {
                            // Ret is cleared only when BeginUploadFile returns a handle; a failure
                            // to open the client or to begin the upload marks the child Error.
                            Ret = true;
                            #region 打开SFTP客户端
                            SftpClient SftpClient = OpenSftpClient();
                            #endregion
                            if (SftpClient != null)
                            {
                                #region 开始上传固件升级文件到远程设备
                                IAsyncResult AsyncState = BeginUploadFile();
                                if (AsyncState != null)
                                {
                                    Ret = false;
                                }
                                #endregion
                            }
                            if (Ret)
                            {
                                SubTask.UpdateStatus("Error");
                            }
                        }
                        #endregion
                    }
                }
            }
            log.Debug("事件完成");
        }
        /// <summary>
        /// 向远程设备传输升级文件结束
        /// </summary>
        /// <param name="param"></param>
        void OnUploadCompleted(IAsyncResult param)
        {
            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }
            if (param != null)
            {
                #region 获取子任务
                // The child task comes back as the AsyncState given to BeginUploadFile.
                ITTInstance Task = param.AsyncState as ITTInstance;
                if (Task == null)
                {
                    log.Error("无法获取当前的任务实例");
                }
                #endregion
                else
                {
                    object TaskLock = TTLockHelper.GetTaskLock(Task);
                    if (TaskLock == null)
                    {
                        log.Error("无法获取任务的的线程锁对象");
                    }
                    else
                    {
                        #region 设置文件上传后固件升级文件生效
                        bool Ret = true;
                        // The child's own lock: a transfer that ends at once waits here until its
                        // start has finished.
                        lock (TaskLock)
                        {
                            // Ret stays true unless the device answers with a non-empty octet
                            // string. Every other path ends in Error at the bottom of this block.
                            Ret = true;
                            bool Uploaded = false;
                            try
                            {
                                // EndUploadFile rethrows any transfer error, which leaves Uploaded
                                // false. A missing client also ends up in this catch.
                                SftpClient SftpClient = TTResourceHelper.GetResource<SftpClient>(Task, "SftpClient");
                                SftpClient.EndUploadFile(param);
                                Uploaded = true;
                            }
                            catch (Exception e)
                            {
                                log.Error(e, "固件升级文件上传失败");
                            }
                            #region 获取固件升级文件存储路径
                            // The path sent to the device is the remote path the file was uploaded
                            // to, not the local one.
                            string FilePath = TTParentHelper.GetSharedResource<string>(Task, "RemoteFilePath");
                            if (!Uploaded)
                            {
                                log.Error("固件升级文件未完整上传");
                            }
                            else if (string.IsNullOrEmpty(FilePath))
                            {
                                log.Error("无法获取远程设备固件升级文件存储路径");
                            }
                            #endregion
                            else
                            {
                                #region 获取需要升级固件的设备的IP地址
                                string RemoteIPAddress = TTResourceHelper.GetResource<string>(Task, "IPAddress");
                                if (string.IsNullOrEmpty(RemoteIPAddress))
                                {
                                    log.Error("无法获取远程设备IP地址");
                                }
                                #endregion
                                else
                                {
                                    #region 将IP地址字符串转化为真实的IP地址对象
                                    IPAddress IPAddress = null;
                                    try
                                    {
                                        // IPAddress.Parse throws on malformed text, for example
                                        // 192.168.1, and that case falls through to Error.
                                        IPAddress = IPAddress.Parse(RemoteIPAddress);
                                    }
                                    catch(Exception e)
                                    {
                                        log.Error(e, "IP地址不合法: {0}", RemoteIPAddress);
                                    }
                                    #endregion
                                    if (IPAddress != null)
                                    {
                                        #region 设置远程设备的固件升级文件路径
                                        log.Debug("设置远程设备的固件升级文件路径");
                                        // This is an SNMP v2c set to UDP port 161 using the
                                        // community from SNMPSettings, with one variable whose
                                        // value is the remote firmware path.
                                        Lextm.SharpSnmpLib.VersionCode Version = Lextm.SharpSnmpLib.VersionCode.V2;
                                        IPEndPoint Address = new IPEndPoint(IPAddress, 161);
                                        Lextm.SharpSnmpLib.OctetString Communite = new Lextm.SharpSnmpLib.OctetString(SNMPSettings.Community);
                                        Lextm.SharpSnmpLib.ObjectIdentifier OID = new Lextm.SharpSnmpLib.ObjectIdentifier("1.3.6.1.4.1.99619.4.6.3");
                                        Lextm.SharpSnmpLib.OctetString FirmwareUpdateFilePath = new Lextm.SharpSnmpLib.OctetString(FilePath);
                                        var Variables = new List<Lextm.SharpSnmpLib.Variable>();
                                        Lextm.SharpSnmpLib.Variable Variable = new Lextm.SharpSnmpLib.Variable(
                                            OID,
                                            FirmwareUpdateFilePath
                                        );
                                        Variables.Add(Variable);
                                        // Messenger.Set takes this timeout in milliseconds.
                                        int TimeOut = 3000;
                                        IList<Lextm.SharpSnmpLib.Variable> ResponseVariables = null;
                                        bool Sent = false;
                                        try
                                        {
                                            ResponseVariables = Lextm.SharpSnmpLib.Messaging.Messenger.Set(
                                                Version,
                                                Address,
                                                Communite,
                                                Variables,
                                                TimeOut
                                            );
                                            Sent = true;
                                        }
                                        catch(Exception e)
                                        {
                                            log.Error(e, "未能成功设备远程设备的固件升级文件路径");
                                        }
                                        // A set that throws, including a timeout, leaves Sent
                                        // false and ends as Error.
                                        if (Sent)
                                        {
                                            if (ResponseVariables == null)
                                            {
                                                log.Error("未能成功设置远程设备的固件升级文件路径");
                                            }
                                            else if (ResponseVariables.Count < 1)
                                            {
                                                log.Error("未能成功设置远程设备的固件升级文件路径");
                                            }
                                            else
                                            {
                                                Lextm.SharpSnmpLib.Variable ResponseVariable = ResponseVariables[0];
                                                if(ResponseVariable!=null)
                                                {
                                                    Lextm.SharpSnmpLib.ISnmpData Response = ResponseVariable.Data;
                                                    // Only an octet string reply is accepted; any other
                                                    // data type is treated as a failure and ends as
                                                    // Error.
                                                    if(Response!=null && Response.TypeCode==Lextm.SharpSnmpLib.SnmpType.OctetString)
                                                    {
                                                        Lextm.SharpSnmpLib.OctetString Temp = ResponseVariable.Data as Lextm.SharpSnmpLib.OctetString;
                                                        if (Temp == null)
                                                        {
                                                            log.Error("未能成功设置远程设备的固件升级文件路径");
                                                        }
                                                        else
                                                        {
                                                            string TempStr = Temp.ToString();
                                                            if (string.IsNullOrEmpty(TempStr))
                                                            {
                                                                log.Error("未能成功设置远程设备的固件升级文件路径");
                                                            }
                                                            else
                                                            {
                                                                // A non-empty reply settles the child as either
                                                                // Succeed or Failed, so the fallback to Error below
                                                                // is skipped.
                                                                Ret = false;
                                                                // The device's reply must echo the path exactly. For
                                                                // example, sending /sytavik/system_update/pkg.bin
                                                                // and receiving the same string gives Succeed; any
                                                                // other string gives Failed.
                                                                if (TempStr == FilePath)
                                                                {
                                                                    Task.UpdateStatus("Succeed");
                                                                }
                                                                else
                                                                {
                                                                    log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}", TempStr);
                                                                    Task.UpdateStatus("Failed");
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            if (Ret)
                            {
                                Task.UpdateStatus("Error");
                            }
                        }
                        #endregion
                    }
                }
            }
            log.Debug("事件完成");
        }
        /// <summary>
        /// 升级文件上传进度
        /// </summary>
        /// <param name="param"></param>
        void OnUploadProgress(ulong param)
        {
            #region 获取子任务
            // Progress always goes to the child that __ParentInstance currently reports, not to a
            // task carried by the callback.
            ITTInstance Task = TTSubHelper.GetSubInstance(__ParentInstance);
            if (Task == null)
            {
                log.Error("无法获取当前正在执行的任务");
                return;
            }
            #endregion
            #region 获取传输的文件的总大小
            UInt64 TotalNum = 0;
            TotalNum = TTParentHelper.GetSharedResource<UInt64>(Task, "FileSize");
            // A missing or zero FileSize skips the update, which also keeps the division below
            // from dividing by zero.
            if (TotalNum < 1)
            {
                log.Error("无法获取传输的文件的大小");
                return;
            }
            #endregion
            #region 如果已传输的文件大小大于总文件大小则认为出现错误，不处理
            // A count above the total is ignored, which keeps the reported progress within 0 to 1.
            if(param>TotalNum)
            {
                log.Error("已传输的文件大小大于总文件大小");
                return;
            }
            #endregion
            #region 计算已完成的进度
            double OverNumDb = param * 1d;
            double TotalNumDb = TotalNum * 1d;
            // The progress is a fraction, not a percent. For example, 512 bytes sent of 2048 gives
            // 0.25.
            double Percent = OverNumDb / TotalNumDb;
            float Progress = (float)Percent;
            TTUIHelper.UpdateProgress(Task, Progress);
            #endregion
        }
        #region 处理成员变量
        /// <summary>
        /// 线程锁对象
        /// </summary>
        object lockObj = new object();
        /// <summary>
        /// 父任务实例
        /// </summary>
        object __ParentInstance = null;
        #endregion
    }
}
