/*
 * Downloads the log files of a remote device over SFTP into a local folder, as a chain of tasks
 * with one file per child task. GetDeviceLog creates a single parent task and stores the local
 * folder and device IP on it. It then reads the remote log directory over SNMP, opens an SFTP
 * client and walks the remote tree into a queue of file entries. Those entries, plus a stack of
 * finished files and their lock, sit in the parent's resource and shared workers, where every
 * later step looks them up. OnChildTaskOver then takes entries from the queue one at a time,
 * opening a local stream and starting an asynchronous download for each file. Download callbacks
 * update the progress and stop the child, and the run ends when the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Net;
using TorvoLin;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered as the PU730DeviceLogRemoter service. It holds at most one running parent task in
    /// __ParentTask, and every private step finds its data through that task's workers rather than
    /// through parameters.
    /// </summary>
    [AppService(Name = "PU730DeviceLogRemoter", Type = typeof(IPU730DeviceLogRemoter))]
    public class PU730DeviceLogRemoterImpl : IPU730DeviceLogRemoter
    {
        /// <summary>
        /// LanguageHelper and GUIStack are injected through AppResource attributes. They are only
        /// used once all downloads have finished, to ask on the root GUI whether the local log
        /// folder should be opened.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;
        //代表组合运行任务对象，包含待执行任务集合
        private object __ParentTask;
        /// <summary>
        /// Entry point. param must carry DirectoryPath (local target folder) and IPAddress. A null
        /// param, a missing value or a parent task that is already running ends the call after
        /// logging, with no task status change. From the point where the parent task has been run
        /// and locked, any failure before a successful listing marks the parent Failed. An empty
        /// listing marks it Succeed. Otherwise the first child is started, and the method returns
        /// while that download is still in progress.
        /// </summary>
        public void GetDeviceLog(JToken param)
        {
            log.Debug("获取PU730设备日志...");
            do
            {
                if (param == null)
                {
                    break;
                }
                //获取日志保存目录路径
                string directoryPath = param.Value<string>("DirectoryPath");
                if (string.IsNullOrEmpty(directoryPath))
                {
                    log.Error("无法获取本地日志文件保存目录路径");
                    break;
                }
                //获取远程设备IP地址
                string ipAddress = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    log.Error("无法获取远程设备IP地址");
                    break;
                }
                //获取父任务
                ITTInstance parentTask = GetParentTask();
                if (parentTask == null)
                {
                    log.Debug("无法获取父任务");
                    break;
                }
                // The parent is started before its lock is requested. If no lock can be obtained,
                // the started task is shut down again instead of being left running.
                parentTask.Run();
                //获取任务锁
                object taskLock = TTLockHelper.GetTaskLock(parentTask);
                if (taskLock == null)
                {
                    log.Error("无法获取父任务的锁");
                    parentTask.Shutdown();
                    break;
                }
                lock (taskLock)
                {
                    // flag stays true only for failures before the listing succeeded; an empty
                    // listing finishes the parent as succeeded here.
                    bool flag = true;
                    do
                    {
                        ITTResourceWorker resourceWorker = null;
                        parentTask.TryGetObject("ResourceWorker", out resourceWorker);
                        if (resourceWorker == null)
                        {
                            log.Error("无法获取资源任务");
                            break;
                        }
                        // The local root and IP are stored on the parent's resource worker first,
                        // because GetLogRootPath and GetSftpClient read the IP from there and
                        // GetFileList reads the local root from there.
                        resourceWorker.AddResource("LocalRootPath", new TTManagedResourceImpl<string>(directoryPath));
                        resourceWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipAddress));
                        //远程设备日志存储目录
                        string logRootPath = GetLogRootPath();
                        if (string.IsNullOrEmpty(logRootPath))
                        {
                            break;
                        }
                        //获取SFTP客户端
                        SftpClient sftpClient = GetSftpClient();
                        if (sftpClient == null)
                        {
                            break;
                        }
                        //获取要下载的远程文件列表
                        JToken indexToken = GetFileList();
                        if (indexToken == null)
                        {
                            break;
                        }
                        // GetFileList always returns an object, so failure shows up as Error =
                        // true rather than as null.
                        bool isError = indexToken.Value<bool>("Error");
                        if (isError)
                        {
                            break;
                        }
                        flag = false;
                        // With a positive total, OnChildTaskOver is called with the parent itself
                        // to create and run the first child, while the parent's lock is still
                        // held.
                        long fileTotalSize = indexToken.Value<long>("TotalSize");
                        if (fileTotalSize < 1)
                        {
                            parentTask.UpdateStatus("Succeed");
                            break;
                        }
                        //创建第一个子任务并执行
                        OnChildTaskOver(parentTask);
                    } while (false);
                    // Only reached when flag is still true, that is for failures before the
                    // listing succeeded. The Succeed path clears flag first, so it is not
                    // overwritten with Failed.
                    if (flag)
                    {
                        parentTask.UpdateStatus("Failed");
                    }
                }
            } while (false);
            log.Debug("正在获取设备日志");
        }
        //任务完成事件
        private void OnParentTaskOver()
        {
            // Registered as the singleton worker's OnDispose in GetParentTask. Clearing
            // __ParentTask under lockObj lets the next GetDeviceLog call create a new parent.
            lock (lockObj)
            {
                //释放父任务对象
                //解除对任务对象的引用
                __ParentTask = null;
            }
        }
        /// <summary>
        /// Creates the parent task only if none exists, checking and assigning __ParentTask under
        /// lockObj so two callers cannot both create one. It returns null when a parent is already
        /// running.
        /// </summary>
        private ITTInstance GetParentTask()
        {
            log.Debug("获取创建父任务...");
            ITTInstance taskInstance = null;
            lock (lockObj)
            {
                //创建任务前先进行判定，判断之前是否有创建过任务
                if (__ParentTask != null)
                {
                    log.Error("已经有正在执行的父任务...");
                }
                else
                {
                    //创建父任务实例
                    taskInstance = new TTInstanceImpl();
                    //创建父任务UI
                    ITTUIWorker uiWorker = new TTUIWorkerImpl();
                    // The UI page is built lazily by the UI worker. It starts with CanCancel =
                    // false, which BeginDownloadFile and OnDownloadCompleted switch on and off
                    // around each transfer.
                    uiWorker.OnCreateUI = () =>
                    {
                        //添加Page对象
                        DeviceLogTaskPage deviceLogTaskPage = new DeviceLogTaskPage();
                        deviceLogTaskPage.CanCancel = false;
                        return deviceLogTaskPage;
                    };
                    taskInstance.AddObject(uiWorker);
                    //创建父任务主线程任务，用于创建UI
                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    taskInstance.AddObject(mainWorker);
                    //创建父任务单例任务，用于操作处理
                    ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
                    // Disposal of the singleton worker is what releases __ParentTask. Without it,
                    // every later GetDeviceLog call would be refused.
                    singletonWorker.OnDispose = OnParentTaskOver;
                    taskInstance.AddObject(singletonWorker);
                    //创建共享任务，用来共享数据
                    ITTSharedWorker sharedWorker = new TTSharedWorkerImpl();
                    taskInstance.AddObject(sharedWorker);
                    // The assignment happens after all workers are added, still inside the lock,
                    // so other methods never see a parent missing its shared worker.
                    __ParentTask = taskInstance;
                }
            }
            log.Debug("父任务创建完成");
            return taskInstance;
        }
        /// <summary>
        /// Asks the device for its log directory with an SNMP v2 GET of a single OID, using the IP
        /// stored on the parent. It returns the directory path, or null on any failure.
        /// </summary>
        private string GetLogRootPath()
        {
            log.Debug("获取远程设备日志存储目录路径...");
            string remoteRootPath = null;
            do
            {
                //获取当前正在执行的父任务
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }
                //获取资源任务
                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                //获取远程设备IP地址
                string ipString = resourceWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(ipString))
                {
                    log.Error("无法获取远程设备IP地址字符串");
                    break;
                }
                IPAddress ipAddress = null;
                try
                {
                    // IPAddress.Parse throws on malformed text. That is caught here, so a bad IP
                    // ends the step with null instead of propagating out of GetDeviceLog.
                    ipAddress = IPAddress.Parse(ipString);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", ipString);
                    break;
                }
                IList<Variable> variables = null;
                try
                {
                    // Port 161 is the standard SNMP agent port, and the community string comes
                    // from SNMPSettings. The last argument is the timeout in milliseconds, so an
                    // unreachable device ends the step after about 3 seconds with an exception.
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161),
                        new OctetString(SNMPSettings.Community), new List<Variable>
                        {
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.4.6.2"))
                        }, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法获取远程设备日志存储地址");
                    break;
                }
                if (variables == null)
                {
                    break;
                }
                if (variables.Count < 1)
                {
                    break;
                }
                Variable variable = variables[0];
                if (variable == null)
                {
                    break;
                }
                ISnmpData data = variable.Data;
                if (data == null)
                {
                    break;
                }
                // Only an OctetString answer is accepted. A device that reports the OID as missing
                // returns a different type and ends the step with null.
                if (data.TypeCode != SnmpType.OctetString)
                {
                    break;
                }
                OctetString octetString = data as OctetString;
                if (octetString == null)
                {
                    break;
                }
                // The octets are decoded as UTF-8 text. An empty result is treated as failure.
                remoteRootPath = octetString.ToString(Encoding.UTF8);
                if (string.IsNullOrEmpty(remoteRootPath))
                {
                    log.Error("无法获取远程设备日志存储目录路径");
                    break;
                }
                // The path is stored on the resource worker, where GetFileList reads it, and also
                // on the shared worker, where child tasks can reach parent data.
                resourceWorker.AddResource("RemoteRootPath", new TTManagedResourceImpl<string>(remoteRootPath));
                TTSharedHelper.AddResource(__ParentTask, "RemoteRootPath", remoteRootPath);
            } while (false);
            return remoteRootPath;
        }
        //释放SFTP客户端
        private void DisposeSftpClient(SftpClient param)
        {
            // Release callback for the SFTP resource. Disconnect is only attempted on a live
            // connection, and it is wrapped separately so a failing disconnect still reaches
            // Dispose. Errors are logged, never thrown.
            if (param == null)
            {
                return;
            }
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
        /// Builds an SFTP client for the stored IP on the standard SSH port 22 and connects it. The
        /// client is registered with DisposeSftpClient as its release routine, both on the resource
        /// worker and on the shared worker where GetFileListFrom and the children look it up.
        /// </summary>
        private SftpClient GetSftpClient()
        {
            log.Debug("打开SFTP客户端...");
            SftpClient sftpClient = null;
            do
            {
                //获取当前正在执行的父任务
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }
                //获取资源任务
                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                //获取远程设备IP地址
                string ipAddress = resourceWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    log.Error("无法获取远程设备IP地址");
                    break;
                }
                try
                {
                    // The SSH.NET constructor only stores the connection data. Network errors
                    // appear at Connect below.
                    sftpClient = new SftpClient(ipAddress, 22, "<sftp-user>", "<sftp-password>");
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开SFTP客户端");
                    DisposeSftpClient(sftpClient);
                    sftpClient = null;
                    break;
                }
                try
                {
                    sftpClient.Connect();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开FTP连接");
                    DisposeSftpClient(sftpClient);
                    sftpClient = null;
                }
                log.Debug("添加SFTP客户端资源");
                // The client is registered together with DisposeSftpClient so the resource holder
                // has a disconnect-and-dispose routine for it.
                resourceWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(sftpClient, DisposeSftpClient));
                TTSharedHelper.AddResource(__ParentTask, "SftpClient", sftpClient);
            } while (false);
            log.Debug("完成打开SFTP客户端");
            return sftpClient;
        }
        //释放文件队列
        private void DisposeFileQueue(Queue<JToken> param)
        {
            // Release callback for the file queue registered in GetFileList. It empties the queue.
            // The null assignment only affects the local parameter.
            if (param == null)
            {
                return;
            }
            if (param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }
        //释放已下载完成的文件栈
        private void DisposeFileStack(Stack<JToken> param)
        {
            // Release callback for the finished-file stack. It mirrors DisposeFileQueue and
            // empties the stack when it holds entries.
            if (param == null)
            {
                return;
            }
            if (param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }
        //获取要下载的文件列表
        private JToken GetFileList()
        {
            // Builds the download plan. It lists the remote tree recursively into a new queue and,
            // when the total size is positive, publishes the queue, the finished-file stack, its
            // lock and the total. The result mirrors GetFileListFrom: Error is true only when
            // prerequisites are missing or the listing failed. TotalSize is the summed byte count,
            // 0 when nothing was found.
            log.Debug("获取要下载的文件列表...");
            //该函数返回值，表示获取文件列表是否失败
            bool flag = true;
            //获取要下载的文件总大小
            long totalSize = 0;
            do
            {
                //获取当前正在执行的父任务
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }
                //获取资源任务
                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                //获取要读取的远程设备根目录路径
                string remoteRootPath = resourceWorker.GetResource<string>("RemoteRootPath");
                if (string.IsNullOrEmpty(remoteRootPath))
                {
                    log.Error("无法获取远程设备根目录路径");
                    break;
                }
                string localRootPath = resourceWorker.GetResource<string>("LocalRootPath");
                if (string.IsNullOrEmpty(localRootPath))
                {
                    log.Error("无法获取本地根目录路径");
                    break;
                }
                // The queue is only published when the total is at least 1. With an empty tree,
                // GetDeviceLog marks the parent Succeed and no child ever reads FileList.
                Queue<JToken> fileQueue = new Queue<JToken>();
                JToken indexToken = GetFileListFrom(fileQueue, remoteRootPath, localRootPath);
                if (indexToken == null)
                {
                    break;
                }
                bool isError = indexToken.Value<bool>("Error");
                if (isError)
                {
                    break;
                }
                // flag is cleared before the size check, so an empty but readable tree is reported
                // as success with TotalSize 0, not as an error.
                flag = false;
                totalSize = indexToken.Value<long>("TotalSize");
                if (totalSize < 1)
                {
                    break;
                }
                //已下载完成的文件栈，用来计算任务完成进度
                Stack<JToken> fileStack = new Stack<JToken>();
                //栈操作锁，栈是非线程安全的，必须加栈操作锁，保证同一时刻只能有一个子任务操作栈
                object fileStackLocker = new object();
                // Queue and stack are stored as unmanaged resources with their release callbacks.
                // The lock object and total are plain managed values.
                resourceWorker.AddResource("FileList", new TTUnmanagedResourceImpl<Queue<JToken>>(fileQueue, DisposeFileQueue));
                resourceWorker.AddResource("FileStack", new TTUnmanagedResourceImpl<Stack<JToken>>(fileStack, DisposeFileStack));
                resourceWorker.AddResource("FileStackLocker", new TTManagedResourceImpl<object>(fileStackLocker));
                resourceWorker.AddResource("TotalSize", new TTManagedResourceImpl<long>(totalSize));
                // The same objects go on the shared worker because children reach them from there.
                // CreateChildTask reads FileList, and the download callbacks read FileStack,
                // FileStackLocker and TotalSize through TTParentHelper.GetSharedResource.
                TTSharedHelper.AddResource(__ParentTask, "FileList", fileQueue);
                TTSharedHelper.AddResource(__ParentTask, "TotalSize", totalSize);
                TTSharedHelper.AddResource(__ParentTask, "FileStack", fileStack);
                TTSharedHelper.AddResource(__ParentTask, "FileStackLocker", fileStackLocker);
            } while (false);
            // The result object is built on every path, so callers never get null from this
            // method.
            JToken resultToken = new JObject();
            resultToken["Error"] = flag;
            resultToken["TotalSize"] = totalSize;
            return resultToken;
        }
        //fileQueue：文件队列，先进先出策略
        //返回结果为JObject对象：Error表示是否失败，TotalSize表示该目录下所有文件的总大小
        //文件队列中每一项：
        //FileName：需要下载的文件的名字
        //RemoteFilePath：需要下载的文件的远程设备文件路径
        //LocalFilePath：需要下载的文件的本地文件路径
        //IsDirectory：该文件是否为目录，如果是目录，就不是文件
        //Length：文件大小
        //TotalSize：仅目录有该项，为目录下所有文件总大小
        private JToken GetFileListFrom(Queue<JToken> fileQueue, string remoteDirectoryPath, string localParentPath)
        {
            // Recursive walk. For remote dir /log holding a.log (10 bytes) and dir sub with b.log
            // (5 bytes), the queue receives a.log, then sub with TotalSize 5, then b.log, and the
            // call returns TotalSize 15. The order of entries on one level follows the server's
            // listing order. Error is true only when the listing throws, at this level or in any
            // nested call, and the partial size counted so far is still returned.
            log.Debug("读取远程设备的文件列表...");
            bool flag = true;
            long fileSize = 0;
            do
            {
                if (string.IsNullOrEmpty(remoteDirectoryPath))
                {
                    log.Error("无法获取要读取的远程设备目录路径");
                    break;
                }
                //获取远程设备SFTP客户端
                SftpClient sftpCient = TTResourceHelper.GetResource<SftpClient>(__ParentTask, "SftpClient");
                if (sftpCient == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }
                //枚举远程设备文件列表
                IEnumerable<ISftpFile> enumerable = null;
                try
                {
                    enumerable = sftpCient.ListDirectory(remoteDirectoryPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法枚举远程设备文件列表: RemoteDirectionPath: {0}", remoteDirectoryPath);
                    break;
                }
                // flag is cleared once ListDirectory succeeds, so an empty or null listing is a
                // success with size 0.
                flag = false;
                if (enumerable == null)
                {
                    log.Warn("当前远程设备目录路径中没有文件和目录: RemoteDirectoryPath: {0}", remoteDirectoryPath);
                    break;
                }
                // ListDirectory returns the "." and ".." entries as well. Following them would
                // recurse into the same directory or its parent.
                foreach (ISftpFile file in enumerable)
                {
                    string fileName = file.Name;
                    bool isDirectory = file.IsDirectory;
                    //忽略掉当前目录和父目录
                    if (isDirectory)
                    {
                        if (fileName == ".")//当前目录
                        {
                            continue;
                        }
                        if (fileName == "..")//父目录
                        {
                            continue;
                        }
                    }
                    string remoteFilePath = file.FullName;
                    // A remote name is rejected if it is empty or contains a directory, alternate
                    // or volume separator. Such a name could otherwise make Path.Combine place the
                    // file outside localParentPath or replace the path entirely.
                    if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar, Path.VolumeSeparatorChar }) >= 0)
                    {
                        log.Warn("忽略名称不合法的远程文件: RemoteFilePath: {0}", remoteFilePath);
                        continue;
                    }
                    // The local tree mirrors the remote tree. Each local path is the local parent
                    // path joined with the remote entry's name.
                    string localFilePath = Path.Combine(localParentPath, fileName);
                    if (!IsPathUnderDirectory(localParentPath, localFilePath))
                    {
                        log.Warn("忽略超出本地保存目录的远程文件: RemoteFilePath: {0}", remoteFilePath);
                        continue;
                    }
                    long length = file.Length;
                    JToken fileToken = new JObject();
                    fileToken["FileName"] = fileName;
                    fileToken["RemoteFilePath"] = remoteFilePath;
                    fileToken["LocalFilePath"] = localFilePath;
                    fileToken["IsDirectory"] = isDirectory;
                    fileToken["Length"] = length;
                    // A directory's entry is queued before its contents. When CreateChildTask
                    // meets the directory it creates the local folder before any file inside it is
                    // opened for writing.
                    fileQueue.Enqueue(fileToken);
                    if (file.IsDirectory)
                    {
                        JToken indexToken = GetFileListFrom(fileQueue, remoteFilePath, localFilePath);
                        if (indexToken == null)
                        {
                            continue;
                        }
                        // A failed nested listing marks the whole walk as failed and stops this
                        // level. The entries already queued stay in the queue.
                        bool isError = indexToken.Value<bool>("Error");
                        if (isError)
                        {
                            flag = true;
                            break;
                        }
                        // Directory entries get their own TotalSize. CreateChildTask uses it to
                        // skip creating local folders whose subtree holds no bytes.
                        long totalSize = indexToken.Value<long>("TotalSize");
                        fileToken["TotalSize"] = totalSize;
                        fileSize = fileSize + totalSize;
                    }
                    else
                    {
                        fileSize = fileSize + length;
                    }
                }
            } while (false);
            JToken resultToken = new JObject();
            resultToken["Error"] = flag;
            resultToken["TotalSize"] = fileSize;
            log.Debug("读取完成");
            return resultToken;
        }
        //判断路径是否位于指定目录之下
        private static bool IsPathUnderDirectory(string directoryPath, string path)
        {
            // Returns true only if path resolves to a location strictly inside directoryPath. Any
            // exception from path resolution, such as invalid characters, counts as outside.
            try
            {
                // The base gets exactly one trailing separator. Then C:\logs2\a.txt does not match
                // base C:\logs\, while C:\logs\a.txt does. The directory itself, C:\logs, does not
                // match either.
                string basePath = Path.GetFullPath(directoryPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                // The prefix test ignores case, which matches how Windows paths compare.
                return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Dequeues entries until it finds a file and wraps that file in a new child task.
        /// Directories are handled inline, by creating the local folder when it holds data, and the
        /// method then recurses to the next entry. It returns null when the queue is empty or a
        /// lookup fails, which OnChildTaskOver treats as the end of the run. The recursion goes one
        /// level deeper for each directory entry dequeued in a row.
        /// </summary>
        private ITTInstance CreateChildTask()
        {
            log.Debug("创建子任务...");
            ITTInstance childInstance = null;
            do
            {
                ITTInstance parnetInstance = __ParentTask as ITTInstance;
                if (parnetInstance == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }
                ITTSharedWorker sharedWorker = null;
                parnetInstance.TryGetObject("SharedWorker", out sharedWorker);
                if (sharedWorker == null)
                {
                    log.Error("无法获取共享任务");
                    break;
                }
                //获取需要下载的文件列表
                Queue<JToken> fileQueue = sharedWorker.GetResource<Queue<JToken>>("FileList");
                if (fileQueue == null)
                {
                    log.Error("无法获取需要下载的文件的队列");
                    break;
                }
                //无法获取时表示已经下载完所有文件或目录
                if (fileQueue.Count < 1)
                {
                    // An empty queue is the normal end of the chain, not an error.
                    log.Debug("已经没有需要下载的文件了");
                    break;
                }
                //文件队列先进先出策略
                JToken fileToken = fileQueue.Dequeue();
                if (fileToken == null)
                {
                    log.Error("无法获取需要下一个需要下载的文件或文件夹");
                    break;
                }
                // Directory entries never become child tasks. Only their local folder is created
                // here.
                bool isDirectory = fileToken.Value<bool>("IsDirectory");
                if (isDirectory)
                {
                    long totalSize = fileToken.Value<long>("TotalSize");
                    // With TotalSize 0 no local folder is created, so empty remote folders are not
                    // mirrored locally.
                    if (totalSize < 1)//如果该文件夹没有任何文件
                    {
                        string remoteDirectoryPath = fileToken.Value<string>("RemoteFilePath");
                        log.Debug("该远程目录中没有需要下载的文件或文件夹: RemoteDirectoryPath: {0}", remoteDirectoryPath);
                    }
                    else
                    {
                        //获取本地目录路径
                        string localDirectoryPath = fileToken.Value<string>("LocalFilePath");
                        // A failed CreateDirectory is only logged. The walk continues to the next
                        // entry, and the file's own stream open will then fail in OpenFileStream.
                        if (!string.IsNullOrEmpty(localDirectoryPath) && !Directory.Exists(localDirectoryPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(localDirectoryPath);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法创建目录: DirectoryPath: {0}", localDirectoryPath);
                            }
                        }
                    }
                    //目录本身不需要下载，继续创建下一个子任务
                    childInstance = CreateChildTask();
                }
                else
                {
                    //创建实例对象
                    ITTInstance newInstance = new TTInstanceImpl();
                    //创建超时检查任务
                    ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
                    // The timeout checker starts disabled. BeginDownloadFile turns on the child's
                    // check flag only after the transfer has actually begun.
                    timeoutChecker.Enable = false;
                    timeoutChecker.IsError = false;
                    timeoutChecker.BackWait = false;
                    timeoutChecker.Total = 1200;
                    newInstance.AddObject(timeoutChecker);
                    //创建父任务引用，用来引用父任务
                    ITTParentWorker parentWorker = new TTParentWorkerImpl();
                    // The parent worker links the child to the parent task and its shared worker,
                    // which TTParentHelper.GetSharedResource uses. It also hands over
                    // OnChildTaskOver as the callback for when this child finishes.
                    parentWorker.Task = parnetInstance;
                    parentWorker.SharedWorker = sharedWorker;
                    parentWorker.OnChildTaskOver = OnChildTaskOver;
                    newInstance.AddObject(parentWorker);
                    //创建主线程任务，用来创建UI
                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    newInstance.AddObject(mainWorker);
                    //获取资源任务，用来存储文件相关信息
                    ITTResourceWorker resourceWorker = null;
                    // The resource worker is not added here; it is looked up from the new
                    // instance. If it is absent, the dequeued file is dropped and null is
                    // returned.
                    newInstance.TryGetObject("ResourceWorker", out resourceWorker);
                    if (resourceWorker == null)
                    {
                        log.Error("无法获取子任务的资源任务");
                        break;
                    }
                    // The file entry is the child's only own resource. OpenFileStream,
                    // BeginDownloadFile and OnDownloadCompleted all read it from here.
                    resourceWorker.AddResource("File", new TTManagedResourceImpl<JToken>(fileToken));
                    childInstance = newInstance;
                }
            } while (false);
            log.Debug("子任务创建完成");
            return childInstance;
        }
        /// <summary>
        /// Release callback for a download stream. Flush and Dispose are wrapped separately, so a
        /// failed flush still closes the file, and errors are logged rather than thrown.
        /// </summary>
        private void DisposeFileStream(FileStream param)
        {
            if (param == null)
            {
                return;
            }
            try
            {
                param.Flush();
            }
            catch (Exception ex)
            {
                log.Error(ex, "刷新文件流缓冲时发生错误");
            }
            try
            {
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功释放文件流");
            }
        }
        //打开文件流
        private FileStream OpenFileStream()
        {
            // Opens the write stream for the current child's file and registers it on the child's
            // resource worker with DisposeFileStream as its release callback. It returns null on
            // any failure, and the caller then marks the child Error.
            log.Debug("打开文件流...");
            FileStream fileStream = null;
            do
            {
                //获取当前的正在执行的子任务
                ITTInstance childInstance = TTSubHelper.GetSubInstance(__ParentTask);
                // The current child is found through the parent, so this only works while the new
                // child is the parent's active sub instance.
                if (childInstance == null)
                {
                    log.Error("无法获取当前正在执行的子任务");
                    break;
                }
                //获取当前子任务的资源
                ITTResourceWorker resourceWorker = null;
                childInstance.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }
                JToken fileToken = resourceWorker.GetResource<JToken>("File");
                if (fileToken == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }
                string localFilePath = fileToken.Value<string>("LocalFilePath");
                if (string.IsNullOrEmpty(localFilePath))
                {
                    log.Error("无法获取文件的本地存储路径");
                    break;
                }
                // File.OpenWrite does not truncate an existing file. Deleting it first stops a
                // shorter new download from leaving old bytes at the end.
                if (File.Exists(localFilePath))
                {
                    try
                    {
                        File.Delete(localFilePath);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "文件删除失败: FilePath: {0}", localFilePath);
                    }
                }
                try
                {
                    // Any failure here leaves fileStream null and the child gets no FileStream
                    // resource.
                    fileStream = File.OpenWrite(localFilePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法打开文件: FilePath: {0}", localFilePath);
                    DisposeFileStream(fileStream);
                    break;
                }
                // The stream is registered on the child with DisposeFileStream as its release
                // routine. BeginDownloadFile looks it up here and passes it to the download.
                resourceWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(fileStream, DisposeFileStream));
            } while (false);
            log.Debug("文件流打开完成");
            return fileStream;
        }
        //开始下载文件
        private IAsyncResult BeginDownloadFile()
        {
            // Starts the asynchronous SFTP download of the current child's remote file into its
            // stream. It returns the IAsyncResult, or null when something is missing or the start
            // throws. The call does not wait for the transfer.
            log.Debug("开始下载文件...");
            IAsyncResult asyncResult = null;
            do
            {
                //获取当前正在执行的子任务
                ITTInstance childInstance = TTSubHelper.GetSubInstance(__ParentTask);
                if (childInstance == null)
                {
                    log.Error("无法获取正在执行的子任务");
                    break;
                }
                //获取资源任务
                ITTResourceWorker resourceWorker = null;
                childInstance.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }
                //获取远程设备文件路径
                JToken fileToken = resourceWorker.GetResource<JToken>("File");
                if (fileToken == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }
                string remoteFilePath = fileToken.Value<string>("RemoteFilePath");
                if (string.IsNullOrEmpty(remoteFilePath))
                {
                    log.Error("无法获取需要下载的文件的远程设备文件路径");
                    break;
                }
                //获取文件流
                FileStream fileStream = resourceWorker.GetResource<FileStream>("FileStream");
                if (fileStream == null)
                {
                    log.Error("无法获取文件流");
                    break;
                }
                //获取SFTP客户端
                SftpClient sftpCient = TTParentHelper.GetSharedResource<SftpClient>(childInstance, "SftpClient");
                // The client is read through the child's parent link from the parent's shared
                // worker, because the child has no client of its own.
                if (sftpCient == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }
                // SSH.NET invokes OnDownloadProgress with the bytes written so far and
                // OnDownloadCompleted when the transfer ends. The child is passed as the async
                // state so the completion handler can find it.
                try
                {
                    //首先初始化一个异步任务，任务内部保存当前子任务的引用，onCompleted和OnProgress通过这个引用找到相关信息进行更新
                    asyncResult = sftpCient.BeginDownloadFile(remoteFilePath, fileStream, OnDownloadCompleted, childInstance, OnDownloadProgress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功开始文件下载任务");
                    break;
                }
                // The handle is stored on the child, and the child's check flag is set true only
                // after the download has begun.
                resourceWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(asyncResult));
                // A failed start leaves the child's check flag off and the parent page not
                // cancellable.
                TTCheckHelper.UpdateEnable(childInstance, true);
                TTUIHelper.UpdateCanCancel(__ParentTask, true);
            } while (false);
            return asyncResult;
        }
        //文件下载任务完成事件
        private void OnDownloadCompleted(IAsyncResult param)
        {
            // Completion callback for one file. EndDownloadFile rethrows any transfer error, which
            // marks the child Error. On success the file entry is pushed onto the finished stack
            // for progress, and the child is stopped. Cancelling is switched off again before
            // anything else, once the handler runs on the thread that handles the end.
            log.Debug("文件下载完成...");
            // SSH.NET can end a short download on the thread that began it, before BeginDownloadFile
            // returns: that thread holds the child's lock, which lets it in again, so the child would
            // stop (and its resources go) under the running start. The end is then handled on a
            // thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnDownloadCompleted))
            {
                return;
            }
            // Cancel is disabled even when the handler bails out below, so the page is never left
            // cancellable between files.
            TTUIHelper.UpdateCanCancel(__ParentTask, false);
            if (param == null)
            {
                log.Error("无法获取文件下载任务");
                return;
            }
            // The child comes from the async state set in BeginDownloadFile, not from the parent's
            // current sub instance.
            ITTInstance childInstance = param.AsyncState as ITTInstance;
            if (childInstance == null)
            {
                log.Error("无法获取子任务");
                return;
            }
            SftpClient sftpClient = TTParentHelper.GetSharedResource<SftpClient>(childInstance, "SftpClient");
            if (sftpClient == null)
            {
                log.Error("无法获取SFTP客户端");
                childInstance.UpdateStatus("Error");
                return;
            }
            try
            {
                // This finishes the asynchronous call and surfaces any exception from the
                // transfer.
                sftpClient.EndDownloadFile(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "文件下载失败");
                childInstance.UpdateStatus("Error");
                return;
            }
            JToken fileToken = TTResourceHelper.GetResource<JToken>(childInstance, "File");
            if (fileToken == null)
            {
                log.Error("无法获取子任务要下载的文件");
                return;
            }
            Stack<JToken> fileStack = TTParentHelper.GetSharedResource<Stack<JToken>>(childInstance, "FileStack");
            if (fileStack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }
            object fileStackLocker = TTParentHelper.GetSharedResource<object>(childInstance, "FileStackLocker");
            if (fileStackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }
            // The push happens under the same lock that OnDownloadProgress holds while summing the
            // stack, so the sum never runs during a push.
            lock (fileStackLocker)
            {
                fileStack.Push(fileToken);
            }
            //让这个文件所从属的任务停止
            // The download began under the child's lock: a small file can end before the child's
            // resources are stored, so the child stops once that lock is free.
            lock (TTLockHelper.GetTaskLock(childInstance) ?? new object())
            {
                childInstance.UpdateStatus("Stop");
            }
        }
        //文件下载进度条事件
        private void OnDownloadProgress(ulong param)
        {
            // Converts SSH.NET's byte count for the current file into overall progress. Progress
            // is the sizes of files already finished plus this file's count, divided by the total
            // from GetFileList.
            log.Debug("更新任务进度...");
            // The current child is looked up through the parent, which relies on files being
            // downloaded one at a time.
            ITTInstance childInstance = TTSubHelper.GetSubInstance(__ParentTask);
            if (childInstance == null)
            {
                log.Error("无法获取当前正在执行的子任务");
                return;
            }
            Stack<JToken> fileStack = TTParentHelper.GetSharedResource<Stack<JToken>>(childInstance, "FileStack");
            if (fileStack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }
            object fileStackLocker = TTParentHelper.GetSharedResource<object>(childInstance, "FileStackLocker");
            if (fileStackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }
            float progress = 0;
            lock (fileStackLocker)
            {
                double totalSize = 0;
                // The stack holds only files, since directories never become children, so summing
                // Length counts each finished file once.
                foreach (JToken token in fileStack)
                {
                    long length = token.Value<long>("Length");
                    totalSize = totalSize + length;
                }
                // Example: finished files of 100 and 300 bytes, 50 bytes of the current file and a
                // TotalSize of 900 give (100 + 300 + 50) / 900 = 0.5.
                totalSize = totalSize + param;
                long fileTotalSize = TTParentHelper.GetSharedResource<long>(childInstance, "TotalSize");
                // TotalSize is only stored when the total is at least 1, and children only exist
                // in that case, so the divisor is not zero.
                double percent = totalSize / Convert.ToDouble(fileTotalSize);
                progress = (float)percent;
            }
            // The UI update happens outside the stack lock, so the lock is only held for the sum.
            TTUIHelper.UpdateProgress(__ParentTask, progress);
        }
        //子任务完成事件
        private void OnChildTaskOver(object param)
        {
            // Advances the chain. GetDeviceLog calls it with the parent to start the first file,
            // and it is also handed to each file child's parent worker as its callback. A null
            // next child marks the instance passed in as Succeed. Otherwise the next child is run,
            // and its stream is opened and its download started while the child's lock is held. A
            // failed start marks that child Error.
            log.Debug("子任务完成事件...");
            ITTInstance childInstance = param as ITTInstance;
            if (childInstance == null)
            {
                log.Error("无法获取当前正在执行的父任务");
                return;
            }
            //创建下一个子任务并执行
            ITTInstance newChildInstance = CreateChildTask();
            //没有子任务，所有文件都已经下载完成
            if (newChildInstance == null)
            {
                // Reaching here means the queue is empty. The folder prompt needs a LocalRootPath
                // resource on the instance passed in, and that resource is stored on the parent in
                // GetDeviceLog.
                log.Debug("所有下载任务已完成");
                string directionPath = TTResourceHelper.GetResource<string>(childInstance, "LocalRootPath");
                childInstance.UpdateStatus("Succeed");
                if (!string.IsNullOrEmpty(directionPath))
                {
                    // The callback may run on a worker thread, so BeginInvoke moves the question
                    // dialog onto the GUI thread. The dialog is owned by the top of the GUI stack.
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                    {
                        string caption = LanguageHelper.Translate("${P600.MessageType.Question}");
                        string message = LanguageHelper.Translate("${P600.Remoter.Device.Log.OpenFileIndex}");
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            try
                            {
                                // The path is quoted so that folders with spaces still reach
                                // Explorer as one argument.
                                Process.Start("explorer.exe", "\"" + directionPath + "\"");
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法打开日志保存路径");
                            }
                        }
                    }));
                }
            }
            else
            {
                //子任务开始执行
                newChildInstance.Run();
                // If no lock exists, the child that was just run is shut down instead of being
                // left running with no file.
                object taskLock = TTLockHelper.GetTaskLock(newChildInstance);
                if (taskLock == null)
                {
                    log.Error("无法获取子任务的锁");
                    newChildInstance.Shutdown();
                    return;
                }
                // flag stays true unless both the stream and the download start succeed, so any
                // failure in between marks the child Error.
                bool flag = true;
                lock (taskLock)
                {
                    //打开即将下载的文件对应的文件流，因为任务是一个一个执行的，所以此时不会引发线程安全问题
                    FileStream fileStream = OpenFileStream();
                    if (fileStream != null)
                    {
                        //开始执行异步下载文件的任务，并且保存该异步任务的引用，该函数是非阻塞的
                        IAsyncResult asyncResult = BeginDownloadFile();
                        if (asyncResult != null)
                        {
                            flag = false;
                        }
                    }
                    //该任务无法开始--该任务因为某些原因未能成功开始
                    if (flag)
                    {
                        // The Error status is set while the child's lock is still held, in the
                        // same critical section as the failed start.
                        newChildInstance.UpdateStatus("Error");
                    }
                }
            }
        }
        /// <summary>
        /// Guards creating and clearing __ParentTask, so only one parent exists at a time.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// One NLog logger is shared by all instances of the class.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
