/*
 * Runs a batch firmware upgrade in which one parent task holds the local firmware file, its open
 * stream and the remote target path, and the devices are handled one at a time as child tasks.
 * Each child takes the next row from the task page's queue, opens an SFTP connection to that
 * device, and uploads the shared stream asynchronously to a fixed remote directory. When the
 * upload ends, an SNMP v2 set writes the remote path to the device, and the child is marked
 * Succeed only if the device echoes that same path. OnChildTaskOver starts the first child and is
 * also handed to every child as its completion hook, so each finished child starts the next one
 * until the queue is empty and the parent is marked Succeed. Only one batch can run at a time:
 * __ParentInstance holds it under lockObj and is cleared by the parent's dispose hook.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The class keeps no per-device state in fields; everything about a batch lives in the
    /// resources of the parent task and of the child tasks, reached through __ParentInstance.
    /// </summary>
    [AppService(Name = "PU620FBURemoter", Type = typeof(IPU620FBURemoter))]
    public class PU620FBURemoterImpl : IPU620FBURemoter
    {
        /// <summary>
        /// Guards the check-and-set and the clearing of __ParentInstance. Inside
        /// BetchUpgradeFirmware a local variable with the same name holds the parent task's own
        /// lock instead of this field.
        /// </summary>
        private object lockObj = new object();
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// The running batch's parent task, or null when no batch runs; a non-null value makes
        /// GetParentInstance refuse a second batch.
        /// </summary>
        private object __ParentInstance = null;

        /// <summary>
        /// Expects "FilePath" (a local file) and "DeviceList" (a non-empty array). It returns once
        /// the first child's upload has been started; the rest of the batch continues through the
        /// upload callbacks. Any missing input returns without creating a task.
        /// </summary>
        public void BetchUpgradeFirmware(JToken param)
        {
            log.Debug("批量升级固件...");

            // 获取要上传的固件升级文件在本地文件系统中的路径
            string strFilePath = param.Value<string>("FilePath");
            if (string.IsNullOrEmpty(strFilePath))
            {
                goto TaskOver;
            }

            // 获取设备的列表
            JArray objDeviceList = param["DeviceList"] as JArray;
            if (objDeviceList == null)
            {
                goto TaskOver;
            }

            // 判断设备的列表
            if (objDeviceList.Count < 1)
            {
                goto TaskOver;
            }

            // 创建父任务
            ITTInstance objParentTask = GetParentInstance(objDeviceList);
            // Null here also means another batch is still running, not only a failure to build the
            // task.
            if (objParentTask == null)
            {
                goto TaskOver;
            }

            // 激活父任务
            objParentTask.Run();

            // 获取父任务的互斥锁
            var lockObj = TTLockHelper.GetTaskLock(objParentTask);
            // Without the task lock the parent is shut down before any resource or child has been
            // set up.
            if (lockObj == null)
            {
                log.Error("无法获取父任务的锁");

                objParentTask.Shutdown();

                goto TaskOver;
            }

            // 运行父任务
            var blnResult = true;
            // The parent lock is held while the resources are stored and the first child is
            // started through OnChildTaskOver. blnResult true means failure; it becomes false only
            // after both the remote path and the file stream exist.
            lock (lockObj)
            {
                // 设置默认处理状态为错误
                blnResult = true;

                // 获取父任务的资源任务
                ITTResourceWorker taskRSWorker = null;
                // ResourceWorker is looked up by name and is not one of the objects added in
                // GetParentInstance; if it is absent the parent is marked Error.
                objParentTask.TryGetObject("ResourceWorker", out taskRSWorker);
                if (taskRSWorker == null)
                {
                    log.Error("无法获取父任务的资源任务");

                    goto Over;
                }

                // 添加固件升级文件在本地系统中的路径
                taskRSWorker.AddResource("FilePath", new TTManagedResourceImpl<string>(strFilePath));
                TTSharedHelper.AddResource(objParentTask, "FilePath", strFilePath);

                // 获取固件升级文件在远程设备的存储路径
                var strRemoteFilePath = GetRemoteFilePath();
                // GetRemoteFilePath reads the FilePath resource stored just above, so this order
                // must stay.
                if (string.IsNullOrEmpty(strRemoteFilePath))
                {
                    goto Over;
                }

                // 打开文件流
                FileStream objFileStream = OpenFileStream();
                // The stream is opened once for the whole batch and reused by every child's
                // upload.
                if (objFileStream == null)
                {
                    goto Over;
                }

                // 处理成功
                blnResult = false;

                // 处理下一个
                OnChildTaskOver(objParentTask);

                // Reached both on success and by each goto above; only a failure path leaves
                // blnResult true.
                Over:
                // 释放资源
                if (blnResult)
                {
                    // On this path no child is started, so the batch stops here with the parent
                    // marked Error.
                    objParentTask.UpdateStatus("Error");
                }
            }

            // Reached on every path, including early input failures, so this message is logged
            // even when nothing was started.
            TaskOver:
            log.Debug("任务正在进行");
        }

        #region 父任务执行

        /// <summary>
        /// 父任务执行完成的钩子函数
        /// </summary>
        private void OnParentTaskOver()
        {
            // Runs as the parent's singleton dispose hook. It takes the same lock as
            // GetParentInstance, so clearing and creating can't interleave.
            lock (lockObj)
            {
                __ParentInstance = null;
            }
        }

        /// <summary>
        /// 创建并初始化父任务
        /// </summary>
        /// <param name="param">设备列表</param>
        /// <returns>任务实例</returns>
        private ITTInstance GetParentInstance(JArray param)
        {
            log.Debug("创建父任务...");

            // 声明变量
            ITTInstance ret = null;

            // The lock makes the existence check and the assignment to __ParentInstance atomic, so
            // two concurrent calls can't both create a parent.
            lock (lockObj)
            {
                // 判断父任务实例
                if (__ParentInstance != null)
                {
                    log.Error("已存在正在执行的父任务");

                    // Leaves ret null, which the caller treats as a failure.
                    goto RE;
                }

                // 创建实例
                ret = new TTInstanceImpl();

                // 构建固件升级任务
                ITTUIWorker objUIWorker = new TTUIWorkerImpl();
                // The page gets the device list as Tag and starts with cancel disabled;
                // BeginUploadFile enables cancel once an upload runs. CreateSubTask later reads
                // this page's Rows queue.
                objUIWorker.OnCreateUI = () => {
                    return new FBUTaskPage()
                    {
                        CanCancel = false,
                        Tag = param
                    };
                };
                ret.AddObject(objUIWorker);

                // 共享工作任务
                ITTSharedWorker taskShared = new TTSharedWorkerImpl();
                // Children reach the parent's shared resources (stream, size, remote path) through
                // this worker, which CreateSubTask passes to each child's parent worker.
                ret.AddObject(taskShared);

                // 构建任务的主任务
                ITTMainWorker taskMain = new TTMainWorkerImpl();
                ret.AddObject(taskMain);

                // 附加释放方法
                ITTSingletonWorker taskSingleton = new TTSingletonWorkerImpl();
                // Disposing the parent clears __ParentInstance, which allows the next batch.
                taskSingleton.OnDispose = OnParentTaskOver;
                ret.AddObject(taskSingleton);

                // 设置为当前的任务实例
                __ParentInstance = ret;

                // On the refusal path ret is still null here.
                RE: { }
            }

            log.Debug("父任务创建完成");

            return ret;
        }

        #endregion

        #region 提升与携带的数据的访问

        /// <summary>
        /// 获取当前父任务的要上传到远程设备端的固件升级文件的存储路径
        /// </summary>
        /// <returns>存储路径</returns>
        private string GetRemoteFilePath()
        {
            // 声明变量
            string strRemoteFilePath = null;

            // Builds the remote path from the file name in the parent's FilePath resource and
            // stores FileName and RemoteFilePath. It returns null, and stores nothing, on any
            // failure.
            log.Debug("获取远程设备固件升级文件存储路径...");

            // 获取父任务
            ITTInstance objInstance = __ParentInstance as ITTInstance;
            // Relies on GetParentInstance having already set __ParentInstance.
            if (objInstance == null)
            {
                log.Error("无法获取当前的正在执行的父任务");

                goto RE;
            }

            // 获取资源任务
            ITTResourceWorker taskRSWorker = null;
            objInstance.TryGetObject("ResourceWorker", out taskRSWorker);
            if (taskRSWorker == null)
            {
                log.Error("无法获取资源任务");

                goto RE;
            }

            // 获取固件升级文件存储路径
            var strFilePath = taskRSWorker.GetResource<string>("FilePath");
            if (string.IsNullOrEmpty(strFilePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");

                goto RE;
            }

            // 获取固件升级文件的名称
            var strFileName = Path.GetFileName(strFilePath);
            // Path.GetFileName yields an empty name when the path ends with a separator, for
            // example "D:\fw\" gives "".
            if (string.IsNullOrEmpty(strFileName))
            {
                log.Error("无法获取需要上传的固件升级文件的名称");

                goto RE;
            }

            // 构建固件升级文件的存储路径
            StringBuilder sb = new StringBuilder("/sytavik/system_update/");
            sb.Append(strFileName);
            strRemoteFilePath = sb.ToString();
            log.Debug("添加远程设备固件升级文件存储路径资源");
            taskRSWorker.AddResource("FileName", new TTManagedResourceImpl<string>(strFileName));
            TTSharedHelper.AddResource(__ParentInstance, "FileName", strFileName);
            // Children read RemoteFilePath from the shared area both to upload and to compare it
            // with the SNMP reply in OnUploadCompleted.
            taskRSWorker.AddResource("RemoteFilePath", new TTManagedResourceImpl<string>(strRemoteFilePath));
            TTSharedHelper.AddResource(__ParentInstance, "RemoteFilePath", strRemoteFilePath);

            RE: { }

            log.Debug("获取完成");

            return strRemoteFilePath;
        }

        /// <summary>
        /// 释放文件流
        /// </summary>
        /// <param name="param">文件流对象</param>
        private void DisposeFileStream(FileStream param)
        {
            // A null stream is ignored. This method is also the release callback of the FileStream
            // resource, so dispose errors are logged, not thrown.
            if (param == null)
            {
                return;
            }

            try
            {
                param.Dispose();
            }
            catch (Exception e)
            {
                log.Error(e, "未能成功释放文件流");
            }
        }

        /// <summary>
        /// 打开文件流
        /// </summary>
        /// <returns>文件流对象</returns>
        private FileStream OpenFileStream()
        {
            // 声明变量
            FileStream objFileStream = null;

            // Opens the parent's FilePath for reading and stores the stream and its size. It
            // returns null on any failure, and no stream is left open on those paths.
            log.Debug("打开文件流...");

            // 获取父任务
            ITTInstance objInstance = __ParentInstance as ITTInstance;
            if (objInstance == null)
            {
                log.Error("无法获取当前的正在执行的父任务");

                goto RE;
            }

            // 获取资源任务
            ITTResourceWorker taskRSWorker = null;
            objInstance.TryGetObject("ResourceWorker", out taskRSWorker);
            if (taskRSWorker == null)
            {
                log.Error("无法获取资源任务");

                goto RE;
            }

            // 获取固件升级文件存储路径
            var strFilePath = taskRSWorker.GetResource<string>("FilePath");
            if (string.IsNullOrEmpty(strFilePath))
            {
                log.Error("无法获取要上传的固件升级文件的存储路径");

                goto RE;
            }

            // 判断固件升级文件
            if (!File.Exists(strFilePath))
            {
                log.Error("固件升级文件不存在: FilePath: {0}", strFilePath);

                goto RE;
            }

            // 打开文件流
            try
            {
                // A failure here leaves objFileStream null, so the release call in the catch has
                // nothing to dispose.
                objFileStream = File.OpenRead(strFilePath);
            }
            catch (Exception e)
            {
                log.Error(e, "无法打开固件升级文件: FilePath: {0}", strFilePath);

                // 释放文件流
                DisposeFileStream(objFileStream);
                objFileStream = null;

                goto RE;
            }

            // 获取文件的大小，判断是否可用
            var fileSize = objFileStream.Length;
            // Empty files are rejected. OnUploadProgress divides by this size and treats a size
            // below 1 as missing.
            if (fileSize < 1)
            {
                log.Error("固件升级文件过小，不合法: FileSize: {0}", fileSize);

                // 释放文件流
                DisposeFileStream(objFileStream);
                objFileStream = null;

                goto RE;
            }
            // Length is a non-negative long, so this conversion can't overflow; UInt64 matches the
            // byte count the progress callback receives.
            var ufileSize = Convert.ToUInt64(fileSize);

            // 添加文件流
            log.Debug("添加文件流资源");
            // The stream's lifetime belongs to the parent's resource worker, which releases it
            // through DisposeFileStream, not to any child.
            taskRSWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(objFileStream, DisposeFileStream));
            // All children share this one stream object, which works because a child is created
            // only when the previous one is over; BeginUploadFile rewinds it each time.
            TTSharedHelper.AddResource(__ParentInstance, "FileStream", objFileStream);
            taskRSWorker.AddResource("FileSize", new TTManagedResourceImpl<UInt64>(ufileSize));
            TTSharedHelper.AddResource(__ParentInstance, "FileSize", ufileSize);

            RE: { }

            log.Debug("完成打开文件流");

            return objFileStream;
        }

        #endregion

        #region 子任务执行

        /// <summary>
        /// 创建并初始化子任务
        /// </summary>
        /// <returns>子任务实例</returns>
        private ITTInstance CreateSubTask()
        {
            // Dequeues the next device row and builds a child task with its own UI row, timeout
            // checker, main worker, IP resource and link to the parent. A null result tells
            // OnChildTaskOver that the batch is finished.
            log.Debug("创建子任务...");

            // 声明变量
            ITTInstance ret = null;

            // 获取父任务实例
            var taskParent = __ParentInstance as ITTInstance;
            if (taskParent == null)
            {
                log.Error("无法获取父任务");

                goto RE;
            }

            // 获取父任务的共享工作任务对象
            ITTSharedWorker taskShared = null;
            // This finds the same shared worker object that GetParentInstance added.
            taskParent.TryGetObject("SharedWorker", out taskShared);
            if (taskShared == null)
            {
                log.Error("无法获取共享任务");

                goto RE;
            }
            
            // 获取批量固件升级列表界面
            FBUTaskPage ui = TTUIHelper.GetTaskUI<FBUTaskPage>(taskParent);
            if (ui == null)
            {
                log.Error("无法获取批量固件升级列表界面");

                goto RE;
            }

            // 获取待处理的行队伍
            Queue<FBURow> queRows = ui.Rows;
            if (queRows == null)
            {
                goto RE;
            }

            // 判断待处理的行队伍
            if (queRows.Count < 1)
            {
                // An empty queue is the normal end of the batch: null is returned and the caller
                // marks the parent Succeed.
                goto RE;
            }

            // 获取队伍的下一个行对象
            FBURow objRow = queRows.Dequeue();

            // 获取设备信息
            JToken objDevice = objRow.Tag as JToken;
            // The row has already been dequeued. A row without a device object or IP returns null,
            // which the caller treats as the end of the batch, so any later rows are not
            // processed.
            if (objDevice == null)
            {
                log.Error("无法获取需要升级的设备");

                goto RE;
            }

            // 获取设备的IP地址
            var strIPAddress = objDevice.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(strIPAddress))
            {
                log.Error("无法获取需要升级固件的设备的IP地址");

                goto RE;
            }

            // 创建实例
            ret = new TTInstanceImpl();

            // 初始化界面处理任务
            ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
            // Uses the dequeued row as the child's UI, so status and progress are shown on that
            // device's row.
            taskUIWorker.TaskUI = objRow;
            ret.AddObject(taskUIWorker);

            // 初始化超时检测任务
            ITTTimeoutChecker taskTimeoutChecker = new TTTimeoutCheckerImpl();
            // The checker is created disabled; BeginUploadFile enables it once the upload has
            // started, so it is active only from then on.
            taskTimeoutChecker.Enable = false;
            taskTimeoutChecker.IsError = true;
            taskTimeoutChecker.BackWait = false;
            taskTimeoutChecker.Total = 300;
            ret.AddObject(taskTimeoutChecker);

            // 构建任务的主任务
            ITTMainWorker taskMain = new TTMainWorkerImpl();
            ret.AddObject(taskMain);

            // 获取资源任务
            ITTResourceWorker taskRSWorker = null;
            // If no resource worker is found after the main worker is added, the half-built child
            // is disposed and null is returned.
            ret.TryGetObject("ResourceWorker", out taskRSWorker);
            if (taskRSWorker == null)
            {
                log.Error("无法获取子任务的资源任务");

                ret.Dispose();
                ret = null;

                goto RE;
            }

            // 添加IP变量
            taskRSWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(strIPAddress));

            // 添加父子任务流转处理任务
            ITTParentWorker taskParentWorker = new TTParentWorkerImpl();
            // This links the child to the parent: the parent task, its shared worker (the source
            // of TTParentHelper reads) and OnChildTaskOver as the hook that starts the next
            // device.
            taskParentWorker.Task = taskParent;
            taskParentWorker.OnChildTaskOver = OnChildTaskOver;
            taskParentWorker.SharedWorker = taskShared;
            ret.AddObject(taskParentWorker);

            RE: { }

            log.Debug("子任务创建完成");

            return ret;
        }

        /// <summary>
        /// 释放SFTP客户端对象
        /// </summary>
        /// <param name="param">SFTP客户端对象</param>
        private void DisposeSftpClient(SftpClient param)
        {
            // Disconnect and Dispose are guarded separately, so a failed disconnect still lets the
            // client be disposed.
            if (param == null)
            {
                return;
            }
            
            // 关闭连接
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

            // 释放对象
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
        /// <returns>SFTP客户端对象</returns>
        private SftpClient OpenSftpClient()
        {
            // 声明变量
            SftpClient objSftpClient = null;

            // Works on the current child, found from the parent through TTSubHelper rather than
            // passed in, and reads the IP that CreateSubTask stored.
            log.Debug("打开SFTP客户端...");

            // 获取任务实例
            var objInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            if (objInstance == null)
            {
                log.Error("无法获取当前的正在执行的子任务");

                goto RE;
            }

            // 获取资源任务
            ITTResourceWorker taskRSWorker = null;
            objInstance.TryGetObject("ResourceWorker", out taskRSWorker);
            if (taskRSWorker == null)
            {
                log.Error("无法获取资源任务");

                goto RE;
            }

            // 获取远程设备的IP地址
            var strIPAddress = taskRSWorker.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(strIPAddress))
            {
                log.Error("无法获取远程设备IP地址");

                goto RE;
            }

            // 打开FTP客户端
            try
            {
                // Connects to SSH port 22 with a fixed account; the constructor does not open the
                // connection.
                objSftpClient = new SftpClient(strIPAddress, 22, "sytavik", "<SFTP_PASSWORD>");
            }
            catch (Exception e)
            {
                log.Error(e, "未能成功打开SFTP客户端");

                // 释放资源
                DisposeSftpClient(objSftpClient);
                objSftpClient = null;

                goto RE;
            }

            // 打开FTP客户端的连接
            try
            {
                objSftpClient.Connect();
            }
            catch (Exception e)
            {
                log.Error(e, "未能成功打开FTP连接");

                // 释放资源
                DisposeSftpClient(objSftpClient);
                objSftpClient = null;
            }

            // 添加SFTP客户端资源
            log.Debug("添加SFTP客户端资源");
            // The child's resource worker owns the client and releases it through
            // DisposeSftpClient.
            taskRSWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(objSftpClient, DisposeSftpClient));

            RE: { }

            log.Debug("完成打开SFTP客户端");

            return objSftpClient;
        }

        /// <summary>
        /// 开始传输固件升级文件
        /// </summary>
        /// <returns>异步操作状态对象</returns>
        private IAsyncResult BeginUploadFile()
        {
            // 声明变量
            IAsyncResult objAsyncResult = null;

            // Starts the asynchronous upload of the shared stream to RemoteFilePath for the
            // current child. It stores the async result on the child, then enables the timeout
            // check and cancel; it returns null on failure.
            log.Debug("开始向远程设备传输固件升级文件...");

            // 获取任务实例
            var objInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            if (objInstance == null)
            {
                log.Error("无法获取当前的正在执行的子任务");

                goto RE;
            }

            // 获取资源任务
            ITTResourceWorker taskRSWorker = null;
            objInstance.TryGetObject("ResourceWorker", out taskRSWorker);
            if (taskRSWorker == null)
            {
                log.Error("无法获取资源任务");

                goto RE;
            }

            // 获取SFTP客户端
            var objSftpClient = taskRSWorker.GetResource<SftpClient>("SftpClient");
            if (objSftpClient == null)
            {
                log.Error("无法获取SFTP客户端");

                goto RE;
            }

            // 获取文件流
            var objFileStream = TTParentHelper.GetSharedResource<FileStream>(objInstance, "FileStream");
            // The stream comes from the parent's shared area, not the child's own resources.
            if (objFileStream == null)
            {
                log.Error("无法获取文件流");

                goto RE;
            }
            try
            {
                // The previous child's upload left the shared stream at its end; without this
                // rewind, a later device would be sent zero bytes.
                objFileStream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception e)
            {
                log.Error(e, "无法重置文件流位置");

                goto RE;
            }

            // 获取升级文件的存储路径
            string strRemoteFilePath = TTParentHelper.GetSharedResource<string>(objInstance, "RemoteFilePath");
            if (string.IsNullOrEmpty(strRemoteFilePath))
            {
                log.Error("无法获取远程设备固件升级文件存储路径");

                goto RE;
            }

            // 向远程设备传输文件
            log.Debug("向远程设备上传固件升级文件");

            try
            {
                // The child instance is passed as the async state, which OnUploadCompleted uses to
                // find the child. OnUploadProgress receives the number of bytes uploaded so far.
                objAsyncResult = objSftpClient.BeginUploadFile(objFileStream, strRemoteFilePath, OnUploadCompleted, objInstance, OnUploadProgress);
            }
            catch (Exception e)
            {
                log.Error(e, "固件升级文件SFTP异步传输任务创建失败");

                objAsyncResult = null;

                goto RE;
            }

            // 添加异步操作状态资源
            log.Debug("添加异步操作状态资源");
            taskRSWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(objAsyncResult));

            // 开启超时检测
            TTCheckHelper.UpdateEnable(objInstance, true);
            // Cancel is enabled on the parent's page, while the timeout check above is enabled
            // only on this child.
            TTUIHelper.UpdateCanCancel(__ParentInstance, true);

            RE: { }

            log.Debug("完成开始向远程设备传输固件升级文件");

            return objAsyncResult;
        }

        /// <summary>
        /// 子任务执行完成的钩子函数
        /// </summary>
        private void OnChildTaskOver(object task)
        {
            // The parameter is the parent task. Each call starts at most one child, either
            // directly from BetchUpgradeFirmware or as the hook run when a child is over.
            log.Debug("子任务完成事件...");

            // 判断父任务
            ITTInstance taskParent = task as ITTInstance;
            if (taskParent == null)
            {
                log.Error("无法获取正在执行的父任务实例");

                goto RE;
            }

            // 创建子任务
            ITTInstance objSubTask = CreateSubTask();
            if (objSubTask == null)
            {
                // Null also comes from CreateSubTask's error paths, and those too end the batch as
                // Succeed.
                taskParent.UpdateStatus("Succeed");

                goto RE;
            }

            // 激活任务
            objSubTask.Run();

            // 获取互斥锁对象
            var objSubLockObj = TTLockHelper.GetTaskLock(objSubTask);
            if (objSubLockObj == null)
            {
                objSubTask.Shutdown();

                goto RE;
            }

            // 运行任务
            var blnResult = false;
            // The child lock is held while the client opens and the upload begins.
            // OnUploadCompleted takes the same lock, so it can't run before the SftpClient and
            // AsyncResult resources are stored.
            lock (objSubLockObj)
            {
                // 设置默认处理状态为错误
                blnResult = true;

                // 开启SFTP客户端
                SftpClient objSftpClient = OpenSftpClient();
                if (objSftpClient == null)
                {
                    goto Over;
                }

                // 传输固件升级文件
                IAsyncResult objAsyncResult = BeginUploadFile();
                if (objAsyncResult == null)
                {
                    goto Over;
                }

                // 处理成功
                blnResult = false;

                // Reached on success and on failure; only a failure leaves blnResult true and
                // marks the child Error.
                Over:
                // 释放资源
                if (blnResult)
                {
                    objSubTask.UpdateStatus("Error");
                }
            }

            RE: { }

            log.Debug("事件完成");
        }

        #endregion

        /// <summary>
        /// 固件升级文件传输任务完成
        /// </summary>
        /// <param name="param">返回结果</param>
        private void OnUploadCompleted(IAsyncResult param)
        {
            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }

            // 判断参数
            if (param == null)
            {
                goto RE;
            }

            // 获取子任务实例
            ITTInstance objSubTask = param.AsyncState as ITTInstance;
            // This is the child instance that BeginUploadFile passed as the async state.
            if (objSubTask == null)
            {
                log.Error("无法获取当前的任务实例");

                goto RE;
            }

            // 获取互斥锁对象
            var objSubLockObj = TTLockHelper.GetTaskLock(objSubTask);
            if (objSubLockObj == null)
            {
                log.Error("无法获取任务的的线程锁对象");

                goto RE;
            }

            var blnResult = false;
            lock (objSubLockObj)
            {
                // 设置默认处理状态为错误
                blnResult = true;

                // 结束异步传输
                var objSftpClient = TTResourceHelper.GetResource<SftpClient>(objSubTask, "SftpClient");
                if (objSftpClient == null)
                {
                    log.Error("无法获取SFTP客户端");

                    goto Over;
                }
                try
                {
                    // EndUploadFile rethrows any error from the upload itself, so a failed
                    // transfer marks the child Error here.
                    objSftpClient.EndUploadFile(param);
                }
                catch (Exception e)
                {
                    log.Error(e, "固件升级文件SFTP传输失败");

                    goto Over;
                }

                // 获取远程设备固件升级文件存储路径
                var strRemoteFilePath = TTParentHelper.GetSharedResource<string>(objSubTask, "RemoteFilePath");
                if (string.IsNullOrEmpty(strRemoteFilePath))
                {
                    log.Error("无法获取远程设备固件升级文件存储路径");

                    goto Over;
                }

                // 获取远程设备IP地址
                var strIPAddress = TTResourceHelper.GetResource<string>(objSubTask, "IPAddress");
                if (string.IsNullOrEmpty(strIPAddress))
                {
                    log.Error("无法获取远程设备IP地址");

                    goto Over;
                }

                // 转化IP地址
                IPAddress objIPAddress = null;
                try
                {
                    // Only literal IP addresses pass here; CreateSubTask checked only that the
                    // string was not empty.
                    objIPAddress = IPAddress.Parse(strIPAddress);
                }
                catch (Exception e)
                {
                    log.Error(e, "IP地址不合法: {0}", strIPAddress);

                    goto Over;
                }

                log.Debug("设置远程设备的固件升级文件路径");

                // 设置远程设备固件升级文件存储路径
                VersionCode objVC = VersionCode.V2;
                // Sends an SNMP v2 set to the standard agent port 161 with the configured
                // community: one variable whose value is the remote file path, with a 3000 ms
                // timeout.
                IPEndPoint objIPEP = new IPEndPoint(objIPAddress, 161);
                OctetString objCommunity = new OctetString(SNMPSettings.Community);
                ObjectIdentifier objOI = new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.3");
                OctetString objValue = new OctetString(strRemoteFilePath);
                List<Variable> lstVars = new List<Variable>();
                Variable objVar = new Variable(objOI, objValue);
                lstVars.Add(objVar);
                var iTimeOut = 3000;
                IList<Variable> lstResult = null;
                try
                {
                    lstResult = Messenger.Set(
                        objVC, objIPEP, objCommunity, lstVars, iTimeOut);
                }
                catch (Exception e)
                {
                    log.Error(e, "未能成功设备远程设备的固件升级文件路径");

                    goto Over;
                }
                // A missing, empty or non-OctetString reply counts as Error; some of these checks
                // leave without logging.
                if (lstResult == null)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");

                    goto Over;
                }
                if (lstResult.Count < 1)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");

                    goto Over;
                }

                var objResultValue = lstResult[0];
                if (objResultValue == null)
                {
                    goto Over;
                }
                var objSnmpData = objResultValue.Data;
                if (objSnmpData == null)
                {
                    goto Over;
                }
                if (objSnmpData.TypeCode != SnmpType.OctetString)
                {
                    goto Over;
                }
                OctetString objString = objResultValue.Data as OctetString;
                if (objString == null)
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");

                    goto Over;
                }
                string strResult = objString.ToString();
                if (string.IsNullOrEmpty(strResult))
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径");

                    goto Over;
                }

                // 处理成功
                blnResult = false;
                // For example, setting "/sytavik/system_update/pkg_1.bin" and getting the same
                // text back gives Succeed. Any other reply text gives Failed, which differs from
                // the Error status used for exceptions and malformed replies.
                if (strResult == strRemoteFilePath)
                {
                    objSubTask.UpdateStatus("Succeed");
                }
                else
                {
                    log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}", strResult);

                    objSubTask.UpdateStatus("Failed");
                }

                // Reached on every path inside the lock; only the paths that skip the comparison
                // above leave blnResult true.
                Over:
                // 释放资源
                if (blnResult)
                {
                    objSubTask.UpdateStatus("Error");
                }
            }

            RE: { }

            log.Debug("事件完成");
        }

        /// <summary>
        /// 固件升级文件传输进度
        /// </summary>
        /// <param name="param">已传输文件大小</param>
        private void OnUploadProgress(UInt64 param)
        {
            // 获取任务实例
            var objInstance = TTSubHelper.GetSubInstance(__ParentInstance);
            // Updates the current child's row with the fraction of the shared file uploaded so
            // far.
            if (objInstance == null)
            {
                log.Error("无法获取当前正在执行的任务");

                goto RE;
            }

            // 获取文件总大小
            UInt64 fileSize = 0;
            // OpenFileStream never stores a size below 1, so such a value here means the size
            // could not be read.
            fileSize = TTParentHelper.GetSharedResource<UInt64>(objInstance, "FileSize");
            if (fileSize < 1)
            {
                log.Error("无法获取传输的文件的大小");

                goto RE;
            }

            // 判断两个大小
            if (param > fileSize)
            {
                // A count above the total would give a fraction over 1, so that update is skipped.
                log.Error("已传输的文件大小大于总文件大小");

                goto RE;
            }

            // 计算百分比
            var num0 = param * 1.0;
            var num1 = fileSize * 1.0;
            // The division is done in double because integer division would truncate: 512 of 2048
            // bytes as UInt64 gives 0, while as double it gives 0.25.
            var num2 = num0 / num1;
            // The value is a fraction from 0.0 to 1.0, not a percentage, since param never exceeds
            // fileSize at this point.
            var fProgress = (float)num2;

            // 显示进度
            TTUIHelper.UpdateProgress(objInstance, fProgress);

            RE: { }
        }
    }
}
