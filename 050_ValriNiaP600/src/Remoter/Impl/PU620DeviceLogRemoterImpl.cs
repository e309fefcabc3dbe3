/*
 * Downloads a remote device's log directory tree over SFTP into a local folder, driven by a parent
 * task and one child task per file. GetDeviceLog sets up a single parent task. It stores the local
 * folder and IP address as resources, asks the device over SNMP for its log root path, opens an
 * SFTP client and lists the remote tree into a queue with a byte total. OnChildTaskOver then takes
 * queue entries one at a time. Directories are created locally, and each file gets a child task
 * that opens a local stream and starts an asynchronous download. When a download ends, the file is
 * pushed onto a stack of finished files and the child is stopped, which leads to the next
 * OnChildTaskOver call; once no child can be made, the parent is marked Succeed. Apart from the
 * single-parent field, state passes between steps through the parent's resource and shared
 * workers, so the setup steps must run in order.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using Renci.SshNet;
using Renci.SshNet.Common;
using Renci.SshNet.Sftp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered through the attribute under this name with IPU620DeviceLogRemoter as its service
    /// type.
    /// </summary>
    [Mimevan.Tools.Bus.Local.AppService(Name = "PU620DeviceLogRemoter", Type = typeof(IPU620DeviceLogRemoter))]
    public class PU620DeviceLogRemoterImpl : IPU620DeviceLogRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Filled through the AppResource attribute; used only to translate the title and text of
        /// the dialog shown after all downloads finish.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// Filled through the AppResource attribute; supplies the root GUI used to marshal the
        /// completion dialog onto its thread, and the dialog's owner window.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        #region GetDeviceLog

        /// <summary>
        /// Expects a JSON object with DirectoryPath (local target folder) and IPAddress. It only
        /// sets up the job and starts the first download, then returns; the rest runs in download
        /// callbacks. Each failed check breaks out of the do/while(false) to the final log line.
        /// </summary>
        public void GetDeviceLog(JToken param)
        {
            log.Debug("获取PU620设备日志...");
            do
            {
                // A null param or a missing field ends the call before any task exists, so nothing
                // needs cleaning up.
                if (param == null)
                {
                    break;
                }
                string directionPath = param.Value<string>("DirectoryPath");
                if (string.IsNullOrEmpty(directionPath))
                {
                    log.Error("无法获取本地日志文件保存目录路径");
                    break;
                }
                string ipAddr = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddr))
                {
                    log.Error("无法获取远程设备IP地址");
                    break;
                }
                // Null here also means a parent task is already running, so a second request
                // during a download is ignored.
                ITTInstance task = GetParentTask();
                if (task == null)
                {
                    log.Debug("无法获取父任务");
                    break;
                }
                // The task is running before its lock is fetched, so a missing lock shuts it down
                // rather than leaving it running.
                task.Run();
                object taskLock = TTLockHelper.GetTaskLock(task);
                if(taskLock == null)
                {
                    log.Error("无法获取父任务的锁");
                    task.Shutdown();
                    break;
                }
                // All setup, including starting the first child through OnChildTaskOver, happens
                // while this lock is held.
                lock (taskLock)
                {
                    // Stays true on every setup failure below, and the parent is then marked
                    // Failed once the inner loop exits.
                    bool pass = true;
                    do
                    {
                        ITTResourceWorker resWorker = null;
                        // GetParentTask does not add a resource worker itself; it is looked up by
                        // name, and a null result aborts setup.
                        task.TryGetObject("ResourceWorker", out resWorker);
                        if(resWorker == null)
                        {
                            log.Error("无法获取资源任务");
                            break;
                        }
                        // These two values must be stored before the next steps, because
                        // GetLogRootPath and GetSftpClient read them back from this worker rather
                        // than taking parameters.
                        resWorker.AddResource("LocalRootPath", new TTManagedResourceImpl<string>(directionPath));
                        resWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipAddr));
                        // The order matters: GetFileList needs the RemoteRootPath stored by
                        // GetLogRootPath, and listing needs the SftpClient resource stored by
                        // GetSftpClient.
                        string logRootPath = GetLogRootPath();
                        if (string.IsNullOrEmpty(logRootPath))
                        {
                            break;
                        }
                        SftpClient client = GetSftpClient();
                        if(client == null)
                        {
                            break;
                        }
                        JToken fileTotal = GetFileList();
                        if(fileTotal == null)
                        {
                            break;
                        }
                        bool error = fileTotal.Value<bool>("Error");
                        if (error)
                        {
                            break;
                        }
                        // From here on the task is no longer marked Failed. An empty listing ends
                        // it as succeeded, without a child task being started.
                        pass = false;
                        // TotalSize counts only file bytes. A tree of empty directories or
                        // zero-length files gives 0, so the task ends as Succeed here.
                        long totalSize = fileTotal.Value<long>("TotalSize");
                        if(totalSize < 1)
                        {
                            task.UpdateStatus("Succeed");
                            break;//结束任务，暂时没有文件
                        }
                        // The parent task goes in as the object parameter; OnChildTaskOver casts
                        // it back to ITTInstance.
                        OnChildTaskOver(task);//启动第1个子任务
                    } while (false);
                    if (pass)
                    {
                        task.UpdateStatus("Failed");
                    }
                }
            } while (false);
            log.Debug("正在获取设备日志");
        }
        /// <summary>
        /// Guards __ParentTask between GetParentTask, which fills it, and OnParentTaskOver, which
        /// clears it.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Holds the one parent task in flight, or null. The other helpers read it without taking
        /// lockObj and treat it as the current job.
        /// </summary>
        private object __ParentTask = null;//任务对象类型为ITTInstance

        /// <summary>
        /// Set as the singleton worker's OnDispose, so disposing the parent frees the slot and a
        /// later GetDeviceLog can create a new parent.
        /// </summary>
        private void OnParentTaskOver()
        {
            lock (lockObj)
            {
                __ParentTask = null;
            }
        }

        /// <summary>
        /// Returns null when a parent already exists. Otherwise it builds a new instance with UI,
        /// main, singleton and shared workers and records it in __ParentTask, all under lockObj so
        /// two callers cannot both create one.
        /// </summary>
        private ITTInstance GetParentTask()
        {
            log.Debug("获取创建父任务...");
            ITTInstance task = null;
            lock (lockObj)
            {
                do
                {
                    if (__ParentTask != null)
                    {
                        log.Error("已经有正在执行的父任务...");
                        break;
                    }
                    task = new TTInstanceImpl();
                    ITTUIWorker uiWorker = new TTUIWorkerImpl();
                    // The progress page starts without cancel. BeginDownloadFile enables cancel
                    // while a download runs, and OnDownloadCompleted disables it again.
                    uiWorker.OnCreateUI = delegate ()
                    {
                        DeviceLogTaskPage page = new DeviceLogTaskPage();
                        page.CanCancel = false;
                        return page;
                    };
                    task.AddObject(uiWorker);
                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    task.AddObject(mainWorker);
                    ITTSingletonWorker sWorker = new TTSingletonWorkerImpl();
                    sWorker.OnDispose = OnParentTaskOver;
                    task.AddObject(sWorker);
                    // CreateChildTask later reads the FileList queue from this worker and hands
                    // the same worker to each file's child task.
                    ITTSharedWorker shaWorker = new TTSharedWorkerImpl();
                    task.AddObject(shaWorker);

                    __ParentTask = task;
                } while (false);
            }
            log.Debug("父任务创建完成");
            return task;
        }

        /// <summary>
        /// Reads the device's log directory with an SNMP v2 GET of a single OID on port 161, using
        /// the community from SNMPSettings and a 3000 ms timeout. The value must be an OctetString,
        /// decoded as UTF-8. Returns null on any failure.
        /// </summary>
        private string GetLogRootPath()
        {
            log.Debug("获取远程设备日志存储目录路径...");
            string logRootPath = null;
            ITTInstance task = __ParentTask as ITTInstance;
            do
            {
                if (task == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }
                ITTResourceWorker resWorker = null;
                task.TryGetObject("ResourceWorker", out resWorker);
                if (resWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                string ipAddrStr = resWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddrStr))
                {
                    log.Error("无法获取远程设备IP地址字符串");
                    break;
                }
                IPAddress ipAddr = null;
                try
                {
                    // IPAddress.Parse throws on a malformed string; this is caught and the method
                    // returns null.
                    ipAddr = IPAddress.Parse(ipAddrStr);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddrStr);
                    break;
                }
                IList<Variable> retVars = null;
                try
                {
                    // Timeouts and SNMP errors surface as exceptions from Messenger.Get and end
                    // the lookup here.
                    retVars = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString(SNMPSettings.Community), new List<Variable>()
                {
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.2")),
                }, 3000);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "无法获取远程设备日志存储地址");
                    break;
                }
                if (retVars == null)
                {
                    break;
                }
                if(retVars.Count < 1)
                {
                    break;
                }
                Variable retVar = retVars[0];
                if (retVar == null)
                {
                    break;
                }
                ISnmpData data = retVar.Data;
                if (data == null)
                {
                    break;
                }
                SnmpType typeCode = data.TypeCode;
                // A reply whose data is not a string, such as an SNMP no-such-object marker, is
                // treated as a failure rather than converted.
                if (typeCode != SnmpType.OctetString)
                {
                    break;
                }
                OctetString valueStr = data as OctetString;
                if(valueStr == null)
                {
                    break;
                }
                logRootPath = valueStr.ToString(Encoding.UTF8);
                if (string.IsNullOrEmpty(logRootPath))
                {
                    log.Error("无法获取远程设备日志存储目录路径");
                    break;
                }
                // Stored twice: in the resource worker for GetFileList, and through TTSharedHelper
                // on the parent for code that reads shared resources.
                resWorker.AddResource("RemoteRootPath", new TTManagedResourceImpl<string>(logRootPath));
                TTSharedHelper.AddResource(__ParentTask, "RemoteRootPath", logRootPath);

            } while (false);
            return logRootPath;
        }

        /// <summary>
        /// Release callback for the SftpClient resource. Disconnect runs only when connected, and
        /// each step has its own try, so a failing disconnect still lets Dispose run.
        /// </summary>
        private void DisposeSftpClient(SftpClient param)
        {
            if(param == null)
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
        /// Opens an SFTP session on port 22 to the stored IP address with fixed credentials and
        /// returns the client, or null when the client cannot be created. The client is stored as
        /// an unmanaged resource paired with DisposeSftpClient and is also shared, so child tasks
        /// reach it through TTParentHelper.GetSharedResource.
        /// </summary>
        private SftpClient GetSftpClient()
        {
            log.Debug("打开SFTP客户端...");
            SftpClient client = null;
            do
            {
                ITTInstance task = __ParentTask as ITTInstance;
                if (task == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }
                ITTResourceWorker resWorker = null;
                task.TryGetObject("ResourceWorker", out resWorker);
                if (resWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                string ipAddrStr = resWorker.GetResource<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddrStr))
                {
                    log.Error("无法获取远程设备IP地址");
                    break;
                }
                try
                {
                    client = new SftpClient(ipAddrStr, 22, "<sftp-user>", "<sftp-password>");
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开SFTP客户端");
                    DisposeSftpClient(client);
                    client = null;
                    break;
                }
                try
                {
                    client.Connect();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "未能成功打开FTP连接");
                    DisposeSftpClient(client);
                    client = null;
                }
                log.Debug("添加SFTP客户端资源");
                resWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(client, DisposeSftpClient));
                TTSharedHelper.AddResource(__ParentTask, "SftpClient", client);

            } while (false);
            log.Debug("完成打开SFTP客户端");
            return client;
        }


        /// <summary>
        /// Release callback for the FileList resource; it empties the queue of any entries left
        /// undownloaded.
        /// </summary>
        private void DisposeFileQueue(Queue<JToken> param)
        {
            if(param == null)
            {
                return;
            }
            if(param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }

        /// <summary>
        /// Release callback for the FileStack resource; it empties the stack of finished-file
        /// entries.
        /// </summary>
        private void DisposeFileStack(Stack<JToken> param)
        {
            if(param == null)
            {
                return;
            }
            if(param.Count > 0)
            {
                param.Clear();
            }
            param = null;
        }

        /// <summary>
        /// Builds the download queue from RemoteRootPath and returns a JObject with Error and
        /// TotalSize. Error stays true when a resource is missing or listing fails. With no bytes
        /// to fetch, it returns success without registering the queue, stack or total.
        /// </summary>
        private JToken GetFileList()
        {
            log.Debug("获取要下载的文件列表...");
            bool error = true;
            long totalSize = 0;
            JToken retVal;
            do
            {
                ITTInstance task = __ParentTask as ITTInstance;
                if (task == null)
                {
                    log.Error("无法获取当前的正在执行的任务");
                    break;
                }
                ITTResourceWorker resWorker = null;
                task.TryGetObject("ResourceWorker", out resWorker);
                if (resWorker == null)
                {
                    log.Error("无法获取资源任务");
                    break;
                }
                string remoteRootPath = resWorker.GetResource<string>("RemoteRootPath");
                if (string.IsNullOrEmpty(remoteRootPath))
                {
                    log.Error("无法获取远程设备根目录路径");
                    break;
                }
                string localRootPath = resWorker.GetResource<string>("LocalRootPath");
                if (string.IsNullOrEmpty(localRootPath))
                {
                    log.Error("无法获取本地根目录路径");
                    break;
                }
                Queue<JToken> fileList = new Queue<JToken>();
                JToken fileListOprResult = GetFileListFrom(fileList, remoteRootPath, localRootPath);
                if(fileListOprResult == null)
                {
                    break;
                }
                bool error2 = fileListOprResult.Value<bool>("Error");
                if (error2)
                {
                    break;
                }
                // Error is cleared before the size check, so an empty tree counts as success and
                // GetDeviceLog ends the task as Succeed.
                error = false;
                totalSize = fileListOprResult.Value<long>("TotalSize");
                if(totalSize < 1)
                {
                    break;
                }
                // The stack collects finished files. Its locker is shared so OnDownloadCompleted's
                // push and OnDownloadProgress's sum never run over the stack at the same time.
                Stack<JToken> fileStack = new Stack<JToken>();
                object fileStackLocker = new object();
                resWorker.AddResource("FileList", new TTUnmanagedResourceImpl<Queue<JToken>>(fileList, DisposeFileQueue));
                resWorker.AddResource("FileStack", new TTUnmanagedResourceImpl<Stack<JToken>>(fileStack, DisposeFileStack));
                resWorker.AddResource("FileStackLocker", new TTManagedResourceImpl<object>(fileStackLocker));
                resWorker.AddResource("TotalSize", new TTManagedResourceImpl<long>(totalSize));
                TTSharedHelper.AddResource(__ParentTask, "FileList", fileList);
                // OnDownloadProgress reads this total back through the child as the progress
                // denominator.
                TTSharedHelper.AddResource(__ParentTask, "TotalSize", totalSize);
                TTSharedHelper.AddResource(__ParentTask, "FileStack", fileStack);
                TTSharedHelper.AddResource(__ParentTask, "FileStackLocker", fileStackLocker);

            } while (false);
            retVal = new JObject();
            retVal["Error"] = error;
            retVal["TotalSize"] = totalSize;
            return retVal;
        }

        /// <summary>
        /// Lists one remote directory and recurses into subdirectories, appending an entry per item
        /// to fileQueue. It returns Error and the subtree's byte total. Each entry is enqueued
        /// before its children, so a directory always precedes its contents and CreateChildTask can
        /// create the local folder before any file inside it is downloaded.
        /// </summary>
        private JToken GetFileListFrom(Queue<JToken> fileQueue, string remoteDirectoryPath, string localParentPath)
        {
            log.Debug("读取远程设备的文件列表...");
            bool error = true;
            long totalSize = 0;
            JToken retVal;
            do
            {
                if (string.IsNullOrEmpty(remoteDirectoryPath))
                {
                    log.Error("无法获取要读取的远程设备目录路径");
                    break;
                }
                // Uses the client stored by GetSftpClient on the parent task; called before that,
                // it reports an error.
                SftpClient client = TTResourceHelper.GetResource<SftpClient>(__ParentTask, "SftpClient");
                if(client == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }
                IEnumerable<ISftpFile> fileList = null;
                try
                {
                    fileList = client.ListDirectory(remoteDirectoryPath);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "无法枚举远程设备文件列表: RemoteDirectionPath: {0}", remoteDirectoryPath);
                    break;
                }
                // Once the listing call succeeds the level counts as good; a null listing is
                // treated as an empty directory.
                error = false;
                if(fileList == null)
                {
                    log.Warn("当前远程设备目录路径中没有文件和目录: RemoteDirectoryPath: {0}", remoteDirectoryPath);
                    break;
                }
                foreach (ISftpFile sftpFile in fileList)
                {
                    string fileName = sftpFile.Name;
                    bool isDirectory = sftpFile.IsDirectory;
                    if (isDirectory)
                    {
                        // Skipping "." and ".." keeps the recursion from revisiting the same
                        // directory or climbing to its parent.
                        if(fileName == ".")
                        {
                            continue;
                        }
                        if(fileName == "..")
                        {
                            continue;
                        }
                    }
                    string remoteFilePath = sftpFile.FullName;
                    // Entries whose name would map outside localParentPath come back null and are
                    // left out of both the queue and the total.
                    string localFilePath = CombineLocalChildPath(localParentPath, fileName);
                    if (localFilePath == null)
                    {
                        log.Warn("远程文件名无法映射到本地目录中, 已跳过: RemoteFilePath: {0}", remoteFilePath);
                        continue;
                    }
                    long fileSize = sftpFile.Length;
                    JToken retVal2 = new JObject();
                    retVal2["FileName"] = fileName;
                    retVal2["RemoteFilePath"] = remoteFilePath;
                    retVal2["LocalFilePath"] = localFilePath;
                    retVal2["IsDirectory"] = isDirectory;
                    retVal2["Length"] = fileSize;
                    fileQueue.Enqueue(retVal2);
                    // A failing subdirectory sets error and stops this level too, so the error
                    // rises up to GetFileList. A good one gives the directory entry a TotalSize,
                    // which CreateChildTask uses to skip empty folders.
                    if (sftpFile.IsDirectory)
                    {
                        JToken fileListOprResult = GetFileListFrom(fileQueue, remoteFilePath, localFilePath);
                        if (fileListOprResult != null)
                        {
                            bool error2 = fileListOprResult.Value<bool>("Error");
                            if (error2)
                            {
                                error = true;
                                break;
                            }
                            long dirSize = fileListOprResult.Value<long>("TotalSize");
                            retVal2["TotalSize"] = dirSize;
                            totalSize += dirSize;
                        }
                    }
                    else
                    {
                        // Only file lengths add to the total. Example: root holds a.log of 100
                        // bytes and folder d with b.log of 50; d gets TotalSize 50 and the root
                        // returns 150.
                        totalSize += fileSize;
                    }
                }
            } while (false);

            retVal = new JObject();
            retVal["Error"] = error;
            retVal["TotalSize"] = totalSize;
            log.Debug("读取完成");
            return retVal;
        }

        /// <summary>
        /// Returns Path.Combine(parent, name) only if its full path stays under the parent's full
        /// path; otherwise, or on an invalid path, it returns null. A separator is appended to the
        /// parent before comparing, so "C:\logs" does not accept "C:\logs2\x". The comparison
        /// ignores case.
        /// </summary>
        private static string CombineLocalChildPath(string localParentPath, string fileName)
        {
            try
            {
                string childPath = Path.Combine(localParentPath, fileName);
                string parentFull = Path.GetFullPath(localParentPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string childFull = Path.GetFullPath(childPath);
                if (!childFull.StartsWith(parentFull, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                return childPath;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Dequeues entries until it reaches a file and returns a new child task for it, or returns
        /// null when the queue is empty or a lookup fails. A directory entry is handled inline by
        /// creating its local folder if its subtree has bytes, then recursing to take the next
        /// entry. A run of directories therefore costs one stack frame each.
        /// </summary>
        private ITTInstance CreateChildTask()
        {
            log.Debug("创建子任务...");
            ITTInstance subTask = null;
            ITTInstance parentTask = __ParentTask as ITTInstance;
            do
            {
                if(parentTask == null)
                {
                    log.Error("无法获取当前正在执行的父任务实例");
                    break;
                }
                ITTSharedWorker sharedWorker = null;
                parentTask.TryGetObject("SharedWorker", out sharedWorker);
                if(sharedWorker == null)
                {
                    log.Error("无法获取共享任务");
                    break;
                } 
                Queue<JToken> fileList = sharedWorker.GetResource<Queue<JToken>>("FileList");
                if(fileList == null)
                {
                    log.Error("无法获取需要下载的文件的队列");
                    break;
                }
                if(fileList.Count < 1)
                {
                    log.Debug("已经没有需要下载的文件了");
                    break;
                }
                JToken file = fileList.Dequeue();
                if(file == null)
                {
                    log.Error("无法获取需要下一个需要下载的文件或文件夹");
                    break;
                }
                bool isDirectory = file.Value<bool>("IsDirectory");
                if (isDirectory)
                {
                    do
                    {
                        // Directories with no bytes below them get no local folder; none of their
                        // entries need one.
                        long length = file.Value<long>("TotalSize");
                        if (length < 1)
                        {
                            string remoteDirPath = file.Value<string>("RemoteFilePath");
                            log.Debug("该远程目录中没有需要下载的文件或文件夹: RemoteDirectoryPath: {0}", remoteDirPath);
                            break;
                        }
                        string localDirectoryPath = file.Value<string>("LocalFilePath");
                        if(string.IsNullOrEmpty(localDirectoryPath))
                        {
                            break;
                        }
                        // A creation failure is only logged; the loop still continues with the
                        // next entry.
                        if (!Directory.Exists(localDirectoryPath))
                        {
                            try
                            {
                                Directory.CreateDirectory(localDirectoryPath);
                            }
                            catch(Exception ex)
                            {
                                log.Error(ex, "无法创建目录: DirectoryPath: {0}", localDirectoryPath);
                                break;
                            }
                        }
                    } while (false);
                    subTask = CreateChildTask();
                }
                else
                {
                    // The timeout checker starts disabled with Total set to 20 * 60, and
                    // BeginDownloadFile enables it once the transfer starts. The parent worker
                    // ties the child to the parent, the shared worker and OnChildTaskOver.
                    ITTInstance subTask2 = new TTInstanceImpl();
                    ITTTimeoutChecker chker = new TTTimeoutCheckerImpl();
                    chker.Enable = false;
                    chker.IsError = false;
                    chker.BackWait = false;
                    chker.Total = 20 * 60;
                    subTask2.AddObject(chker);
                    ITTParentWorker parWorker = new TTParentWorkerImpl();
                    parWorker.Task = parentTask;
                    parWorker.SharedWorker = sharedWorker;
                    parWorker.OnChildTaskOver = OnChildTaskOver;
                    subTask2.AddObject(parWorker);
                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    subTask2.AddObject(mainWorker);
                    ITTResourceWorker resWorker = null;
                    // The resource worker is looked up after the main worker is added and is not
                    // added here; without it no child is returned.
                    subTask2.TryGetObject("ResourceWorker", out resWorker);
                    if(resWorker == null)
                    {
                        log.Error("无法获取子任务的资源任务");
                        break;
                    }
                    // The queue entry is the child's only per-file input; OpenFileStream,
                    // BeginDownloadFile and OnDownloadCompleted all read it back as File.
                    resWorker.AddResource("File", new TTManagedResourceImpl<JToken>(file));
                    subTask = subTask2;
                }
            } while (false);
            log.Debug("子任务创建完成");
            return subTask;
        }

        /// <summary>
        /// Release callback for the child's FileStream. Flush and Dispose are tried separately, so
        /// a failed flush still closes the handle.
        /// </summary>
        private void DisposeFileStream(FileStream param)
        {
            if(param == null)
            {
                return;
            }
            try
            {
                param.Flush();
            }
            catch(Exception ex)
            {
                log.Error(ex, "刷新文件流缓冲时发生错误");
            }
            try
            {
                param.Dispose();
            }
            catch(Exception ex)
            {
                log.Error(ex, "未能成功释放文件流");
            }
        }

        /// <summary>
        /// Opens the local target of the current child, found through TTSubHelper from the parent,
        /// and stores the stream on the child as an unmanaged resource. Returns null on failure,
        /// which makes OnChildTaskOver mark the child Error.
        /// </summary>
        private FileStream OpenFileStream()
        {
            log.Debug("打开文件流...");
            FileStream fileStream = null;
            do
            {
                ITTInstance task = TTSubHelper.GetSubInstance(__ParentTask);
                if (task == null)
                {
                    log.Error("无法获取当前正在执行的子任务");
                    break;
                }
                ITTResourceWorker resWorker = null;
                task.TryGetObject("ResourceWorker", out resWorker);
                if(resWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }
                JToken file = resWorker.GetResource<JToken>("File");
                if(file == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }
                string filePath = file.Value<string>("LocalFilePath");
                if(string.IsNullOrEmpty(filePath))
                {
                    log.Error("无法获取文件的本地存储路径");
                    break;
                }
                // File.OpenWrite does not truncate, so an older longer file would keep stale
                // trailing bytes; the file is deleted first. A failed delete is only logged.
                if (File.Exists(filePath))
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex, "文件删除失败: FilePath: {0}", filePath);
                    }
                }
                try
                {
                    fileStream = File.OpenWrite(filePath);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "无法打开文件: FilePath: {0}", filePath);
                    DisposeFileStream(fileStream);
                    break;
                }
                resWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(fileStream, DisposeFileStream));
            } while (false);
            log.Debug("文件流打开完成");
            return fileStream;
        }

        /// <summary>
        /// Starts the asynchronous SFTP download of the child's RemoteFilePath into its FileStream.
        /// The child task is passed as the async state, so OnDownloadCompleted can find it, and
        /// OnDownloadProgress receives the bytes written so far. Returns null if anything is
        /// missing or the start throws.
        /// </summary>
        private IAsyncResult BeginDownloadFile()
        {
            log.Debug("开始下载文件...");
            IAsyncResult retVal = null;
            do
            {
                ITTInstance subTask = TTSubHelper.GetSubInstance(__ParentTask);
                if (subTask == null)
                {
                    log.Error("无法获取正在执行的子任务");
                    break;
                }
                ITTResourceWorker resWorker = null;
                subTask.TryGetObject("ResourceWorker", out resWorker);
                if (resWorker == null)
                {
                    log.Error("无法获取子任务的资源任务");
                    break;
                }
                JToken file = resWorker.GetResource<JToken>("File");
                if(file == null)
                {
                    log.Error("无法获取当前子任务需要下载的文件");
                    break;
                }
                string filePath = file.Value<string>("RemoteFilePath");
                if(string.IsNullOrEmpty(filePath))
                {
                    log.Error("无法获取需要下载的文件的远程设备文件路径");
                    break;
                }
                FileStream fileStream = resWorker.GetResource<FileStream>("FileStream");
                if(fileStream == null)
                {
                    log.Error("无法获取文件流");
                    break;
                }
                SftpClient client = TTParentHelper.GetSharedResource<SftpClient>(subTask, "SftpClient");
                if(client == null)
                {
                    log.Error("无法获取SFTP客户端");
                    break;
                }
                try
                {
                    retVal = client.BeginDownloadFile(filePath, fileStream, OnDownloadCompleted, subTask, OnDownloadProgress);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "未能成功开始文件下载任务");
                    break;
                }
                // Once the download has begun, the child's timeout check is enabled and the
                // parent's page allows cancel.
                resWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(retVal));
                TTCheckHelper.UpdateEnable(subTask, true);
                TTUIHelper.UpdateCanCancel(__ParentTask, true);
            } while (false);
            return retVal;
        }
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
            // Cancel is turned off as soon as the download ends, before any check on param.
            TTUIHelper.UpdateCanCancel(__ParentTask, false);
            if (param == null)
            {
                log.Error("无法获取文件下载任务");
                return;
            }
            ITTInstance subTask = param.AsyncState as ITTInstance;
            if (subTask == null)
            {
                log.Error("无法获取子任务");
                return;
            }
            // EndDownloadFile rethrows any transfer failure; the child is then marked Error and
            // the file is not added to the finished stack.
            try
            {
                SftpClient client = TTParentHelper.GetSharedResource<SftpClient>(subTask, "SftpClient");
                client.EndDownloadFile(param);
            }
            catch (Exception ex)
            {
                log.Error(ex, "文件下载失败");
                subTask.UpdateStatus("Error");
                return;
            }
            JToken file = TTResourceHelper.GetResource<JToken>(subTask, "File");
            if (file == null)
            {
                log.Error("无法获取子任务要下载的文件");
                return;
            }
            Stack<JToken> fileStack = TTParentHelper.GetSharedResource<Stack<JToken>>(subTask, "FileStack");
            if (fileStack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }
            object fileStackLocker = TTParentHelper.GetSharedResource<object>(subTask, "FileStackLocker");
            if (fileStackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }
            // Only files that completed are pushed. The stack's summed lengths are the finished
            // part of the progress figure.
            lock (fileStackLocker)
            {
                fileStack.Push(file);
            }
            // Stopping the child task is what drives the parent worker to call OnChildTaskOver,
            // which starts the next file.
            // The download began under the child's lock: a small file can end before the child's
            // resources are stored, so the child stops once that lock is free.
            lock (TTLockHelper.GetTaskLock(subTask) ?? new object())
            {
                subTask.UpdateStatus("Stop");
            }
        }
        /// <summary>
        /// Receives the number of bytes of the current file downloaded so far. Progress is the
        /// finished files' lengths plus that count, divided by TotalSize. Example: TotalSize 1000,
        /// finished files of 300 and 200, current at 250 gives 750 / 1000 = 0.75. TotalSize is at
        /// least 1 here, because no child starts when it is below 1.
        /// </summary>
        private void OnDownloadProgress(ulong param)
        {
            log.Debug("更新任务进度...");
            ITTInstance subTask = TTSubHelper.GetSubInstance(__ParentTask);
            if (subTask == null)
            {
                log.Error("无法获取当前正在执行的子任务");
                return;
            }
            Stack<JToken> fileStack = TTParentHelper.GetSharedResource<Stack<JToken>>(subTask, "FileStack");
            if (fileStack == null)
            {
                log.Error("无法获取已下载完成的文件栈");
                return;
            }
            object fileStackLocker = TTParentHelper.GetSharedResource<object>(subTask, "FileStackLocker");
            if (fileStackLocker == null)
            {
                log.Error("无法获取已下载完成的文件栈的线程锁");
                return;
            }
            float f = 0;
            lock (fileStackLocker)
            {
                double a = 0.0f;
                foreach (JToken other in fileStack)
                {
                    long length = other.Value<long>("Length");
                    a += length;
                }
                double b = a + param;
                long c = TTParentHelper.GetSharedResource<long>(subTask, "TotalSize");
                double d = Convert.ToDouble(c);
                double e = b / d;
                float g = (float)e;
                f = g;
            }
            TTUIHelper.UpdateProgress(__ParentTask, f);
        }

        /// <summary>
        /// First called by GetDeviceLog with the parent, then again after each child stops. Each
        /// call starts at most one download, so files transfer one at a time in queue order.
        /// </summary>
        private void OnChildTaskOver(object param)
        {
            log.Debug("子任务完成事件...");
            ITTInstance task = param as ITTInstance;
            if (task == null)
            {
                log.Error("无法获取当前正在执行的父任务");
                return;
            }
            ITTInstance subTask = CreateChildTask();
            // A null child, which includes the case of an empty queue, ends the parent as Succeed.
            if (subTask == null)
            {
                log.Debug("所有下载任务已完成");
                string directionPath = TTResourceHelper.GetResource<string>(task, "LocalRootPath");
                task.UpdateStatus("Succeed");
                if (!string.IsNullOrEmpty(directionPath))
                {
                    // BeginInvoke moves the question dialog onto the root GUI's thread, since this
                    // may run on a download callback thread. A Yes answer opens Explorer on the
                    // local folder, quoted so paths with spaces stay one argument.
                    GUIStack.RootGUI.BeginInvoke(new MethodInvoker(delegate 
                    {
                        string title = LanguageHelper.Translate("${P600.MessageType.Question}");
                        string text = LanguageHelper.Translate("${P600.Remoter.Device.Log.OpenFileIndex}");
                        DialogResult dr = MessageBox.Show(GUIStack.Peek(), text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if(dr == DialogResult.Yes)
                        {
                            try
                            {
                                System.Diagnostics.Process.Start("explorer.exe", "\"" + directionPath + "\"");
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法打开日志保存路径");
                            }
                        }
                    }));
                }
                return;//结束任务
            }
            // As with the parent, the child runs before its lock is fetched, and it is shut down
            // if no lock exists.
            subTask.Run();
            object subTaskLocker = TTLockHelper.GetTaskLock(subTask);
            if(subTaskLocker == null)
            {
                log.Error("无法获取子任务的锁");
                subTask.Shutdown();
                return;
            }
            // The stream is opened and the download begun under the child's lock, which the end
            // handling in OnDownloadCompleted waits for. Either failure marks the child Error.
            lock (subTaskLocker)
            {
                bool pass = true;
                do
                {
                    FileStream fileStream = OpenFileStream();
                    if(fileStream == null)
                    {
                        break;
                    }
                    IAsyncResult retOfBeginDownload = BeginDownloadFile();
                    if(retOfBeginDownload == null)
                    {
                        break;
                    }
                    pass = false;
                } while (false);
                if (pass)
                {
                    subTask.UpdateStatus("Error");
                }
            }
        }
        #endregion

    }
}
