/*
 * Uploads a firmware file to a device over SFTP, then uses SNMP to tell the device where the file
 * was placed, and reports progress and outcome through a task instance. UpgradeFirmware creates
 * the single allowed task with GetInstance and, under the task's lock, stores the IP address and
 * local path as resources. GetRemoteFilePath, OpenFileStream, OpenSftpClient and BeginUploadFile
 * then run in that order, each reading resources that earlier steps stored and adding its own. The
 * upload finishes on callbacks: OnUploadProgress feeds the progress display, and OnUploadCompleted
 * ends the transfer, sends the SNMP Set and sets the status to Succeed, Failed or Error. When the
 * task's singleton worker is disposed, OnTaskOver clears the current task so another upgrade can
 * start.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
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
    /// Only one upgrade task exists at a time. __Instance holds it from GetInstance until
    /// OnTaskOver clears it, and every private step reads the task from that field rather than
    /// taking it as a parameter.
    /// </summary>
    [AppService(Name = "PU620UpgradeFirmwareRemoter", Type = typeof(IPU620UpgradeFirmwareRemoter))]
    public class PU620UpgradeFirmwareRemoterImpl : IPU620UpgradeFirmwareRemoter
    {
        #region 资源

        [AppResource]
        public IEventServerClient ServerClient = null;

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper = null;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack = null;

        #endregion

        #region 字段

        /// <summary>
        /// Guards __Instance in GetInstance and OnTaskOver; it is a different object from the
        /// per-task lock that UpgradeFirmware and OnUploadCompleted take.
        /// </summary>
        object lockObj = new object();
        static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The current task instance, typed as object and cast to ITTInstance by each step; null
        /// means no upgrade is in progress.
        /// </summary>
        object __Instance = null;

        #endregion

        /// <summary>
        /// Starts an upgrade from a JSON object carrying IPAddress and FilePath strings and returns
        /// before the transfer ends. A missing value, or a task that is already running, makes it
        /// return after logging with nothing started.
        /// </summary>
        public void UpgradeFirmware(JToken param)
        {
            log.Debug("升级PU620固件...");

            do
            {
                string ipAddr = param.Value<string>("IPAddress");

                if (string.IsNullOrEmpty(ipAddr)) break;

                string filePath = param.Value<string>("FilePath");

                if (string.IsNullOrEmpty(filePath)) break;

                var instance = GetInstance();

                if (instance == null) break;

                // The instance is run before its task lock is taken, so when no lock can be
                // obtained the started instance is shut down before leaving.
                instance.Run();

                var lockObj = TTLockHelper.GetTaskLock(instance);

                if (lockObj == null)
                {
                    instance.Shutdown();

                    break;
                }

                // Holding the task lock across every setup step means OnUploadCompleted, which
                // takes the same lock, cannot handle the result until all resources, including
                // AsyncResult, are stored.
                lock (lockObj)
                {
                    // Cleared only when BeginUploadFile returns a result; any earlier break leaves
                    // it set, and the task ends in the Error status.
                    bool isError = true;

                    do
                    {
                        ITTResourceWorker resWorker = null;

                        instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);

                        if (resWorker == null) break;

                        // These two values are the inputs that every later step reads back from
                        // the resource worker instead of receiving them as parameters.
                        resWorker.AddResource("FilePath", new TTManagedResourceImpl<string>(filePath));
                        resWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipAddr));

                        // Each call below needs resources stored by the calls before it, so the
                        // order cannot change: the remote path and file stream must exist before
                        // the upload can begin.
                        var remotePath = GetRemoteFilePath();

                        if (string.IsNullOrEmpty(remotePath)) break;

                        // The stream and the SFTP client are registered in the resource worker
                        // together with their dispose callbacks; they are not closed here.
                        var fileStream = this.OpenFileStream();

                        if (fileStream == null) break;

                        var sftpClient = OpenSftpClient();

                        if (sftpClient == null) break;

                        var result = BeginUploadFile();

                        if (result == null) break;

                        isError = false;
                    }
                    while (false);

                    if (isError) instance.UpdateStatus("Error");
                }
            }
            while (false);
            
            log.Debug("固件升级任务正在进行");
        }

        /// <summary>
        /// Set as the singleton worker's OnDispose callback. Clearing __Instance under lockObj lets
        /// the next GetInstance create a new task.
        /// </summary>
        void OnTaskOver()
        {
            lock (lockObj)
            {
                __Instance = null;
            }
        }

        /// <summary>
        /// Returns a new task made of a UI worker, a timeout checker, a main worker and a singleton
        /// worker, or null when another task is still held in __Instance.
        /// </summary>
        ITTInstance GetInstance()
        {
            log.Debug("创建任务实例...");

            ITTInstance instance = null;

            lock (lockObj)
            {
                do
                {
                    if (__Instance != null)
                    {
                        log.Error("已存在正在执行的任务");

                        break;
                    }

                    instance = new TorvoLin.Common.TATK.TTInstanceImpl();

                    var uiW = new TorvoLin.Common.TATK.TTUIWorkerImpl();

                    uiW.OnCreateUI = () =>
                    {
                        var page = new UpgradeFirmwareTaskPage();

                        // The page starts with no cancel option; BeginUploadFile turns it on once
                        // the transfer is running, and OnUploadCompleted turns it off again.
                        page.CanCancel = false;

                        return page;
                    };

                    instance.AddObject(uiW);

                    var timeoutChecker = new TorvoLin.Common.TATK.TTTimeoutCheckerImpl();

                    // The checker starts disabled, so setup time is not counted; BeginUploadFile
                    // enables it when the upload begins.
                    timeoutChecker.Enable = false;
                    timeoutChecker.IsError = true;
                    timeoutChecker.BackWait = false;
                    timeoutChecker.Total = 300;//5分钟

                    instance.AddObject(timeoutChecker);

                    var mainW = new TorvoLin.Common.TATK.TTMainWorkerImpl();

                    instance.AddObject(mainW);

                    var singletonW = new TorvoLin.Common.TATK.TTSingletonWorkerImpl();

                    // Ties the end of the task to OnTaskOver, which is what frees the slot for the
                    // next upgrade.
                    singletonW.OnDispose = OnTaskOver;

                    instance.AddObject(singletonW);

                    // The check and this assignment happen inside the same lock, so two concurrent
                    // calls cannot both create a task.
                    __Instance = instance;
                }
                while (false);
            }

            log.Debug("任务实例创建完成");
            return instance;
        }

        /// <summary>
        /// 获取远程设备固件升级文件存储路径，保存至资源任务中
        /// </summary>
        /// <returns></returns>
        string GetRemoteFilePath()
        {
            log.Debug("获取远程设备固件升级文件存储路径...");

            string remoteFilePath = null;

            do
            {
                var instance = __Instance as ITTInstance;

                if(instance == null)
                {
                    log.Error("无法获取当前的正在执行的任务");

                    break;
                }

                ITTResourceWorker resWorker = null;

                instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);

                if(resWorker == null)
                {
                    log.Error("无法获取资源任务");

                    break;
                }

                string srcFilePath = resWorker.GetResource<string>("FilePath");

                if(string.IsNullOrEmpty(srcFilePath)) 
                {
                    log.Error("无法获取要上传的固件升级文件的存储路径");

                    break;
                }

                // Only the file name is kept; the local directory is dropped. For example, a local
                // file named fw.bin is placed at /sytavik/system_update/fw.bin on the device.
                string fileName = Path.GetFileName(srcFilePath);

                if(string.IsNullOrEmpty(fileName))
                {
                    log.Error("无法获取需要上传的固件升级文件的名称");

                    break;
                }

                StringBuilder sb = new StringBuilder("/sytavik/system_update/");

                sb.Append(fileName);

                remoteFilePath = sb.ToString();

                //保存资源

                log.Debug("添加远程设备固件升级文件存储路径资源");

                // RemoteFilePath is read back by BeginUploadFile as the upload target and by
                // OnUploadCompleted as the value sent to the device over SNMP.
                resWorker.AddResource("FileName", new TTManagedResourceImpl<string>(fileName));
                resWorker.AddResource("RemoteFilePath", new TTManagedResourceImpl<string>(remoteFilePath));
            }
            while(false);

            log.Debug("获取完成");

            // Null when any check failed, which UpgradeFirmware treats as an error.
            return remoteFilePath;
        }

        /// <summary>
        /// Dispose callback for the stream resource. Exceptions are logged and swallowed, so the
        /// caller never sees them.
        /// </summary>
        void DisposeFileStream(FileStream param)
        {
            if (param == null) return;

            try
            {
                param.Dispose();
            }
            catch(Exception e)
            {
                log.Error(e, "未能成功释放文件流");
            }
        }

        /// <summary>
        /// 打开部署的文件流，保存至资源任务中
        /// </summary>
        /// <returns></returns>
        FileStream OpenFileStream()
        {
            log.Debug("打开文件流...");

            FileStream fileStream = null;

            do
            {
                var instance = __Instance as ITTInstance;

                if(instance == null)
                {
                    log.Error("无法获取当前的正在执行的任务");

                    break;
                }

                ITTResourceWorker resWorker = null;

                instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);

                if(resWorker == null)
                {
                    log.Error("无法获取资源任务");

                    break;
                }

                string filePath = resWorker.GetResource<string>("FilePath");

                if(string.IsNullOrEmpty(filePath))
                {
                    log.Error("无法获取要上传的固件升级文件的存储路径");

                    break;
                }

                // Checked before opening to give a clearer log message. OpenRead can still fail,
                // for example on access rights, and that case is caught below.
                if(!File.Exists(filePath))
                {
                    log.Error("固件升级文件不存在: FilePath: {0}", filePath);

                    break;
                }

                try
                {
                    fileStream = File.OpenRead(filePath);
                }
                catch(Exception e)
                {
                    log.Error(e, "无法打开固件升级文件: FilePath: {0}", filePath);

                    DisposeFileStream(fileStream);

                    fileStream = null;
                    
                    break;
                }

                long fileSize = fileStream.Length;

                // An empty file is rejected. Because the length is then at least 1, the conversion
                // to ulong below cannot fail, and OnUploadProgress can treat a size below 1 as
                // missing.
                if(fileSize < 1)
                {
                    log.Error("固件升级文件过小，不合法: FileSize: {0}", fileSize);

                    DisposeFileStream(fileStream);

                    fileStream = null;

                    break;
                }

                ulong uFileSize = Convert.ToUInt64(fileSize);

                //保存至资源

                log.Debug("添加文件流资源");

                // The stream is registered as unmanaged with DisposeFileStream as its release
                // callback. FileSize is a plain value that OnUploadProgress uses as the total.
                resWorker.AddResource("FileStream", new TTUnmanagedResourceImpl<FileStream>(fileStream, DisposeFileStream));
                resWorker.AddResource("FileSize", new TTManagedResourceImpl<ulong>(uFileSize));
            }
            while(false);

            log.Debug("完成打开文件流");

            return fileStream;
        }

        /// <summary>
        /// Disconnects only a connected client and then disposes it. Each step logs and swallows
        /// its own exception, so a failed disconnect does not prevent the dispose.
        /// </summary>
        void DisposeSftpClient(SftpClient param)
        {
            if (param == null) return;

            if (param.IsConnected)
            {
                try
                {
                    param.Disconnect();
                }
                catch(Exception e)
                {
                    log.Error(e, "SFTP连接关闭失败");
                }
            }

            try
            {
                param.Dispose();
            }
            catch(Exception e)
            {
                log.Error(e, "SFTP客户端释放失败");
            }
        }

        /// <summary>
        /// 打开SFTP客户端，保存至资源任务中
        /// </summary>
        /// <returns></returns>
        SftpClient OpenSftpClient()
        {
            log.Debug("打开SFTP客户端...");

            SftpClient sftpClient = null;
            
            do
            {
                var instance = __Instance as ITTInstance;

                if(instance == null)
                {
                    log.Error("无法获取当前的正在执行的任务");

                    break;
                }

                ITTResourceWorker resWorker = null;

                instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);

                if(resWorker == null)
                {
                    log.Error("无法获取资源任务");

                    break;
                }

                // The address stored by UpgradeFirmware is used as the SFTP host string.
                string host = resWorker.GetResource<string>("IPAddress");

                if(string.IsNullOrEmpty(host))
                {
                    log.Error("无法获取远程设备IP地址");

                    break;
                }

                try
                {
                    // Uses port 22 with fixed credentials. Constructing the client does not
                    // connect; Connect below does.
                    sftpClient = new SftpClient(host, 22, "sytavik", "<password>");
                }
                catch(Exception e)
                {
                    log.Error(e, "未能成功打开SFTP客户端");
                    
                    DisposeSftpClient(sftpClient);

                    sftpClient = null;

                    break;
                }

                try
                {
                    // A failed connection disposes the client and leaves null, which
                    // UpgradeFirmware treats as an error.
                    sftpClient.Connect();
                }
                catch(Exception e)
                {
                    log.Error(e, "未能成功打开FTP连接");

                    DisposeSftpClient(sftpClient);

                    sftpClient = null;
                }

                //保存至本地存储区

                log.Debug("添加SFTP客户端资源");

                resWorker.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(sftpClient,DisposeSftpClient));
            }
            while(false);

            log.Debug("完成打开SFTP客户端");

            return sftpClient;
        }

        /// <summary>
        /// 开始向远程设备上传文件，保存至资源任务中
        /// </summary>
        /// <returns></returns>
        IAsyncResult BeginUploadFile()
        {
            IAsyncResult asyncResult = null;

            log.Debug("开始向远程设备传输固件升级文件...");

            do
            {
                var instance = __Instance as ITTInstance;

                if(instance == null)
                {
                    log.Error("无法获取当前的正在执行的任务");

                    break;
                }

                ITTResourceWorker resWorker = null;

                instance.TryGetObject<ITTResourceWorker>("ResourceWorker", out resWorker);

                if(resWorker == null)
                {
                    log.Error("无法获取资源任务");

                    break;
                }

                // All three inputs come from the resource worker, where the earlier steps stored
                // them.
                var sftpClient = resWorker.GetResource<SftpClient>("SftpClient");

                if(sftpClient == null)
                {
                    log.Error("无法获取SFTP客户端");

                    break;
                }

                var fileStream = resWorker.GetResource<FileStream>("FileStream");

                if(fileStream == null)
                {
                    log.Error("无法获取文件流");

                    break;
                }

                var remoteFilePath = resWorker.GetResource<string>("RemoteFilePath");

                if(string.IsNullOrEmpty(remoteFilePath))
                {
                    log.Error("无法获取远程设备固件升级文件存储路径");

                    break;
                }

                log.Debug("向远程设备上传固件升级文件");

                try
                {
                    // The instance is passed as the async state so OnUploadCompleted can find the
                    // task from the IAsyncResult alone. OnUploadProgress receives the number of
                    // bytes uploaded so far.
                    asyncResult = sftpClient.BeginUploadFile(fileStream, remoteFilePath, OnUploadCompleted, instance, OnUploadProgress);
                }
                catch(Exception e)
                {
                    log.Error(e, "固件升级文件SFTP异步传输任务创建失败");

                    asyncResult = null;
                    
                    break;
                }

                //保存至本地存储区

                log.Debug("添加异步操作状态资源");

                resWorker.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(asyncResult));

                // Timeout checking and the cancel option are switched on only after the upload has
                // begun; OnUploadCompleted switches both off again.
                TTCheckHelper.UpdateEnable(__Instance,true);
                TTUIHelper.UpdateCanCancel(__Instance,true);
            }
            while(false);

            log.Debug("完成开始向远程设备传输固件升级文件");

            return asyncResult;
        }
        
        //异步回调方法，文件升级完成时调用

        void OnUploadCompleted(IAsyncResult param)
        {
            log.Debug("文件上传完成...");
            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }

            do
            {
                if(param == null) break;

                // The task comes from the async state set in BeginUploadFile, not from __Instance.
                var instance = param.AsyncState as ITTInstance;

                if(instance == null)
                {
                    log.Error("无法获取当前的任务实例");

                    break;
                }

                // The same lock UpgradeFirmware holds during setup, obtained from the instance so
                // both sides use one object.
                var taskLock = TTLockHelper.GetTaskLock(instance);

                if(taskLock == null)
                {
                    log.Error("无法获取任务的的线程锁对象");

                    instance.Shutdown();

                    break;
                }

                lock(taskLock)
                {
                    //禁止检查任务执行超时
                    TTCheckHelper.UpdateEnable(instance,false);

                    //隐藏操作按钮
                    TTUIHelper.UpdateCanCancel(instance,false);

                    // Stays true if any step fails before the device's reply string is read, which
                    // gives Error; a readable reply gives Succeed or Failed instead.
                    bool isError = true;

                    do
                    {
                        var sftpClient = TTResourceHelper.GetResource<SftpClient>(instance,"SftpClient");

                        if(sftpClient == null)
                        {
                            log.Error("无法获取SFTP客户端");

                            break;
                        }

                        try
                        {
                            // EndUploadFile rethrows any error from the transfer, so a failed
                            // upload is caught here and ends as Error.
                            sftpClient.EndUploadFile(param);
                        }
                        catch(Exception e)
                        {
                            log.Error(e, "固件升级文件SFTP传输失败");

                            break;
                        }

                        // The same path that was uploaded to is the value written to the device
                        // below.
                        var destPath = TTResourceHelper.GetResource<string>(instance,"RemoteFilePath");

                        if(string.IsNullOrEmpty(destPath))
                        {
                            log.Error("无法获取远程设备固件升级文件存储路径");

                            break;
                        }

                        var ip = TTResourceHelper.GetResource<string>(instance,"IPAddress");
                        
                        if(string.IsNullOrEmpty(ip))
                        {
                            log.Error("无法获取远程设备IP地址");

                            break;
                        }

                        IPAddress host = null;

                        try
                        {
                            // The stored address must be a literal IP address. A host name that
                            // the SFTP connection accepted fails to parse here and ends as Error.
                            host = IPAddress.Parse(ip);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "IP地址不合法: {0}", ip);

                            break;
                        }

                        log.Error("设置远程设备的固件升级文件路径");

                        //远程设备固件升级文件路径
                        VersionCode version = VersionCode.V2;
                        // An SNMP v2c Set to UDP port 161, using the community from SNMPSettings,
                        // writes the remote file path as an OctetString to a single OID.
                        IPEndPoint ep = new IPEndPoint(host, 161);
                        OctetString community = new OctetString(SNMPSettings.Community);
                        ObjectIdentifier oid = new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.3");
                        OctetString valueString = new OctetString(destPath);
                        List<Variable> variables = new List<Variable>();
                       
                        Variable variableFilePath = new Variable(oid, valueString);

                        variables.Add(variableFilePath);

                        //3000毫秒超时后，抛出异常
                        int timeOutMillsSeconds = 3000;

                        IList<Variable> ret = null;

                        try
                        {
                            ret = Messenger.Set(version, ep, community, variables, timeOutMillsSeconds);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "未能成功设备远程设备的固件升级文件路径");

                            break;
                        }

                        // An empty or missing response list counts as Error, not Failed.
                        if (ret == null)
                        {
                            log.Error("未能成功设置远程设备的固件升级文件路径");

                            break;
                        }

                        if(ret.Count < 1)
                        {
                            log.Error("未能成功设置远程设备的固件升级文件路径");

                            break;
                        }

                        //检查返回结果

                        var result = ret[0];

                        // Missing data or a non-string type breaks out without a log message and
                        // ends as Error.
                        if (result == null) break;
                        if (result.Data == null) break;
                        if (result.Data.TypeCode != SnmpType.OctetString) break;
                            
                        if (!(result.Data is OctetString valueResult))
                        {
                            log.Error("未能成功设置远程设备的固件升级文件路径");

                            break;
                        }

                        string resultValue = valueResult.ToString();
                        
                        if(string.IsNullOrEmpty(resultValue))
                        {
                            log.Error("未能成功设置远程设备的固件升级文件路径");

                            break;
                        }

                        isError = false;

                        // The device confirms the path by echoing it back. For example, sending
                        // /sytavik/system_update/fw.bin and receiving the same string gives
                        // Succeed; any other non-empty reply gives Failed.
                        if (resultValue == destPath)
                        {
                            instance.UpdateStatus("Succeed");
                        }
                        else
                        {
                            log.Error("未能成功设置远程设备的固件升级文件路径: Response String: {0}", resultValue);

                            instance.UpdateStatus("Failed");
                        }
                    }
                    while (false);

                    if (isError) instance.UpdateStatus("Error");
                }
            }
            while(false);

            log.Debug("事件完成");
        }

        //异步回调方法，文件升级过程中调用

        void OnUploadProgress(ulong param)
        {
            // Reads the size through __Instance, not from the IAsyncResult. OpenFileStream only
            // stores sizes of at least 1, so a smaller value means no usable size was found and
            // nothing is reported.
            ulong fileSize = TTResourceHelper.GetResource<ulong>(__Instance, "FileSize");

            if(fileSize < 1)
            {
                log.Error("无法获取传输的文件的大小");

                return;
            }

            // A count above the total is logged and not reported, which keeps the reported
            // fraction at or below 1.
            if(param > fileSize)
            {
                log.Error("已传输的文件大小大于总文件大小");

                return;
            }

            double a = param * 1.0;
            double b = fileSize * 1.0;

            // Gives the fraction done, between 0 and 1. For example, 512 bytes of a 2048-byte file
            // gives 512.0 / 2048.0 = 0.25. Both values are converted to double first, so the
            // division is not integer division.
            double r = a / b;

            float f = (float)r;

            TTUIHelper.UpdateProgress(__Instance, f);
        }
    }
}
