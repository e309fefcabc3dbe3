/*
 * Downloads a device's whole log directory over SFTP into a local folder, as one parent task that
 * is shown in the UI and runs one child task per file. GetDeviceLog checks its parameters, creates
 * the only parent task, and stores the local root and IP address on it. It then asks the device
 * over SNMP for the remote log root, opens an SFTP connection, and walks the remote tree into a
 * queue while adding up the sizes. Each step stores its result on the parent's resource worker and
 * shared store, and the later steps read it back through __ParentTask, so the steps must run in
 * that order. OnChildTaskOver takes the next queued entry, starts an asynchronous download in a
 * child task, and when the queue is empty reports success and offers to open the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered as the ICI610DeviceLogRemoter app service. The two AppResource fields are used
    /// only when the last download finishes, to build and show the prompt that offers to open the
    /// local folder.
    /// </summary>
    [AppService(Name = "CI610DeviceLogRemoter", Type = typeof(ICI610DeviceLogRemoter))]
    public class CI610DeviceLogRemoterImpl : ICI610DeviceLogRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Translates the caption and the text of the final yes/no prompt in OnChildTaskOver.
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// RootGUI marshals the final prompt onto the UI thread, and Peek supplies the window that
        /// owns the prompt.
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// Holds the one parent task that is running. GetParentTask sets it and OnParentTaskOver
        /// clears it; while it is set, a new GetDeviceLog call gets no task and returns. Every
        /// other helper reads it without taking a lock.
        /// </summary>
        private Object __ParentTask;

        /// <summary>
        /// Guards the creation and clearing of __ParentTask. The local variable of the same name in
        /// GetDeviceLog is the task's own lock, not this object.
        /// </summary>
        private Object lockObj = new Object();

        /// <summary>
        /// 获取设备日志
        /// </summary>
        /// <param name="param">参数</param>
        public void GetDeviceLog(JToken param)
        {
            log.Debug("获取CI610设备日志...");

            // A null parameter returns before any task is created, and nothing is logged.
            if (param == null)
            {
                return;
            }

            // Value<string> gives null for a missing key, so a missing key and an empty string
            // both end the call here.
            string directionPath = param.Value<string>("DirectoryPath");
            if (string.IsNullOrEmpty(directionPath))
            {
                log.Error("无法获取本地日志文件保存目录路径");
                return;
            }

            string ipaddress = param.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipaddress))
            {
                log.Error("无法获取远程设备IP地址");
                return;
            }

            // Null means a parent task is already running, so a second request made during a
            // download does nothing.
            ITTInstance parentTask = GetParentTask();
            if (parentTask == null)
            {
                log.Debug("无法获取父任务");
                return;
            }
            
            // The task is run before its lock is fetched. If the task has no lock, it is shut down
            // instead of being left running with no setup.
            parentTask.Run();
            
            Object lockObj = TTLockHelper.GetTaskLock(parentTask);
            if (lockObj == null)
            {
                log.Error("无法获取父任务的锁");
                parentTask.Shutdown();
                return;
            }

            // The setup runs under the parent's own lock. The do/while(false) lets every failed
            // step break out to the single Failed status below.
            lock (lockObj)
            {
                bool error = true;

                do
                {
                    ITTResourceWorker resourceWorker = null;
                    parentTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                    if (resourceWorker == null)
                    {
                        log.Error("无法获取资源任务");
                        break;
                    }
                    // GetLogRootPath, GetSftpClient and GetFileList read these two resources back,
                    // so they must be added before those calls. OnChildTaskOver also reads
                    // LocalRootPath at the end.
                    resourceWorker.AddResource("LocalRootPath", new TTManagedResourceImpl<string>(directionPath));
                    resourceWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipaddress));
                
                    // The order matters: this call stores RemoteRootPath and the next one stores
                    // SftpClient, and GetFileList needs both.
                    string remoteDirectionPath = GetLogRootPath();
                    if (string.IsNullOrEmpty(remoteDirectionPath))
                    {
                        break;
                    }

                    SftpClient ftpClient = GetSftpClient();
                    if (ftpClient == null)
                    {
                        break;
                    }

                    // GetFileList builds a JObject with Error and TotalSize on every path, so the
                    // outcome is read from Error rather than from null.
                    JToken fileList = GetFileList();
                    if (fileList == null)
                    {
                        break;
                    }

                    bool err = fileList.Value<bool>("Error");
                    if (err)
                    {
                        break;
                    }
                    
                    // From here on the listing has succeeded, so no later break sets the Failed
                    // status.
                    error = false;

                    long total = fileList.Value<long>("TotalSize");
                    // Zero bytes means nothing to download, so the task ends at once with a
                    // "Succeed" status.
                    if (total < 1)
                    {
                        parentTask.UpdateStatus("Succeed");
                        break;
                    }

                    // The first download is started by calling the same handler that runs after
                    // each finished file, with the parent task as its argument.
                    OnChildTaskOver(parentTask);

                } while (false);

                // Reached with error still true only when a step before the listing check broke
                // out.
                if (error)
                {
                    parentTask.UpdateStatus("Failed");
                }
            }

            log.Debug("正在获取设备日志");
        }

        /// <summary>
        /// 父任务结束事件
        /// </summary>
        private void OnParentTaskOver()
        {
            // This runs as the singleton worker's OnDispose. Clearing the field lets the next
            // GetDeviceLog create a new parent task.
            lock (lockObj)
            {
                __ParentTask = null;
            }
        }

        /// <summary>
        /// 获取父任务
        /// </summary>
        /// <returns>创建任务</returns>
        private ITTInstance GetParentTask()
        {
            log.Debug("获取创建父任务...");
            
            ITTInstance task = null;

            // The null check and the assignment happen under one lock, so two callers on different
            // threads cannot both create a task.
            lock(lockObj)
            {
                if(__ParentTask != null)
                {
                    log.Error("已经有正在执行的父任务...");
                }
                else
                {
                    task = new TTInstanceImpl();

                    ITTUIWorker uiWorker = new TTUIWorkerImpl();
                    // The page is built by the UI worker when it needs it. It starts with
                    // CanCancel false, and BeginDownloadFile turns cancel on through
                    // TTUIHelper.UpdateCanCancel once a download has begun.
                    uiWorker.OnCreateUI = () => {
                        DeviceLogTaskPage page = new DeviceLogTaskPage();
                        page.CanCancel = false;
                        return page;
                    };
                    task.AddObject(uiWorker);

                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    task.AddObject(mainWorker);

                    ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
                    // Ties the lifetime of __ParentTask to this task, so the field is cleared when
                    // the task is disposed.
                    singletonWorker.OnDispose = OnParentTaskOver;
                    task.AddObject(singletonWorker);

                    // Child tasks reach the parent's shared resources (client, queue, stack,
                    // total) through this worker. CreateChildTask looks it up by the name
                    // "SharedWorker".
                    ITTSharedWorker sharedWorker = new TTSharedWorkerImpl();
                    task.AddObject(sharedWorker);

                    __ParentTask = task;
                }
            }

            log.Debug("父任务创建完成");

            return task;
        }

        /// <summary>
        /// 获取日志文件存储路径
        /// </summary>
        /// <returns>日志文件存储路径</returns>
        private string GetLogRootPath()
        {
            log.Debug("获取远程设备日志存储目录路径...");

            string directionPath = null;

            do
            {
                // Reads __ParentTask without lockObj. It relies on GetDeviceLog having just
                // created the task.
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }

                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }

                // The IP comes from the resource that GetDeviceLog stored, not from the request.
                string remoteAddress = resourceWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(remoteAddress))
                {
                    log.Error("无法获取远程设备IP地址字符串");
                    break;
                }

                IPAddress remoteIP = null;
                try
                {
                    // IPAddress.Parse accepts only a literal address, so a host name fails here
                    // and the run ends with Failed.
                    remoteIP = IPAddress.Parse(remoteAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", remoteAddress);
                    break;
                }

                IList<Variable> variableList = null;
                try
                {
                    // An SNMP v2 GET for a single variable on UDP port 161, using the community
                    // string from SNMPSettings and a timeout of 3000 milliseconds. A timeout or
                    // any other error is caught below.
                    variableList = Messenger.Get(VersionCode.V2, new IPEndPoint(remoteIP, 161),
                            new OctetString(SNMPSettings.Community),
                            new List<Variable>
                            {
                                new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.2"))
                            }, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法获取远程设备日志存储地址");
                    break;
                }

                // An empty reply, a null variable, missing data or a value that is not an
                // OctetString each returns null without a log line. GetDeviceLog then marks the
                // run Failed.
                if (variableList == null)
                {
                    break;
                }

                if (variableList.Count < 1)
                {
                    break;
                }

                Variable variable = variableList[0];
                if (variable == null)
                {
                    break;
                }

                ISnmpData data = variable.Data;
                if (data == null)
                {
                    break;
                }

                SnmpType type = data.TypeCode;
                if (type != SnmpType.OctetString)
                {
                    break;
                }

                OctetString octetString = data as OctetString;
                if (octetString == null)
                {
                    break;
                }

                // The string value is decoded as UTF-8 to give the remote directory path.
                directionPath = octetString.ToString(System.Text.Encoding.UTF8);
                if (string.IsNullOrEmpty(directionPath))
                {
                    log.Error("无法获取远程设备日志存储目录路径");
                    break;
                }

                // Stored in two places: on the resource worker, where GetFileList reads it, and in
                // the shared store for the child tasks.
                resourceWorker.AddResource("RemoteRootPath", new TTManagedResourceImpl<string>(directionPath));

                TTSharedHelper.AddResource(__ParentTask, "RemoteRootPath", directionPath);

            } while (false);

            return directionPath;
        }

        /// <summary>
        /// 释放SFTP客户端资源
        /// </summary>
        /// <param name="param">SFTP客户端</param>
        private void DisposeSftpClient(SftpClient param)
        {
            // This is the release callback for the SftpClient resource, so it must accept null and
            // must not throw.
            if (param == null)
            {
                return;
            }
            // Disconnects only while connected. A failed disconnect is logged and Dispose is still
            // tried, so the client is always disposed when it is not null.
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
        /// 获取FTP客户端
        /// </summary>
        /// <returns>FTP客户端</returns>
        private SftpClient GetSftpClient()
        {
            log.Debug("打开SFTP客户端...");

            SftpClient ftp = null;

            do
            {
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }

                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                
                // The host is the same IP string that GetDeviceLog stored, and SSH uses the
                // standard port 22 with a fixed user name and password.
                string remoteAddress = resourceWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(remoteAddress))
                {
                    log.Error("无法获取远程设备IP地址");
                    break;
                }

                try
                {
                    ftp = new SftpClient(remoteAddress, 22, "<sftp-user>", "<sftp-password>");
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开SFTP客户端");
                    DisposeSftpClient(ftp);
                    ftp = null;
                    break;
                }

                try
                {
                    ftp.Connect();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开FTP连接");
                    DisposeSftpClient(ftp);
                    ftp = null;
                }

                log.Debug("添加SFTP客户端资源");
                // DisposeSftpClient is registered as the release for this resource, so the
                // resource worker closes the connection. The shared copy is what the child tasks
                // get through TTParentHelper.GetSharedResource.
                resourceWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(ftp, DisposeSftpClient));
                
                TTSharedHelper.AddResource(__ParentTask, "SftpClient", ftp);

            } while (false);
            
            log.Debug("完成打开SFTP客户端");

            return ftp;
        }

        /// <summary>
        /// 释放下载文件队列
        /// </summary>
        /// <param name="param">下载文件队列</param>
        private void DisposeFileQueue(Queue<JToken> param)
        {
            if (param == null) 
            {
                return;
            }

            // Release callback for the FileList resource. It empties any entries that were never
            // downloaded.
            if (param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }

        /// <summary>
        /// 释放下载文件栈
        /// </summary>
        /// <param name="param">下载的文件栈</param>
        private void DisposeFileStack(Stack<JToken> param)
        {
            if (param == null) 
            {
                return;
            }

            // Release callback for the FileStack resource. It empties the list of finished files.
            if (param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }

        /// <summary>
        /// 获取文件列表
        /// </summary>
        private JToken GetFileList()
        {
            log.Debug("获取要下载的文件列表...");

            bool error = true;
            long totalSize = 0;

            do
            {
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }

                ITTResourceWorker resourceWorker = null;
                parentTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }

                // Needs RemoteRootPath from GetLogRootPath and LocalRootPath from GetDeviceLog.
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

                // The queue is filled by the recursive walk. It is kept only when the total size
                // is above zero.
                Queue<JToken> fileQueue = new Queue<JToken>();
                JToken queryResult = GetFileListFrom(fileQueue, remoteRootPath, localRootPath);
                if (queryResult == null)
                {
                    break;
                }

                bool err = queryResult.Value<bool>("Error");
                if (err)
                {
                    break;
                }

                // The listing has succeeded, even when the total is zero. In that case nothing is
                // registered and GetDeviceLog marks the run Succeed without starting a download.
                error = false;

                totalSize = queryResult.Value<long>("TotalSize");
                if (totalSize < 1)
                {
                    break;
                }

                // The stack collects the file tokens whose download has finished, and
                // OnDownloadProgress adds up their lengths. The locker object serializes the push
                // in OnDownloadCompleted against that sum.
                Stack<JToken> fileStack = new Stack<JToken>();
                Object fileStackLocker = new Object();

                resourceWorker.AddResource("FileList", new TTUnmanagedResourceImpl<Queue<JToken>>(fileQueue, DisposeFileQueue));
                resourceWorker.AddResource("FileStack", new TTUnmanagedResourceImpl<Stack<JToken>>(fileStack, DisposeFileStack));
                resourceWorker.AddResource("FileStackLocker", new TTManagedResourceImpl<Object>(fileStackLocker));
                // The total is stored as a long, and OnDownloadProgress divides by it. It is only
                // ever stored when it is at least 1.
                resourceWorker.AddResource("TotalSize", new TTManagedResourceImpl<long>(totalSize));

                // CreateChildTask reads FileList from the shared store, and the child tasks read
                // FileStack, FileStackLocker and TotalSize through their parent worker.
                TTSharedHelper.AddResource(__ParentTask, "FileList", fileQueue);
                TTSharedHelper.AddResource(__ParentTask, "TotalSize", totalSize);
                TTSharedHelper.AddResource(__ParentTask, "FileStack", fileStack);
                TTSharedHelper.AddResource(__ParentTask, "FileStackLocker", fileStackLocker);

            } while (false);

            JToken result = new JObject();
            result["Error"] = error;
            result["TotalSize"] = totalSize;

            return result;
        }

        /// <summary>
        /// 从远程设备中查询一个目录下的文件列表
        /// </summary>
        /// <param name="fileQueue">文件队列</param>
        /// <param name="remoteDirectoryPath">远程设备目录路径</param>
        /// <param name="localParentPath">本地父目录路径</param>
        /// <returns>查询结果</returns>
        /// <remarks>
        /// 查询出远程设备指定目录下的文件列表
        /// 如果该目录下存在子目录，会递归子目录，遍历子目录中的文件列表
        /// 把获取到的每个文件或目录添加到下载的文件列表队列中
        /// 文件的添加顺序为：文件所在目录，某一个目录的第一级子目录，该子目录中存在子目录，依次递归下去，一直到最后一个目录
        /// </remarks>
        private JToken GetFileListFrom(Queue<JToken> fileQueue, string remoteDirectoryPath, string localParentPath)
        {
            log.Debug("读取远程设备的文件列表...");

            bool error = true;
            long totalSize = 0;

            do
            {
                if (string.IsNullOrEmpty(remoteDirectoryPath))
                {
                    log.Error("无法获取要读取的远程设备目录路径");
                    break;
                }

                // The client comes from the parent's resources, so GetSftpClient must have run
                // first.
                SftpClient ftpClient = TTResourceHelper.GetResource<SftpClient>(__ParentTask, "SftpClient");
                if (ftpClient == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }

                IEnumerable<ISftpFile> fileList = null;
                try
                {
                    fileList = ftpClient.ListDirectory(remoteDirectoryPath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法枚举远程设备文件列表: RemoteDirectionPath: {0}", remoteDirectoryPath);
                    break;
                }

                // Only a listing that threw counts as an error. A null result is treated as an
                // empty directory and gives a total of 0.
                error = false;

                if (fileList == null)
                {
                    log.Warn("当前远程设备目录路径中没有文件和目录: RemoteDirectoryPath: {0}", remoteDirectoryPath);
                    break;
                }

                foreach (var file in fileList)
                {
                    string name = file.Name;
                    bool isDirectory = file.IsDirectory;
                    if (isDirectory)
                    {
                        // "." and ".." are skipped, because recursing into them would list the
                        // same directory or its parent again.
                        if (name == ".")
                        {
                            continue;
                        }
                        if (name == "..")
                        {
                            continue;
                        }
                    }

                    string remotePath = file.FullName;
                    // A name that is rooted or that climbs upward resolves outside the parent. For
                    // example, "..\x" under C:\logs resolves to C:\x. Such an entry is left out of
                    // both the queue and the total.
                    string localPath = Path.Combine(localParentPath, name);
                    if (!IsInsideDirectory(localParentPath, localPath))
                    {
                        log.Warn("远程文件名不在本地目录内，已跳过: FileName: {0}", name);
                        continue;
                    }
                    // A directory's own Length is stored but never added to the total. Only file
                    // lengths and subdirectory totals are added.
                    long length = file.Length;

                    JToken fileToken = new JObject();
                    fileToken["FileName"] = name;
                    fileToken["RemoteFilePath"] = remotePath;
                    fileToken["LocalFilePath"] = localPath;
                    fileToken["IsDirectory"] = isDirectory;
                    fileToken["Length"] = length;

                    // Each entry is queued before its contents. A directory therefore comes before
                    // its files, and CreateChildTask creates the local folder before any file
                    // inside it is opened.
                    fileQueue.Enqueue(fileToken);

                    if (file.IsDirectory)
                    {
                        JToken queryResult = GetFileListFrom(fileQueue, remotePath, localPath);
                        // The recursive call always returns an object, so this check always
                        // passes. An error further down stops this loop and marks this level as
                        // failed as well.
                        if (queryResult != null)
                        {
                            bool err = queryResult.Value<bool>("Error");
                            if (err)
                            {
                                error = true;
                                break;
                            }

                            long size = queryResult.Value<long>("TotalSize");
                            // Only directory tokens get TotalSize. For example, if sub holds b.log
                            // (5 bytes) and the root also holds a.log (10 bytes), sub gets 5 and
                            // the root reports 15.
                            fileToken["TotalSize"] = size;

                            totalSize += size;
                        }
                    }
                    else
                    {
                        totalSize += length;
                    }
                }

            } while (false);

            JToken result = new JObject();
            result["Error"] = error;
            result["TotalSize"] = totalSize;

            log.Debug("读取完成");

            return result;
        }

        /// <summary>
        /// 判断路径是否位于指定目录之内
        /// </summary>
        /// <param name="parentPath">父目录路径</param>
        /// <param name="childPath">要检查的路径</param>
        /// <returns>是否位于父目录之内</returns>
        private static bool IsInsideDirectory(string parentPath, string childPath)
        {
            try
            {
                // The trailing separators are trimmed and exactly one is added back. This way
                // C:\logs does not match C:\logs2\a, and the parent path itself does not count as
                // inside.
                string parent = Path.GetFullPath(parentPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string child = Path.GetFullPath(childPath);
                // The comparison is ordinal and ignores case, as Windows paths compare.
                return child.StartsWith(parent, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // GetFullPath throws on malformed paths. Such a path is logged and treated as
                // outside.
                log.Error(ex, "路径不合法: Path: {0}", childPath);
                return false;
            }
        }

        /// <summary>
        /// 创建子任务
        /// </summary>
        /// <returns>创建的子任务</returns>
        private ITTInstance CreateChildTask()
        {
            log.Debug("创建子任务...");
            
            ITTInstance childTask = null;

            do
            {
                ITTInstance parentTask = __ParentTask as ITTInstance;
                if (parentTask == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }

                ITTSharedWorker sharedWorker = null;
                parentTask.TryGetObject<ITTSharedWorker>("SharedWorker", out sharedWorker);
                if (sharedWorker == null)
                {
                    log.Error("无法获取共享任务");
                    break;
                }

                // Taken from the shared store that GetFileList filled. Each call removes one
                // entry.
                Queue<JToken> fileQueue = sharedWorker.GetResource<Queue<JToken>>("FileList");
                if (fileQueue == null)
                {
                    log.Error("无法获取需要下载的文件的队列");
                    break;
                }

                // An empty queue returns null, which OnChildTaskOver treats as the end of all
                // downloads.
                if (fileQueue.Count < 1)
                {
                    log.Debug("已经没有需要下载的文件了");
                    break;
                }

                JToken fileObject = fileQueue.Dequeue();
                if (fileObject == null)
                {
                    log.Error("无法获取需要下一个需要下载的文件或文件夹");
                    break;
                }

                bool isDirectory = fileObject.Value<bool>("IsDirectory");
                if (isDirectory)
                {
                    // A local folder is created only for a directory that holds at least one byte.
                    // Empty remote directories get no local folder.
                    long totalSize = fileObject.Value<long>("TotalSize");
                    if (totalSize < 1)
                    {
                        string remoteDirectoryPath = fileObject.Value<string>("RemoteFilePath");
                        log.Debug("该远程目录中没有需要下载的文件或文件夹: RemoteDirectoryPath: {0}", remoteDirectoryPath);
                    }
                    else
                    {
                        string localFilePath = fileObject.Value<string>("LocalFilePath");
                        if (!string.IsNullOrEmpty(localFilePath))
                        {
                            if (!Directory.Exists(localFilePath))
                            {
                                try
                                {
                                    // A failure to create the folder is logged and the walk goes
                                    // on. The files inside it will then fail when their streams
                                    // are opened.
                                    Directory.CreateDirectory(localFilePath);
                                }
                                catch (Exception ex)
                                {
                                    log.Error(ex, "无法创建目录: DirectoryPath: {0}", localFilePath);
                                }
                            }
                        }
                    }

                    // A directory never becomes a child task: the method calls itself to take the
                    // next entry. The depth of this recursion grows with the number of directory
                    // entries queued in a row.
                    childTask = CreateChildTask();
                }
                else
                {
                    ITTInstance task = new TTInstanceImpl();
                    ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
                    // The timeout check starts out disabled. BeginDownloadFile calls
                    // TTCheckHelper.UpdateEnable(childTask, true) only once the download has
                    // begun.
                    timeoutChecker.Enable = false;
                    timeoutChecker.IsError = false;
                    timeoutChecker.BackWait = false;
                    timeoutChecker.Total = 1200;
                    task.AddObject(timeoutChecker);

                    ITTParentWorker parentTaskWorker = new TTParentWorkerImpl();
                    parentTaskWorker.Task = parentTask;
                    parentTaskWorker.SharedWorker = sharedWorker;
                    // OnChildTaskOver casts its argument to the parent task, so this worker has to
                    // pass the parent, just as GetDeviceLog does when it starts the first
                    // download.
                    parentTaskWorker.OnChildTaskOver = OnChildTaskOver;
                    task.AddObject(parentTaskWorker);

                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    task.AddObject(mainWorker);

                    ITTResourceWorker resourceWorker = null;
                    task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                    if (resourceWorker == null)
                    {
                        log.Error("无法获取子任务的资源任务");
                        break;
                    }

                    // The file token is later read by OpenFileStream, BeginDownloadFile and
                    // OnDownloadCompleted.
                    resourceWorker.AddResource("File", new TTManagedResourceImpl<JToken>(fileObject));

                    childTask = task;
                }

            } while (false);

            log.Debug("子任务创建完成");

            return childTask;
        }

        /// <summary>
        /// 释放文件流
        /// </summary>
        /// <param name="param">文件流</param>
        private void DisposeFileStream(FileStream param)
        {
            // Release callback for the FileStream resource. It flushes and then disposes, and logs
            // each failure without throwing.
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

        /// <summary>
        /// 打开文件流
        /// </summary>
        /// <returns>打开的文件流</returns>
        private FileStream OpenFileStream()
        {
            log.Debug("打开文件流...");

            FileStream stream = null;

            do
            {
                // Works on the current child of the parent, the one OnChildTaskOver has just run.
                ITTInstance childTask = TTSubHelper.GetSubInstance(__ParentTask);
                if (childTask == null)
                {
                    log.Error("无法获取当前正在执行的子任务");
                    break;
                }

                ITTResourceWorker resourceWorker = null;
                childTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }

                JToken fileObject = resourceWorker.GetResource<JToken>("File");
                if (fileObject == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }

                string localFilePath = fileObject.Value<string>("LocalFilePath");
                if (string.IsNullOrEmpty(localFilePath))
                {
                    log.Error("无法获取文件的本地存储路径");
                    break;
                }

                // File.OpenWrite does not truncate an existing file. An old, longer copy would
                // keep its extra bytes after the new content, so the file is deleted first. A
                // failed delete is only logged.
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
                    stream = File.OpenWrite(localFilePath);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法打开文件: FilePath: {0}", localFilePath);
                    DisposeFileStream(stream);
                    break;
                }

                // The stream is closed through DisposeFileStream when the child's resources are
                // released.
                resourceWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(stream, DisposeFileStream));

            } while (false);

            log.Debug("文件流打开完成");

            return stream;
        }

        /// <summary>
        /// 开始下载文件
        /// </summary>
        /// <returns>异步状态</returns>
        private IAsyncResult BeginDownloadFile()
        {
            log.Debug("开始下载文件...");

            IAsyncResult result = null;

            do
            {
                ITTInstance childTask = TTSubHelper.GetSubInstance(__ParentTask);
                if (childTask == null)
                {
                    log.Error("无法获取正在执行的子任务");
                    break;
                }

                ITTResourceWorker resourceWorker = null;
                childTask.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }

                JToken fileObject = resourceWorker.GetResource<JToken>("File");
                if (fileObject == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }
                
                string remoteFilePath = fileObject.Value<string>("RemoteFilePath");
                if (string.IsNullOrEmpty(remoteFilePath)) 
                {
                    log.Error("无法获取需要下载的文件的远程设备文件路径");
                    break;
                }

                FileStream stream = resourceWorker.GetResource<FileStream>("FileStream");
                if (stream == null)
                {
                    log.Error("无法获取文件流");
                    break;
                }

                // The client is the parent's shared one, so every child reuses the same SFTP
                // connection.
                SftpClient ftpClient = TTParentHelper.GetSharedResource<SftpClient>(childTask, "SftpClient");
                if (ftpClient == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }

                try
                {
                    // The child task is passed as the async state, which is how
                    // OnDownloadCompleted finds it. OnDownloadProgress receives the number of
                    // bytes of this file received so far.
                    result = ftpClient.BeginDownloadFile(remoteFilePath, stream, OnDownloadCompleted, childTask, OnDownloadProgress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功开始文件下载任务");
                    break;
                }

                resourceWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(result));

                // The timeout check and the cancel button are turned on only after the download
                // has actually started.
                TTCheckHelper.UpdateEnable(childTask, true);
                TTUIHelper.UpdateCanCancel(__ParentTask, true);

            } while (false);

            return result;
        }

        /// <summary>
        /// 文件下载完成事件
        /// </summary>
        /// <param name="param">异步任务结果</param>
        private void OnDownloadCompleted(IAsyncResult param)
        {
            log.Debug("文件下载完成...");
            // SSH.NET can end a short download on the thread that began it, before BeginDownloadFile
            // returns: that thread holds the child's lock, which lets it in again, so the child would
            // stop (and its resources go) under the running start. The end is then handled on a
            // thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnDownloadCompleted))
            {
                return;
            }

            // Null input or a missing child only logs and returns, leaving the child's status
            // unchanged.
            if (param == null)
            {
                log.Error("无法获取文件下载任务");
                return;
            }

            ITTInstance childTask = param.AsyncState as ITTInstance;
            if (childTask == null)
            {
                log.Error("无法获取子任务");
                return;
            }

            SftpClient ftpClient = TTParentHelper.GetSharedResource<SftpClient>(childTask, "SftpClient");
            if (ftpClient == null)
            {
                log.Error("无法获取SFTP客户端");
                childTask.UpdateStatus("Error");
                return;
            }

            try
            {
                // EndDownloadFile throws the download's failure, if there was one. The child is
                // then marked Error instead of being pushed as finished.
                ftpClient.EndDownloadFile(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "文件下载失败");
                childTask.UpdateStatus("Error");
                return;
            }

            JToken fileObject = TTResourceHelper.GetResource<JToken>(childTask, "File");
            if (fileObject == null)
            {
                log.Error("无法获取子任务要下载的文件");
                return;
            }

            Stack<JToken> stack = TTParentHelper.GetSharedResource<Stack<JToken>>(childTask, "FileStack");
            if (stack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }

            Object stackLocker = TTParentHelper.GetSharedResource<Object>(childTask, "FileStackLocker");
            if (stackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }

            // The push happens under the same lock that OnDownloadProgress holds while it
            // enumerates the stack. A Stack that changes during enumeration throws.
            lock (stackLocker)
            {
                stack.Push(fileObject);
            }

            // Stopping the child is what is expected to trigger OnChildTaskOver through its parent
            // worker, and through that the next download.
            // The download began under the child's lock: a small file can end before the child's
            // resources are stored, so the child stops once that lock is free.
            lock (TTLockHelper.GetTaskLock(childTask) ?? new object())
            {
                childTask.UpdateStatus("Stop");
            }
        }

        /// <summary>
        /// 文件下载進度變化事件
        /// </summary>
        /// <param name="param">當前已經下載的文件長度</param>
        private void OnDownloadProgress(ulong param)
        {
            log.Debug("更新任务进度...");

            // The byte count applies to the current child, found through the parent.
            ITTInstance childTask = TTSubHelper.GetSubInstance(__ParentTask);
            if (childTask == null)
            {
                log.Error("无法获取当前正在执行的子任务");
                return;
            }

            Stack<JToken> stack = TTParentHelper.GetSharedResource<Stack<JToken>>(childTask, "FileStack");
            if (stack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }

            Object stackLocker = TTParentHelper.GetSharedResource<Object>(childTask, "FileStackLocker");
            if (stackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }
            
            float progress = 0;
            // For example, if the finished files total 300 + 200 bytes and the current file has
            // 100 bytes so far out of a total of 1000, the progress is (500 + 100) / 1000 = 0.6.
            // The value is a fraction, not a percentage.
            lock (stackLocker)
            {
                double downloaded = 0;
                foreach (var file in stack)
                {
                    long len = file.Value<long>("Length");
                    downloaded += len;
                }

                double now = downloaded + param;
                // This divisor is never zero here, because children are created only after a total
                // of at least 1 has been stored.
                long total = TTParentHelper.GetSharedResource<long>(childTask, "TotalSize");
                double totalValue = System.Convert.ToDouble(total);
                double currentValue = now / totalValue;
                float progressValue = (float)currentValue;

                progress = progressValue;
            }

            TTUIHelper.UpdateProgress(__ParentTask, progress);
        }

        /// <summary>
        /// 子任务结束处理
        /// </summary>
        private void OnChildTaskOver(object param)
        {
            log.Debug("子任务完成事件...");

            ITTInstance parentTask = param as ITTInstance;
            if (parentTask == null)
            {
                log.Error("无法获取当前正在执行的父任务");
                return;
            }

            // Directories are handled inside CreateChildTask, so a non-null result is always a
            // file to download.
            ITTInstance childTask = CreateChildTask();
            if (childTask == null)
            {
                log.Debug("所有下载任务已完成");

                string directionPath = TTResourceHelper.GetResource<string>(parentTask, "LocalRootPath");
                // The run is marked Succeed before the prompt is queued.
                parentTask.UpdateStatus("Succeed");

                if (!string.IsNullOrEmpty(directionPath))
                {
                    // BeginInvoke queues the prompt on the UI thread and returns at once, so this
                    // handler does not wait for the user's answer.
                    GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                    {
                        string type = LanguageHelper.Translate("${P600.MessageType.Question}");
                        string msgText = LanguageHelper.Translate("${P600.Remoter.Device.Log.OpenFileIndex}");
                    
                        DialogResult result = MessageBox.Show(GUIStack.Peek(), msgText, type, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes) 
                        {
                            try 
                            {
                                // Opens Explorer at the local root that GetDeviceLog stored. A
                                // failure to start it is only logged.
                                System.Diagnostics.Process.Start("explorer.exe", directionPath);
                            }
                            catch(Exception ex) 
                            {
                                log.Error(ex, "无法打开日志保存路径");
                            }
                        }
                    });
                }
            }
            else
            {
                childTask.Run();
                Object childLock = TTLockHelper.GetTaskLock(childTask);
                if (childLock == null)
                {
                    log.Error("无法获取子任务的锁");
                    childTask.Shutdown();
                }
                else
                {
                    bool error = true;

                    // The stream and the download are started while the child's lock is held. This
                    // is the lock that OnDownloadCompleted takes before it stops the child.
                    lock (childLock)
                    {
                        do
                        {
                            // The stream must be opened first, because BeginDownloadFile reads it
                            // from the child's resources.
                            FileStream stream = OpenFileStream();
                            if (stream == null)
                            {
                                break;
                            }

                            IAsyncResult result = BeginDownloadFile();
                            if (result == null)
                            {
                                break;
                            }

                            error = false;

                        } while (false);

                        if (error)
                        {
                            // A failure to open the file or to start the download marks only this
                            // child as Error.
                            childTask.UpdateStatus("Error");
                        }
                    }
                }
            }
        }
    }
}
