/*
 * Runs a batch firmware upgrade: one local firmware file is pushed over SFTP to each listed
 * device, and then SNMP tells each device where the file now lives. BetchUpgradeFirmware builds a
 * single parent task that owns the file path, the open file stream and the remote path, and shares
 * them with child tasks. OnChildTaskOver builds one child task per queued device row, opens its
 * SFTP client and starts an asynchronous upload. OnUploadCompleted ends that upload and checks the
 * SNMP reply to set the child's status. The parent is kept in __ParentInstance under lockObj, so
 * only one batch can run at a time.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using Newtonsoft.Json.Linq;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;
using IPEndPoint = System.Net.IPEndPoint;


namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The service is registered under a fixed name and interface; its resource fields are filled
    /// by the hosting framework. All of its per-batch state lives in the task instances, not in
    /// fields, except the single __ParentInstance reference.
    /// </summary>
    [AppService(Name = "CI610FBURemoter",
    Type = typeof(ICI610FBURemoter))]
    public class CI610FBURemoterImpl : ICI610FBURemoter
    {
        //服务端代理
        [AppResource]
        public IEventServerClient ServerClient;

        //多语言
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        //GUIStack
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        //父任务实例
        private object __ParentInstance;

        /// <summary>
        /// 批量固件升级
        /// </summary>
        /// <param name="param"></param>
        public void BetchUpgradeFirmware(JToken param)
        {
            // The order of steps matters: the parent is created and run, and then, under its lock,
            // file resources are registered before the first child is started. The later helpers
            // read those resources back by name, so calling them out of order makes them return
            // null.
            log.Debug("批量升级固件...");

            //检查参数
            string FilePath = param.Value<string>("FilePath");
            // A missing path or an empty device list returns before any task exists, so nothing is
            // shown to the user and no status is set.
            if (string.IsNullOrEmpty(FilePath))
                return;

            // DeviceList must be a JSON array, and it goes to the task page unchanged; a JSON
            // object or a string here ends the call just as a missing list does.
            JArray DeviceList = param["DeviceList"] as JArray;
            if (DeviceList == null)
                return;
            if (DeviceList.Count < 1)
                return;

            //创建任务 
            TorvoLin.Common.TATK.ITTInstance ParentInstance = GetParentInstance(DeviceList);
            // Null also comes back when another batch is still running, because GetParentInstance
            // refuses to create a second parent.
            if (ParentInstance == null)
                return;

            //启动父任务
            ParentInstance.Run();

            //获取父任务锁
            object ParentLockObj = TTLockHelper.GetTaskLock(ParentInstance);
            // Without the lock, the parent that has already started is shut down, so that
            // __ParentInstance is not left pointing at a task no one drives.
            if (ParentLockObj == null)
            {
                log.Error("无法获取父任务的锁");
                ParentInstance.Shutdown();
                return;
            }

            //检查待升级设备列表
            lock (ParentLockObj)
            {
                // IsError only becomes false once the path, the remote path and the stream have
                // all been prepared; any earlier goto marks the whole parent as Error.
                bool IsError = true;

                //获取资源任务
                ITTResourceWorker ResourceWorker = null;
                // The resource worker is looked up by name, not added here, so it has to come with
                // the task instance itself.
                ParentInstance.TryGetObject("ResourceWorker", out ResourceWorker);
                if (ResourceWorker == null)
                {
                    log.Error("无法获取父任务的资源任务");
                    goto Complete;
                }

                //获取资源
                ResourceWorker.AddResource("FilePath", new TTManagedResourceImpl<string>(FilePath));
                // Each parent value is stored twice: in the parent's own resource worker, which
                // holds and releases it, and as a shared resource, which children read through
                // TTParentHelper.GetSharedResource.
                TTSharedHelper.AddResource(ParentInstance, "FilePath", FilePath);
                // GetRemoteFilePath and OpenFileStream register their own results as resources, so
                // only null is checked here and the returned values are not kept.
                var RemoteFilePath = GetRemoteFilePath();
                if (string.IsNullOrEmpty(RemoteFilePath))
                    goto Complete;

                //打开固件升级文件
                var FileStream = OpenFileStream();
                // A null stream means the file is missing, unreadable or empty; OpenFileStream has
                // already logged which of these it was.
                if (FileStream == null)
                    goto Complete;

                IsError = false;

                // The first child is started while the parent lock is still held, so locks are
                // always taken parent first, then child. The same method later runs as each
                // child's completion callback and moves on to the next device.
                OnChildTaskOver(ParentInstance);

            Complete:

                if (IsError)
                {
                    // Error is set only for setup failures; when the device queue is empty,
                    // OnChildTaskOver sets Succeed instead.
                    ParentInstance.UpdateStatus("Error");
                }
            }
        }

        /// <summary>
        /// 父任务完成事件
        /// </summary>
        private void OnParentTaskOver()
        {
            // Runs from the parent's singleton worker when it is disposed, and clears the slot so
            // that GetParentInstance can create a new batch.
            lock (lockObj)
            {
                __ParentInstance = null;
            }
        }

        /// <summary>
        /// 获取父任务实例
        /// </summary>
        private TorvoLin.Common.TATK.ITTInstance GetParentInstance(JArray param)
        {
            // Checking __ParentInstance and storing the new task happen in one lock block, so two
            // callers at once cannot both create a parent.
            log.Debug("创建父任务...");

            //获取任务实例
            TorvoLin.Common.TATK.ITTInstance TaskInstance = null;

            //检查任务是否正在执行
            lock (lockObj)
            {
                // A running batch is rejected instead of queued; the caller gets null and the
                // devices it sent are dropped.
                if (__ParentInstance != null)
                {
                    log.Error("已存在正在执行的父任务");
                    log.Debug("父任务创建完成");
                    return null;
                }

                //创建实际并添加工作对象
                TaskInstance = new TTInstanceImpl();

                //UI工作对象
                ITTUIWorker UIWorker = new TTUIWorkerImpl();
                // The page is built lazily and gets the device list as its Tag; CreateSubTask
                // later dequeues FBURow entries from its Rows queue. Cancel starts off disabled
                // and is only turned on once an upload is in progress.
                UIWorker.OnCreateUI = () =>
                {
                    FBUTaskPage TaskPage = new FBUTaskPage();
                    TaskPage.CanCancel = false;
                    TaskPage.Tag = param;
                    return TaskPage;
                };
                TaskInstance.AddObject(UIWorker);

                //共享工作对象
                ITTSharedWorker SharedWorker = new TTSharedWorkerImpl();
                TaskInstance.AddObject(SharedWorker);

                //Main工作对象
                ITTMainWorker MainWorker = new TTMainWorkerImpl();
                TaskInstance.AddObject(MainWorker);

                //单实例工作对象
                ITTSingletonWorker SingletonWorker = new TTSingletonWorkerImpl();
                // Disposing the singleton worker is what frees the single-batch slot; if this hook
                // never runs, every later batch is refused.
                SingletonWorker.OnDispose = () =>
                {
                    OnParentTaskOver();
                };
                TaskInstance.AddObject(SingletonWorker);

                //保存实例
                __ParentInstance = TaskInstance;
            }

            // Logging and returning happen outside the lock, since the instance is already stored
            // in __ParentInstance.
            log.Debug("父任务创建完成");

            return TaskInstance;
        }

        /// <summary>
        /// 获取远程设备固件升级文件存储路径
        /// </summary>
        private string GetRemoteFilePath()
        {
            // Reads the local path back from the parent's resources instead of taking a parameter,
            // so it only works after BetchUpgradeFirmware has registered FilePath.
            string RemoteFilePath = null;

            log.Debug("获取远程设备固件升级文件存储路径...");

            TorvoLin.Common.TATK.ITTInstance ParentInstance = __ParentInstance as TorvoLin.Common.TATK.ITTInstance;
            if (ParentInstance == null)
            {
                log.Error("无法获取当前的正在执行的父任务");
                return null;
            }

            //获取资源任务
            ITTResourceWorker ResourceWorker = null;
            ParentInstance.TryGetObject("ResourceWorker", out ResourceWorker);
            if (ResourceWorker == null)
            {
                log.Error("无法获取资源任务");
                return null;
            }

            //获取要上传文件路径
            var FilePath = ResourceWorker.GetResource<string>("FilePath");
            // An empty path and a path ending in a separator both stop here; Path.GetFileName
            // returns an empty name for the second case.
            if (string.IsNullOrEmpty(FilePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");
                return null;
            }

            //获取文件名称
            var FileName = Path.GetFileName(FilePath);
            if (string.IsNullOrEmpty(FileName))
            {
                log.Error("无法获取需要上传的固件升级文件的名称");
                return null;
            }

            //获取远程设备固件升级文件存储路径
            var SBuilder = new StringBuilder("/sytavik/system_update/");
            // Only the file name is kept. For example, C:\fw\img.bin becomes
            // /sytavik/system_update/img.bin on every device.
            SBuilder.Append(FileName);
            RemoteFilePath = SBuilder.ToString();

            //添加资源
            log.Debug("添加远程设备固件升级文件存储路径资源");
            // FileName and RemoteFilePath are stored in the same two ways as FilePath; children
            // read RemoteFilePath as a shared resource both when uploading and when checking the
            // SNMP reply.
            ResourceWorker.AddResource("FileName", new TTManagedResourceImpl<string>(FileName));
            TTSharedHelper.AddResource(__ParentInstance, "FileName", FileName);
            ResourceWorker.AddResource("RemoteFilePath", new TTManagedResourceImpl<string>(RemoteFilePath));
            TTSharedHelper.AddResource(__ParentInstance, "RemoteFilePath", RemoteFilePath);

            log.Debug("获取完成");
            return RemoteFilePath;
        }

        /// <summary>
        /// 释放FileStream
        /// </summary>
        private void DisposeFileStream(FileStream param)
        {
            // Used as the release callback for the FileStream resource as well as on local failure
            // paths; a null argument returns at once and errors on dispose are only logged.
            if (param == null)
                return;

            try
            {
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功释放文件流");
            }
        }

        /// <summary>
        /// 打开FileStream
        /// </summary>
        private FileStream OpenFileStream()
        {
            // Opens the firmware file once for the whole batch; every child uploads from this same
            // stream, which is why BeginUploadFile seeks it back to zero each time.
            FileStream _FileStream = null;

            log.Debug("打开文件流...");

            //获取父任务实例
            TorvoLin.Common.TATK.ITTInstance ParentInstance = __ParentInstance as TorvoLin.Common.TATK.ITTInstance;
            if (ParentInstance == null)
            {
                log.Error("无法获取当前的正在执行的父任务");
                return null;
            }

            //获取资源任务
            ITTResourceWorker ResourceWorker = null;
            ParentInstance.TryGetObject("ResourceWorker", out ResourceWorker);
            if (ResourceWorker == null)
            {
                log.Error("无法获取资源任务");
                return null;
            }

            //获取要上传文件路径
            var FilePath = ResourceWorker.GetResource<string>("FilePath");
            if (string.IsNullOrEmpty(FilePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");
                return null;
            }

            //检查文件是否存在
            if (!File.Exists(FilePath))
            {
                log.Error("固件升级文件不存在: FilePath: {0}", FilePath);
                return null;
            }

            //加载文件流
            try
            {
                // File.OpenRead can still fail after the existence check, for example on access
                // rights or a file locked by another program; such a failure ends in the Complete
                // label with null.
                _FileStream = File.OpenRead(FilePath);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法打开固件升级文件: FilePath: {0}", FilePath);
                DisposeFileStream(_FileStream);
                _FileStream = null;
                goto Complete;
            }

            //检查文件大小
            var FileSize = _FileStream.Length;
            // A zero-length file is rejected, which also protects OnUploadProgress, where FileSize
            // is used as the divisor.
            if (FileSize < 1)
            {
                log.Error("固件升级文件过小，不合法: FileSize: {0}", FileSize);
                DisposeFileStream(_FileStream);
                _FileStream = null;
                goto Complete;
            }

            //转换文件大小格式
            var FileSize1 = Convert.ToUInt64(FileSize);

            //添加文件流资源
            log.Debug("添加文件流资源");
            // The stream is registered as an unmanaged resource with DisposeFileStream as its
            // release callback, so it is closed by the parent's resource worker and not by this
            // method.
            ResourceWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(_FileStream, DisposeFileStream));
            TTSharedHelper.AddResource(__ParentInstance, "FileStream", _FileStream);
            ResourceWorker.AddResource("FileSize", new TTManagedResourceImpl<ulong>(FileSize1));
            TTSharedHelper.AddResource(__ParentInstance, "FileSize", FileSize1);

        Complete:

            log.Debug("完成打开文件流");

            return _FileStream;
        }

        /// <summary>
        /// 创建子任务
        /// </summary>
        private TorvoLin.Common.TATK.ITTInstance CreateSubTask()
        {
            // Each call takes one row from the page queue; a null result means either that the
            // queue is empty or that setup failed, and OnChildTaskOver treats both as the end of
            // the batch.
            log.Debug("创建子任务...");

            TorvoLin.Common.TATK.ITTInstance SubInstance = null;

            //获取父任务
            TorvoLin.Common.TATK.ITTInstance ParentInstance = __ParentInstance as TorvoLin.Common.TATK.ITTInstance;
            if (ParentInstance == null)
            {
                log.Error("无法获取父任务");
                return null;
            }

            //获取共享任务
            ITTSharedWorker SharedWorker = null;
            ParentInstance.TryGetObject("SharedWorker", out SharedWorker);
            if (SharedWorker == null)
            {
                log.Error("无法获取共享任务");
                return null;
            }

            //创建子任务
            {
                //获取待升级设备列表
                var TaskPage = TTUIHelper.GetTaskUI<FBUTaskPage>(ParentInstance);
                // The device list is taken from the parent's page, not from the original JSON, so
                // only rows the page actually queued get upgraded.
                if (TaskPage == null)
                {
                    log.Error("无法获取批量固件升级列表界面");
                    return null;
                }
                var Rows = TaskPage.Rows;
                if (Rows == null)
                    goto Complete;
                if (Rows.Count < 1)
                    goto Complete;

                //获取任务
                FBURow Row = Rows.Dequeue();
                // The row is dequeued before it is validated, so a bad row is dropped for good;
                // the recursion always stops because the queue shrinks by one on each call.
                var Device = Row.Tag as JToken;
                if (Device == null)
                {
                    // This row is skipped and the next queued row is tried instead.
                    log.Error("无法获取需要升级的设备");
                    return CreateSubTask();
                }

                //获取升级地设备IP地址
                string IPAddress = Device.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(IPAddress))
                {
                    log.Error("无法获取需要升级固件的设备的IP地址");
                    return CreateSubTask();
                }

                //创建SubInstance
                SubInstance = new TTInstanceImpl();

                //FBU界面工作对象
                ITTUIWorker UIWorker = new TTUIWorkerImpl();
                // The row itself becomes the child's UI, so progress and status updates for this
                // device show up on its own row.
                UIWorker.TaskUI = Row;
                SubInstance.AddObject(UIWorker);

                //超时检测工作对象
                ITTTimeoutChecker TimeoutChecker = new TTTimeoutCheckerImpl();
                // Timeout checking stays off while SFTP connects; BeginUploadFile switches it on
                // only after the transfer has started.
                TimeoutChecker.Enable = false;
                TimeoutChecker.IsError = true;
                TimeoutChecker.BackWait = false;
                // The timeout total is fixed here for every child; its unit is defined by
                // TTTimeoutCheckerImpl.
                TimeoutChecker.Total = 300;
                SubInstance.AddObject(TimeoutChecker);

                //Main工作对象
                ITTMainWorker MainWorker = new TTMainWorkerImpl();
                SubInstance.AddObject(MainWorker);

                //添加资源
                ITTResourceWorker _ResourceWorker = null;
                // If the child has no resource worker it is disposed without being run, and the
                // null return then ends the batch in OnChildTaskOver.
                SubInstance.TryGetObject("ResourceWorker", out _ResourceWorker);
                if (_ResourceWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    SubInstance.Dispose();
                    SubInstance = null;
                    goto Complete;
                }
                // IPAddress is the only per-device value kept on the child; the SFTP client and
                // the async result are added later by OpenSftpClient and BeginUploadFile.
                _ResourceWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(IPAddress));

                //父任务工作对象
                ITTParentWorker ParentWorker = new TTParentWorkerImpl();
                // The parent worker links the child to the parent task and the parent's shared
                // worker, which is how child lookups of FileStream, FileSize and RemoteFilePath
                // reach parent values.
                ParentWorker.Task = ParentInstance;
                // The same OnChildTaskOver method becomes this child's completion callback, and
                // that is what chains the devices one after another.
                ParentWorker.OnChildTaskOver = OnChildTaskOver;
                ParentWorker.SharedWorker = SharedWorker;
                SubInstance.AddObject(ParentWorker);
            }

        Complete:

            log.Debug("子任务创建完成");

            return SubInstance;
        }

        /// <summary>
        /// 关闭SFTP客户端
        /// </summary>
        /// <param name="param"></param>
        private void DisposeSftpClient(SftpClient param)
        {
            // Disconnect and Dispose each sit in their own try, so a failed disconnect still lets
            // the client be disposed.
            if (param == null)
                return;

            if (param.IsConnected)
            {
                try
                {
                    param.Disconnect();
                }
                catch (Exception ex)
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
        }

        /// <summary>
        /// 打开SFTP客户端
        /// </summary>
        private SftpClient OpenSftpClient()
        {
            // Finds the current child through the parent and connects to the IP address stored on
            // that child, using SSH port 22.
            SftpClient _SftpClient = null;

            log.Debug("打开SFTP客户端...");

            //获取子任务
            TorvoLin.Common.TATK.ITTInstance SubInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            // TTSubHelper.GetSubInstance is given the parent, so this method depends on the child
            // having been started and linked to it just before.
            if (SubInstance == null)
            {
                log.Error("无法获取当前的正在执行的子任务");
                return null;
            }

            //获取资源任务
            ITTResourceWorker ResourceWorker = null;
            SubInstance.TryGetObject("ResourceWorker", out ResourceWorker);
            if (ResourceWorker == null)
            {
                log.Error("无法获取资源任务");
                return null;
            }

            //获取远程设备IP地址
            var IPAddress = ResourceWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(IPAddress))
            {
                log.Error("无法获取远程设备IP地址");
                return null;
            }

            //打开SFTP客户端
            try
            {
                _SftpClient = new SftpClient(IPAddress, 22, "sytavik", "<sftp-password>");
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功打开SFTP客户端");
                DisposeSftpClient(_SftpClient);
                _SftpClient = null;
                goto Complete;
            }

            //建立SFTP连接
            try
            {
                _SftpClient.Connect();
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功打开FTP连接");
                DisposeSftpClient(_SftpClient);
                _SftpClient = null;
            }

            //添加资源
            log.Debug("添加SFTP客户端资源");
            // The client is registered with DisposeSftpClient as its release callback, so the
            // connection lives until the child's resources are released, after the upload has
            // ended.
            ResourceWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(_SftpClient, DisposeSftpClient));

        Complete:

            log.Debug("完成打开SFTP客户端");

            return _SftpClient;
        }

        /// <summary>
        /// 开始上传文件
        /// </summary>
        private IAsyncResult BeginUploadFile()
        {
            // Starts the upload without blocking; the method returns once the transfer is queued,
            // and OnUploadCompleted and OnUploadProgress run as SSH.NET reports back.
            IAsyncResult _IAsyncResult = null;

            log.Debug("开始向远程设备传输固件升级文件...");

            //获取子任务
            TorvoLin.Common.TATK.ITTInstance SubInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            if (SubInstance == null)
            {
                log.Error("无法获取当前的正在执行的子任务");
                return null;
            }

            //获取资源任务
            ITTResourceWorker ResourceWorker = null;
            SubInstance.TryGetObject("ResourceWorker", out ResourceWorker);
            if (ResourceWorker == null)
            {
                log.Error("无法获取资源任务");
                return null;
            }

            //获取SFTP客户端
            var SftpClient = ResourceWorker.GetResource<SftpClient>("SftpClient");
            if (SftpClient == null)
            {
                log.Error("无法获取SFTP客户端");
                return null;
            }

            //获取文件流
            var _FileStream = TTParentHelper.GetSharedResource<FileStream>(SubInstance, "FileStream");
            // The stream is the parent's shared one, not a copy per child, so children must never
            // run uploads at the same time.
            if (_FileStream == null)
            {
                log.Error("无法获取文件流");
                return null;
            }

            //重置文件流位置
            try
            {
                // The previous device's upload left the stream at its end; without the seek the
                // second and every later device would receive an empty file.
                _FileStream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法重置文件流位置");
                goto Complete;
            }

            //获取远程设备固件升级文件存储路径
            var RemoteFilePath = TTParentHelper.GetSharedResource<string>(SubInstance, "RemoteFilePath");
            if (string.IsNullOrEmpty(RemoteFilePath))
            {
                log.Error("无法获取远程设备固件升级文件存储路径");
                goto Complete;
            }

            //调用FTP服务
            log.Debug("向远程设备上传固件升级文件");
            try
            {
                // The child instance is passed as the async state, and OnUploadCompleted reads it
                // back from AsyncState to find its task.
                _IAsyncResult = SftpClient.BeginUploadFile(_FileStream, RemoteFilePath, OnUploadCompleted, SubInstance, OnUploadProgress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "固件升级文件SFTP异步传输任务创建失败");
                _IAsyncResult = null;
                goto Complete;
            }

            //添加资源
            log.Debug("添加异步操作状态资源");
            // Timeout checking and cancel are enabled only after the async result is stored, so
            // neither applies to a child whose upload never started.
            ResourceWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(_IAsyncResult));

            //超时检测有效
            TTCheckHelper.UpdateEnable(SubInstance, true);

            //允许取消
            TTUIHelper.UpdateCanCancel(__ParentInstance, true);

        Complete:

            log.Debug("完成开始向远程设备传输固件升级文件");

            return _IAsyncResult;
        }

        /// <summary>
        /// 子任务完成事件
        /// </summary>
        private void OnChildTaskOver(object task)
        {
            // Runs once directly from BetchUpgradeFirmware and then as each child's completion
            // callback; it expects the parent task as its argument and each time starts the next
            // device.
            log.Debug("子任务完成事件...");

            //禁止取消
            TTUIHelper.UpdateCanCancel(__ParentInstance, false);

            //创建子任务
            //获取任务实例
            TorvoLin.Common.TATK.ITTInstance ParentInstance = task as TorvoLin.Common.TATK.ITTInstance;
            if (ParentInstance == null)
            {
                log.Error("无法获取正在执行的父任务实例");
                log.Debug("事件完成");
                return;
            }

            // Null here means no queued row is left to process, so the whole batch ends as
            // Succeed.
            TorvoLin.Common.TATK.ITTInstance SubInstance = CreateSubTask();
            if (SubInstance == null)
            {
                ParentInstance.UpdateStatus("Succeed");
                log.Debug("事件完成");
                return;
            }

            // The child runs before its lock is taken, in the same order used for the parent in
            // BetchUpgradeFirmware.
            SubInstance.Run();

            //获取锁对象
            object SubLockObj = TTLockHelper.GetTaskLock(SubInstance);
            // A child without a lock is shut down with no status set, and no further child is
            // created from this call.
            if (SubLockObj == null)
            {
                //关闭当前创建的任务
                SubInstance.Shutdown();
                log.Debug("事件完成");
                return;
            }

            // Holding the child lock while starting the upload makes an upload that finishes at
            // once wait in OnUploadCompleted until this block has ended.
            lock (SubLockObj)
            {
                bool IsError = true;

                //打开SFTP连接
                var SftpClient = OpenSftpClient();
                // When the connection fails, the child status becomes Error; the next device then
                // depends on the child's completion callback.
                if (SftpClient == null)
                    goto Complete;

                //上传固件升级文件
                var AsyncResult = BeginUploadFile();
                if (AsyncResult == null)
                    goto Complete;

                IsError = false;

            Complete:

                //未成功开始SFTP上传任务
                if (IsError)
                {
                    SubInstance.UpdateStatus("Error");
                }
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 文件上传完成
        /// </summary>
        private void OnUploadCompleted(IAsyncResult param)
        {
            // Completes one device: it ends the SFTP transfer, then uses SNMP to set the remote
            // file path on the device, and sets the child to Succeed, Failed or Error.
            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }

            // A null result carries no task, so no status can be set and the call only returns.
            if (param == null)
            {
                log.Debug("事件完成");
                return;
            }

            //获取任务
            TorvoLin.Common.TATK.ITTInstance TaskInstance = param.AsyncState as TorvoLin.Common.TATK.ITTInstance;
            if (TaskInstance == null)
            {
                log.Error("无法获取当前的任务实例");
                log.Debug("事件完成");
                return;
            }

            //获取任务锁
            object TaskLockObj = TTLockHelper.GetTaskLock(TaskInstance);
            if (TaskLockObj == null)
            {
                log.Error("无法获取任务的的线程锁对象");
                log.Debug("事件完成");
                return;
            }

            // The child's own lock: a transfer that ends at once waits here until its start has
            // finished.
            lock (TaskLockObj)
            {
                bool IsError = true;

                //结束SFTP上传
                var _SftpClient = TTResourceHelper.GetResource<SftpClient>(TaskInstance, "SftpClient");
                // The client comes from the child's own resources, and the child is identified by
                // AsyncState and not by the current child lookup.
                if (_SftpClient == null)
                {
                    log.Error("无法获取SFTP客户端");
                    goto Complete;
                }
                try
                {
                    // EndUploadFile raises any error from the transfer, so the Error status here
                    // covers a failed upload as well as a dropped connection.
                    _SftpClient.EndUploadFile(param);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "固件升级文件SFTP传输失败");
                    goto Complete;
                }

                //获取远程设备固件升级文件存储路径
                var RemoteFilePath = TTParentHelper.GetSharedResource<string>(TaskInstance, "RemoteFilePath");
                if (string.IsNullOrEmpty(RemoteFilePath))
                {
                    log.Error("无法获取远程设备固件升级文件存储路径");
                    goto Complete;
                }

                //获取远程设备IP地址
                var IPAddress = TTResourceHelper.GetResource<string>(TaskInstance, "IPAddress");
                if (string.IsNullOrEmpty(IPAddress))
                {
                    log.Error("无法获取远程设备IP地址");
                    goto Complete;
                }
                System.Net.IPAddress _IPAddress = null;
                try
                {
                    // The address must parse as a literal IP, since the SNMP endpoint needs an
                    // IPAddress; a host name accepted earlier by SSH.NET fails here and the child
                    // becomes Error.
                    _IPAddress = System.Net.IPAddress.Parse(IPAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: {0}", IPAddress);
                    goto Complete;
                }

                //设置远程设备的固件升级文件路径
                log.Debug("设置远程设备的固件升级文件路径");
                VersionCode _VersionCode = VersionCode.V2;
                // SNMP v2c goes to the standard agent port 161, with the community string taken
                // from SNMPSettings.
                IPEndPoint _IPEndPoint = new IPEndPoint(_IPAddress, 161);
                OctetString community = new OctetString(SNMPSettings.Community);
                ObjectIdentifier _ObjectIdentifier = new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.3");
                OctetString _OctetString = new OctetString(RemoteFilePath);
                var Variables = new List<Variable>();
                Variable NVariable = new Variable(_ObjectIdentifier, _OctetString);
                Variables.Add(NVariable);
                // n is the SNMP timeout passed to Messenger.Set, so the device has 3000 ms to
                // reply to the set request.
                int n = 3000;

                var Result = default(IList<Variable>);
                try
                {
                    // A single variable is set, whose value is the remote path as an octet string;
                    // a timeout or an SNMP error makes the child Error.
                    Result = Messenger.Set(_VersionCode, _IPEndPoint, community, Variables, n);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功设备远程设备的固件升级文件路径");
                    goto Complete;
                }
                if (Result == null)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");
                    goto Complete;
                }
                if (Result.Count < 1)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");
                    goto Complete;
                }
                var Variable = Result[0];
                if (Variable == null)
                    goto Complete;
                var _ISnmpData = Variable.Data;
                if (_ISnmpData == null)
                    goto Complete;
                var _SnmpType = _ISnmpData.TypeCode;
                // A reply that is not an octet string jumps to Complete without a log line, and
                // the child is marked Error.
                if (_SnmpType != SnmpType.OctetString)
                    goto Complete;
                OctetString _OctetString1 = Variable.Data as OctetString;
                if (_OctetString1 == null)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");
                    goto Complete;
                }
                string strOctetString = _OctetString1.ToString();
                if (string.IsNullOrEmpty(strOctetString))
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");
                    goto Complete;
                }

                IsError = false;
                // IsError is cleared before this test because a readable reply that differs from
                // the sent path is its own outcome: for example, sending
                // /sytavik/system_update/img.bin and getting back any other text gives Failed, not
                // Error.
                if (strOctetString == RemoteFilePath)
                {
                    TaskInstance.UpdateStatus("Succeed");
                }
                else
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}", strOctetString);
                    TaskInstance.UpdateStatus("Failed");
                }

            Complete:

                //未成功设置，更新任务状态
                if (IsError)
                {
                    TaskInstance.UpdateStatus("Error");
                }
            }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 文件已上传的大小
        /// </summary>
        private void OnUploadProgress(ulong param)
        {
            // Progress goes to whichever child is current, found through the parent, and not to
            // the task in the async state.
            TorvoLin.Common.TATK.ITTInstance TaskInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            if (TaskInstance == null)
            {
                log.Error("无法获取当前正在执行的任务");
                return;
            }

            //获取已接收到的数据的大小
            ulong FileSize = 0;
            FileSize = TTParentHelper.GetSharedResource<ulong>(TaskInstance, "FileSize");
            // A FileSize of 0 is treated as missing; OpenFileStream never stores an empty file, so
            // a 0 here means the shared resource could not be read.
            if (FileSize < 1)
            {
                log.Error("无法获取传输的文件的大小");
                return;
            }

            // Byte counts larger than the file are dropped rather than clamped, so the bar never
            // shows more than 100 percent.
            if (param > FileSize)
            {
                log.Error("已传输的文件大小大于总文件大小");
                return;
            }

            double SentSize = param * 1.0;
            double TotalSize = FileSize * 1.0;

            // The ratio is a fraction, not a percentage: for example, 500,000 of 2,000,000 bytes
            // gives 0.25, which is sent as the float 0.25f.
            double percent = SentSize / TotalSize;
            var fPercent = Convert.ToSingle(percent);
            TTUIHelper.UpdateProgress(TaskInstance, fPercent);
        }

        /// <summary>
        /// 锁对象
        /// </summary>
        private object lockObj = new object();

        //日志
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
