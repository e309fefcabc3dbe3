/*
 * Pushes a Modbus IO channel-group configuration, given as JSON, to a remote device and then
 * restarts the device's Modbus service, all inside a task instance that has UI, timeout, main and
 * singleton workers. UpdateChannelGroupList builds the task and, while holding the task lock,
 * takes these steps in order: it stores the IP address and JSON as resources, reads the remote
 * file path over SNMP, stops the Modbus service, opens an SFTP client, writes the JSON as an XML
 * memory stream and starts an asynchronous upload. The helpers share state only through named
 * resources in the resource worker, so each step relies on the resources added by the steps before
 * it. OnUploadCompleted ends the upload under the same lock, asks the device to restart the
 * service and sets the final status. OnUploadProgress turns the byte counts into a fraction for
 * the progress bar.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using Newtonsoft.Json.Linq;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using TorvoLin.Common.TATK;
using ValriNia.P600.XML;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// IDataLinkChannelGroupBRemoter的实现类
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupBRemoter", Type = typeof(IDataLinkChannelGroupBRemoter))]
    public class DataLinkChannelGroupBRemoterImpl : IDataLinkChannelGroupBRemoter, ITTSingleton
    {
        /// <summary>
        /// 对象的日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Modbus IO组态文件的XML解析器
        /// </summary>
        [AppResource("ModBusIOXmlWriter")]
        public IModBusIOXmlWriter ModBusIOXmlWriter;

        /// <summary>
        /// 当前的任务对象
        /// </summary>
        public object Task { get; set; }

        /// <summary>
        /// 修改设备的通道分组列表
        /// </summary>
        /// <param name="param">通道分组列表，格式如下：{ IPAddress: ‘192.168.1.200’，ModBusIO: { ... } }</param>
        public void UpdateChannelGroupList(JToken param)
        {
            log.Debug("修改设备的通道分组列表...");

            // 判断修改设备的通道分组列表的参数是否正确
            if (param == null)
            {
                // A null parameter returns before any task exists, so no page is shown and no
                // status is reported.
                goto END;
            }

            // 获取远程主机IP地址
            string ipAddress = param.Value<string>("IPAddress");
            // A missing or empty address is handled the same way: no task is created.
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto END;
            }

            // 获取通道分组配置数据
            JToken channelGroupList = param["ModBusIO"];

            // 创建任务实例
            ITTInstance instance = new TTInstanceImpl();

            // 创建并添加用户界面工作者
            ITTUIWorker ui = new TTUIWorkerImpl();
            // The page starts with cancellation off. BeginUploadFile turns it on only once the
            // transfer is running, and OnUploadCompleted turns it off again before the restart
            // request.
            ui.OnCreateUI = () =>
            {
                var page = new ChannelGroupBTaskPage();
                page.CanCancel = false;
                return page;
            };
            instance.AddObject(ui);

            // 创建任务超时的检查者
            ITTTimeoutChecker timeout = new TTTimeoutCheckerImpl();
            // The checker starts disabled and is enabled through TTCheckHelper.UpdateEnable only
            // while the upload runs. Total is 20 * 60 = 1200 in the checker's own unit.
            timeout.Enable = false;
            timeout.IsError = true;
            timeout.BackWait = false;
            timeout.Total = 20 * 60;
            instance.AddObject(timeout);

            // 创建并添加主任务工作者
            ITTMainWorker main = new TTMainWorkerImpl();
            instance.AddObject(main);

            // 创建并添加单例任务工作者
            ITTSingletonWorker singleton = new TTSingletonWorkerImpl();
            singleton.Singleton = this;
            instance.AddObject(singleton);

            // 运行任务实例
            instance.Run();

            // 获取任务实例执行锁
            object taskLock = TTLockHelper.GetTaskLock(instance);
            // If no lock can be obtained, the task is shut down straight away and no status is
            // set.
            if (taskLock == null)
            {
                instance.Shutdown();
                goto END;
            }

            // The whole setup runs under this lock. OnUploadCompleted also takes the task's lock
            // before it sets a status, so a fast upload cannot report its result while setup is
            // still under way.
            lock (taskLock)
            {
                // SFTP传输任务的异步操作状态
                IAsyncResult result = null;
                // This flag records that step 2 has run, so the ERROR path knows whether the
                // service has to be brought back up.
                bool serviceStopped = false;

                // 获取资源工作者
                ITTResourceWorker resource = null;
                // The resource worker is the only channel the helpers below use to pass data to
                // each other, so failing to find it ends the task with Error.
                instance.TryGetObject("ResourceWorker", out resource);
                if (resource == null)
                {
                    // Nothing on the device has been touched yet, so result stays null and the
                    // status simply becomes Error.
                    goto ERROR;
                }

                // 创建并添加远程设备的IP地址资源
                resource.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipAddress));

                // 创建并添加Modbus通道分组配置资源
                if (channelGroupList != null)
                {
                    // If "ModBusIO" is absent, no resource is added. GetMemoryStream then produces
                    // an empty stream with FileSize 0, and that empty stream is still uploaded.
                    resource.AddResource("ModBusIO", new TTManagedResourceImpl<JToken>(channelGroupList));
                }

                // 向远程设备写入Modbus IO组态文件
                // 1. 获取远程设备上Modbus IO组态文件存储路径
                string remoteFilePath = GetRemoteFilePath(instance);
                // The path lookup comes before the service is stopped, so a failed lookup leaves
                // the device's service as it was.
                if (string.IsNullOrEmpty(remoteFilePath))
                {
                    goto ERROR;
                }

                // 2. 关闭远程设备上的Modbus服务
                if (!CloseRemoteModBusService(instance))
                {
                    // The service is stopped before the upload, so the file is replaced while
                    // nothing is using it. It is restarted from OnUploadCompleted, or below if a
                    // later step fails.
                    goto ERROR;
                }
                // CloseRemoteModBusService also returns true when the service was not reported as
                // running, so this flag can be set even though no stop request was sent.
                serviceStopped = true;

                // 3. 创建SFTP客户端
                SftpClient sftp = OpenSftpClient(instance);
                // From here on serviceStopped is true, so any failure leads to a restart request
                // on the ERROR path.
                if (sftp == null)
                {
                    goto ERROR;
                }

                // 4. 创建通道分组配置XML文件的内存流
                MemoryStream ms = GetMemoryStream(instance);
                // A null stream means no resource worker was found or the stream could not be
                // created.
                if (ms == null)
                {
                    goto ERROR;
                }

                // 5. 开始执行SFTP传输任务
                result = BeginUploadFile(instance);

            // Setup also falls through to this label. A non-null result means the upload has
            // begun, and OnUploadCompleted then owns the final status.
            ERROR:
                // 出现任何异常就停止任务
                if (result == null)
                {
                    if (serviceStopped)
                    {
                        // The restart response is not checked here, because the status becomes
                        // Error whatever the device answers.
                        RestartRemoteModBusService(instance);
                    }
                    instance.UpdateStatus("Error");
                }
            }

        // The method returns as soon as the upload has begun. Completion is handled later, on the
        // callback.
        END:
            log.Debug("修改完成");
            return;
        }

        /// <summary>
        /// 获取远程设备上Modbus IO组态文件的存储路径
        /// </summary>
        /// <param name="param">任务实例对象，数类型为 >ITTInstance</param>
        /// <returns>远程设备上Modbus IO组态文件的存储路径</returns>
        private string GetRemoteFilePath(object param)
        {
            // 远程设备上的Modbus IO组态文件存储路径
            string filePath = null;

            // 验证任务实例对象是否存在
            ITTInstance instance = param as ITTInstance;
            // Every failure jumps to END with filePath still null, and the caller treats null as
            // an error.
            if (instance == null)
            {
                goto END;
            }

            // 获取资源工作者
            ITTResourceWorker resource = null;
            instance.TryGetObject("ResourceWorker", out resource);
            if (resource == null)
            {
                goto END;
            }

            // 获取远程设备的IP地址
            string ipAddress = resource.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto END;
            }

            IPAddress hostAddress = null;
            try
            {
                // IPAddress.Parse throws on text that is not an IP address. That exception is
                // logged and the method returns null.
                hostAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto END;
            }

            // 执行远程Modbus IO组态文件存储路径请求
            IList<Variable> result = null;
            try
            {
                // This is an SNMP v1 GET for a single OID, sent to UDP port 161 with the community
                // from SNMPSettings and a 3000 ms timeout. A timeout or an error reply raises an
                // exception, which is caught below.
                result = Messenger.Get(VersionCode.V1,
                    new IPEndPoint(hostAddress, 161),
                    new OctetString(SNMPSettings.Community),
                    new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.1")) },
                    3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法获取MODBUS组态配置文件存储路径");
                goto END;
            }

            // 验证联络结果
            if (result == null)
            {
                goto END;
            }

            // Exactly one variable is expected back, because exactly one was requested.
            if (result.Count != 1)
            {
                goto END;
            }

            // 获取响应变量对象
            Variable r = result[0];
            if (r == null)
            {
                goto END;
            }

            // 获取响应数据对象
            ISnmpData data = r.Data;
            if (data == null)
            {
                goto END;
            }

            // 从响应数据获取组态文件存储路径
            if (data.TypeCode == SnmpType.OctetString)
            {
                // The pattern match is a second guard after the TypeCode test, so a null from the
                // cast still ends in failure.
                OctetString snmpStr = data as OctetString;
                if (snmpStr == null)
                {
                    goto END;
                }

                // OctetString bytes are decoded as UTF-8. Any other SNMP type falls back to its
                // ToString text.
                filePath = snmpStr.ToString(System.Text.Encoding.UTF8);
            }
            else
            {
                filePath = data.ToString();
            }

            // 验证组态文件存储路径
            if (string.IsNullOrEmpty(filePath))
            {
                goto END;
            }

            // 添加资源
            resource.AddResource("RemoteFilePath", new TTManagedResourceImpl<string>(filePath));

        // On success the path has been stored as "RemoteFilePath", where BeginUploadFile reads it
        // back.
        END:
            return filePath;
        }

        /// <summary>
        /// 检查远程设备上的Modbus服务是否处于运行状态
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private bool IsRemoteModBusServiceRunning(object param)
        {
            // The default is false, so any lookup or SNMP failure counts as "not running".
            // CloseRemoteModBusService then sends no stop request and reports success.
            bool isRunning = false;

            // 让SNMP客户端向设备查询远程设备上Modbus IO服务的状态
            // 1. 获取远程设备的IP地址
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            // TTResourceHelper reads the IP address straight from the task object passed in.
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto END;
            }

            IPAddress hostAddress = null;
            try
            {
                hostAddress = IPAddress.Parse(ipAddress);
            }
            catch (Exception ex)
            {
                log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                goto END;
            }

            // 2. 执行状态查询请求
            IList<Variable> result = null;
            try
            {
                // This queries the same OID that the stop and restart requests write to.
                result = Messenger.Get(VersionCode.V1,
                    new IPEndPoint(hostAddress, 161),
                    new OctetString(SNMPSettings.Community),
                    new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.2")) },
                    3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法检查远程设备的MODBUS服务是否正在运行");
                goto END;
            }

            // 验证联络结果
            if (result == null)
            {
                goto END;
            }

            if (result.Count != 1)
            {
                goto END;
            }

            // 获取响应变量对象
            Variable r = result[0];
            if (r == null)
            {
                goto END;
            }

            // 获取响应数据对象
            ISnmpData data = r.Data;
            if (data == null)
            {
                goto END;
            }

            // 从响应数据获取Modbus服务的状态字符串
            string disconveredName = null;
            if (data.TypeCode == SnmpType.OctetString)
            {
                OctetString snmpStr = data as OctetString;
                if (snmpStr == null)
                {
                    // ERROR and END are the same exit, and both return isRunning as it stands at
                    // that point.
                    goto ERROR;
                }

                disconveredName = snmpStr.ToString(System.Text.Encoding.UTF8);
            }
            else
            {
                disconveredName = data.ToString();
            }

            // 验证Modbus服务的状态
            if (string.IsNullOrEmpty(disconveredName))
            {
                goto ERROR;
            }
            else
            {
                // Only the exact, case-sensitive string "running" counts as running. Any other
                // text, such as "stopped", yields false.
                if (disconveredName == "running")
                {
                    isRunning = true;
                }
                else
                {
                    isRunning = false;
                }
            }

        ERROR:
        END:
            return isRunning;
        }

        /// <summary>
        /// 关闭远程设备上的Modbus服务
        /// </summary>
        /// <param name="param"></param>
        private bool CloseRemoteModBusService(object param)
        {
            // The default is true, so a service that is not reported as running needs no request,
            // and the upload goes ahead.
            bool success = true;

            // 先检查远程设备上的Modbus服务是否已经关闭
            if (IsRemoteModBusServiceRunning(param))
            {
                // 关闭远程设备上的Modbus服务失败（默认）
                success = false;

                // 让SNMP客户端向设备发送关闭远程设备上Modbus服务的请求
                // 1. 获取远程设备的IP地址
                string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
                if (string.IsNullOrEmpty(ipAddress))
                {
                    goto ERROR;
                }

                IPAddress hostAddress = null;
                try
                {
                    hostAddress = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                    goto ERROR;
                }

                // 2. 执行关闭请求
                IList<Variable> result = null;
                try
                {
                    // This is an SNMP SET that writes "stop" to the service-state OID, using the
                    // same endpoint, community and timeout as the query.
                    result = Messenger.Set(VersionCode.V1,
                        new IPEndPoint(hostAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.2"), new OctetString("stop")) },
                        3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法关闭关闭远程设备上的MODBUS服务");
                    goto ERROR;
                }

                // 验证联络结果
                if (result == null)
                {
                    goto ERROR;
                }

                if (result.Count != 1)
                {
                    success = false;
                }

                // 获取响应变量对象
                Variable r = result[0];
                if (r == null)
                {
                    goto ERROR;
                }

                // 获取响应数据对象
                ISnmpData data = r.Data;
                if (data == null)
                {
                    goto ERROR;
                }

                // 从响应数据获取关闭请求的结果字符串
                string disconveredName = null;
                if (data.TypeCode == SnmpType.OctetString)
                {
                    OctetString snmpStr = data as OctetString;
                    if (snmpStr == null)
                    {
                        goto ERROR;
                    }

                    disconveredName = snmpStr.ToString(System.Text.Encoding.UTF8);
                }
                else
                {
                    disconveredName = data.ToString();
                }

                // 验证关闭Modbus服务的结果
                if (disconveredName == "stop")
                {
                    // The stop counts as successful only when the device echoes back exactly
                    // "stop". Any other reply leaves success false and aborts the upload.
                    success = true;
                }
            }

        // Every error jump returns false, because success was reset before the request was sent.
        ERROR:
            return success;
        }

        /// <summary>
        /// 重新启动远程设备上的Modbus服务
        /// </summary>
        /// <param name="param">任务实例对象</param>
        private void RestartRemoteModBusService(object param)
        {
            // No check is made here. Because IPAddress.Parse runs inside the try below, a missing
            // or invalid address is logged as a failed restart.
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            try
            {
                // The reply is ignored. This call is best-effort cleanup on the error path of
                // UpdateChannelGroupList.
                Messenger.Set(VersionCode.V1,
                    new IPEndPoint(IPAddress.Parse(ipAddress), 161),
                    new OctetString(SNMPSettings.Community),
                    new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.2"), new OctetString("restart")) },
                    3000);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法重启远程设备上的MODBUS服务");
            }
        }

        /// <summary>
        /// 释放XML文件内存流对象
        /// </summary>
        /// <param name="ms">XML文件内存流对象</param>
        private void DisposeMemoryStream(MemoryStream ms)
        {
            if (ms == null)
            {
                goto END;
            }

            // 刷新内存流的缓冲区
            try
            {
                // A flush failure is logged, and the code still falls through to Dispose.
                ms.Flush();
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法刷新内存流的缓冲区");
                goto ERROR;
            }

        // This label is reached both by the jump and by fall-through, so the stream is disposed in
        // every non-null case.
        ERROR:
            // 释放内存流资源
            ms.Dispose();
            ms = null;
            
        END:
            return;
        }

        /// <summary>
        /// 创建用于传输Modbus通道分组配置的XML文件内存流
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private MemoryStream GetMemoryStream(object param)
        {
            // XML文件内存流
            MemoryStream memoryStream = null;

            // 验证任务实例对象是否存在
            ITTInstance instance = param as ITTInstance;
            if (instance == null)
            {
                goto END;
            }

            // 获取资源工作者
            ITTResourceWorker resource = null;
            instance.TryGetObject("ResourceWorker", out resource);
            if (resource == null)
            {
                goto END;
            }

            // 创建XML文件内存流
            try
            {
                // The initial capacity is 1024 bytes, and the stream grows as needed for larger
                // documents.
                memoryStream = new MemoryStream(1024);
            }
            catch (Exception ex)
            {
                log.Error(ex, "无法创建内存流");
                goto END;
            }

            // 将通道分组列表对象写入到XML文件输出流
            JToken channelGroupList = resource.GetResource<JToken>("ModBusIO");
            // Without channel-group data the stream stays empty. Its Length is then 0, which turns
            // off progress reporting.
            if (channelGroupList != null)
            {
                // 创建XML文件对象
                XmlDocument document = new XmlDocument();
                // The declaration names UTF-8, and XmlDocument.Save(Stream) uses the declared
                // encoding when it writes the bytes.
                XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "UTF-8", null);
                document.AppendChild(declaration);

                // 将组态文件对象转换为XML文件节点对象
                XmlNode channelGroupNode = ModBusIOXmlWriter.ToNode(document, null, channelGroupList);
                // If the writer returns no node, the document holds only the declaration and is
                // uploaded as that.
                if (channelGroupNode != null)
                {
                    document.AppendChild(channelGroupNode);
                }

                // 将XML文件节点对象输入到输出流
                try
                {
                    // After saving, the position is at the end of the stream. The Seek back to 0
                    // is needed so that the SFTP upload reads from the first byte instead of
                    // sending nothing.
                    document.Save(memoryStream);
                    memoryStream.Flush();

                    // 将流的位置重置到开始位置
                    memoryStream.Seek(0, SeekOrigin.Begin);
                }
                catch (Exception ex)
                {
                    // A save failure is only logged. The stream is still registered and returned,
                    // possibly partly written.
                    log.Error(ex, "未能成功将XML文件保存到内存流");
                }
            }

            // 计算并保存文件大小
            long fileSize = memoryStream.Length;
            // FileSize is the denominator that OnUploadProgress divides by.
            resource.AddResource("FileSize", new TTManagedResourceImpl<long>(fileSize));

            // 添加资源
            resource.AddResource("MemoryStream", new TTUnmanagedResourceImpl<MemoryStream>(memoryStream, DisposeMemoryStream));

        // The stream is registered as an unmanaged resource with DisposeMemoryStream as its
        // cleanup, so the task owns its release.
        END:
            return memoryStream;
        }

        /// <summary>
        /// 释放SFTP客户端对象
        /// </summary>
        /// <param name="param">SFTP客户端对象</param>
        private void DisposeSftpClient(SftpClient param)
        {
            if (param == null)
            {
                goto END;
            }

            // 关闭FTP连接
            if (param.IsConnected)
            {
                // A disconnect error is logged, and Dispose is still attempted.
                try
                {
                    param.Disconnect();
                }
                catch (Exception ex)
                {
                    log.Error(ex, "SFTP连接关闭失败");
                }
            }
            
            // 释放SFTP客户端
            try
            {
                // This is reached whether or not the client was connected, so the client is always
                // released once it is non-null.
                param.Dispose();
            }
            catch (Exception ex)
            {
                log.Error(ex, "SFTP客户端释放失败");
            }

        END:
            return;
        }

        /// <summary>
        /// 打开SFTP客户端
        /// </summary>
        /// <param name="param">任务实例对象，数类型为 >ITTInstance</param>
        private SftpClient OpenSftpClient(object param)
        {
            SftpClient sftp = null;

            log.Debug("打开SFTP客户端...");

            // 验证任务实例对象是否存在
            ITTInstance instance = param as ITTInstance;
            // Every early exit returns null, and UpdateChannelGroupList treats null as a failure.
            if (instance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto END;
            }

            // 获取资源工作者
            ITTResourceWorker resource = null;
            instance.TryGetObject("ResourceWorker", out resource);
            if (resource == null)
            {
                log.Error("无法获取资源任务");
                goto END;
            }

            // 获取远程设备IP地址
            string remoteIPAddress = resource.GetResource<string>("IPAddress");
            if (string.IsNullOrEmpty(remoteIPAddress))
            {
                log.Error("无法获取远程设备IP地址");
                goto END;
            }

            // 创建远程访问
            try
            {
                // This is an SSH.NET SftpClient for port 22. The constructor validates its
                // arguments and can throw before any network traffic happens.
                sftp = new SftpClient(remoteIPAddress, 22, "<sftp-user>", "<sftp-password>");
            }
            catch (Exception ex)
            {
                log.Error(ex, "未能成功打开SFTP客户端");
                // At this point sftp is still null because the constructor threw, so
                // DisposeSftpClient returns at once.
                DisposeSftpClient(sftp);
                sftp = null;
                goto END;
            }

            // 打开连接
            try
            {
                sftp.Connect();
            }
            catch (Exception ex)
            {
                // When the connection fails, the client is disposed and null is returned, which
                // makes the caller restart the service and report Error.
                log.Error(ex, "未能成功打开FTP连接");
                DisposeSftpClient(sftp);
                sftp = null;
            }

            log.Debug("添加SFTP客户端资源");
            // The client is registered with DisposeSftpClient as its cleanup, so the task
            // disconnects and releases it.
            resource.AddResource("SftpClient", new TTUnmanagedResourceImpl<SftpClient>(sftp, DisposeSftpClient));

        END:
            log.Debug("完成打开SFTP客户端");
            return sftp;
        }

        /// <summary>
        /// 开始向远程设备传输XML文件
        /// </summary>
        /// <param name="param">任务实例对象，数类型为 >ITTInstance</param>
        private IAsyncResult BeginUploadFile(object param)
        {
            IAsyncResult result = null;

            log.Debug("开始向远程设备传输MODBUS组态文件...");

            // 验证任务实例对象是否存在
            ITTInstance instance = param as ITTInstance;
            if (instance == null)
            {
                log.Error("无法获取当前的正在执行的任务");
                goto END;
            }

            // 获取资源工作者
            ITTResourceWorker resource = null;
            instance.TryGetObject("ResourceWorker", out resource);
            if (resource == null)
            {
                log.Error("无法获取资源任务");
                goto END;
            }

            // 获取SFTP客户端
            SftpClient sftpClient = resource.GetResource<SftpClient>("SftpClient");
            // The three resources read here come from OpenSftpClient, GetMemoryStream and
            // GetRemoteFilePath. This is why the caller runs those steps first.
            if (sftpClient == null)
            {
                log.Error("无法获取SFTP客户端");
                goto END;
            }

            // 获取XML流
            MemoryStream ms = resource.GetResource<MemoryStream>("MemoryStream");
            if (ms == null)
            {
                log.Error("无法获取内存流");
                goto END;
            }

            // 获取远程文件路径
            string remoteFilePath = resource.GetResource<string>("RemoteFilePath");
            if (string.IsNullOrEmpty(remoteFilePath))
            {
                log.Error("无法获取远程设备MODBUS组态文件存储路径");
                goto END;
            }

            log.Debug("向远程设备上传MODBUS组态文件");
            try
            {
                // The task instance is passed as the async state, so OnUploadCompleted can recover
                // it from AsyncState. The progress callback receives the number of bytes uploaded
                // so far.
                result = sftpClient.BeginUploadFile(ms, remoteFilePath, new AsyncCallback(OnUploadCompleted), instance, new Action<ulong>(OnUploadProgress));
            }
            catch (Exception ex)
            {
                // A failure here returns null, which makes the caller restart the service and
                // report Error.
                log.Error(ex, "MODBUS组态文件SFTP异步传输任务创建失败");
                result = null;
                goto END;
            }

            log.Debug("添加异步操作状态资源");
            // The IAsyncResult is kept as a resource alongside the client that produced it.
            resource.AddResource("AsyncResult", new TTManagedResourceImpl<IAsyncResult>(result));

            // 允许主动断开连接
            TTCheckHelper.UpdateEnable(Task, true);
            // Cancellation and the timeout check are enabled only at this point, once a transfer
            // actually exists that can be stopped.
            TTUIHelper.UpdateCanCancel(Task, true);

        END:
            log.Debug("完成开始向远程设备传输MODBUS组态文件");
            return result;
        }

        /// <summary>
        /// 接收异步传输完成事件
        /// </summary>
        /// <param name="param">异步操作状态对象，其中的状态对象为 >ITTInstance</param>
        private void OnUploadCompleted(IAsyncResult param)
        {
            log.Debug("文件上传完成...");

            // SSH.NET can end a failed upload on the thread that began it, which holds the task's
            // lock: the end is then handled on a thread of its own, which waits for that lock.
            if (TTLockHelper.EndOnOwnThreadIfLockHeld(param, OnUploadCompleted))
            {
                return;
            }

            // A null IAsyncResult carries no task, so nothing can be reported.
            if (param == null)
            {
                goto END;
            }

            // 获取任务实例
            ITTInstance instance = param.AsyncState as ITTInstance;
            // AsyncState is the instance that BeginUploadFile passed as its state argument.
            if (instance == null)
            {
                log.Error("无法获取当前的任务实例");
                goto END;
            }

            // 获取锁任务
            ITTLockWorker lockWorker = null;
            // The lock is taken from the task's lock worker, because the caller's local lock
            // variable is not reachable from this callback.
            instance.TryGetObject("LockWorker", out lockWorker);
            if (lockWorker == null)
            {
                log.Error("无法获取锁任务");
                goto END;
            }

            // 获取线任务锁
            object taskLock = lockWorker.TaskLock;
            if (taskLock == null)
            {
                log.Error("无法获取任务的的线程锁对象");
                goto END;
            }

            // Taking the lock here makes this handler wait until UpdateChannelGroupList has left
            // its setup block.
            lock (taskLock)
            {
                // 重新启动远程设备中运行的Modbus IO服务
                string restartResult = null;
                // The default is true. It becomes false when EndUploadFile rethrows the failure of
                // the asynchronous upload.
                bool uploaded = true;
                try
                {
                    // EndUploadFile must be called with the same IAsyncResult that BeginUploadFile
                    // returned. The client is looked up from the task's resources.
                    SftpClient sftpClient = TTResourceHelper.GetResource<SftpClient>(instance, "SftpClient");
                    sftpClient.EndUploadFile(param);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "MODBUS组态文件SFTP传输失败");
                    uploaded = false;
                }

                // 禁止主动断开连接
                TTCheckHelper.UpdateEnable(instance, false);
                // The transfer has ended, so cancelling and timing out are switched off before the
                // restart request.
                TTUIHelper.UpdateCanCancel(instance, false);

                // 获取远程设备的IP地址资源
                string ipAddress = TTResourceHelper.GetResource<string>(instance, "IPAddress");
                // Every failure from here on jumps to ERROR, where it is reported as Failed, not
                // Error.
                if (string.IsNullOrEmpty(ipAddress))
                {
                    goto ERROR;
                }

                // 将IP地址解析为设备地址
                IPAddress hostAddress = null;
                try
                {
                    hostAddress = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "IP地址不合法: IPAddress: {0}", ipAddress);
                    goto ERROR;
                }

                // 请求远程设备服务重启
                IList<Variable> result = null;
                try
                {
                    // The restart is requested even when the upload failed, so the service stopped
                    // before the upload comes back in either case.
                    result = Messenger.Set(VersionCode.V1,
                        new IPEndPoint(hostAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.3.7.2"), new OctetString("restart")) },
                        3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "无法重启远程设备上的MODBUS服务");
                    goto ERROR;
                }

                // 验证联络结果
                if (result == null)
                {
                    goto ERROR;
                }

                if (result.Count != 1)
                {
                    goto ERROR;
                }

                // 获取响应变量对象
                Variable r = result[0];
                if (r == null)
                {
                    goto ERROR;
                }

                // 获取响应数据对象
                ISnmpData data = r.Data;
                if (data == null)
                {
                    goto ERROR;
                }

                // 从响应数据获取重启请求的结果
                if (data.TypeCode == SnmpType.OctetString)
                {
                    OctetString snmpStr = data as OctetString;
                    if (snmpStr == null)
                    {
                        goto ERROR;
                    }

                    restartResult = snmpStr.ToString(System.Text.Encoding.UTF8);
                }
                else
                {
                    // A non-OctetString reply is turned into text with ToString, and that text
                    // will not equal "restart" unless the device sends exactly that.
                    restartResult = data.ToString();
                }

            // Both the jumps and normal fall-through arrive here. Success needs both a completed
            // upload and the device echoing exactly "restart".
            ERROR:
                // 检查重新启动远程设备中运行的Modbus IO服务结果
                if (uploaded && restartResult == "restart")
                {
                    instance.UpdateStatus("Succeed");
                }
                else
                {
                    instance.UpdateStatus("Failed");
                }
            }

        END:
            log.Debug("事件完成");
            return;
        }

        /// <summary>
        /// 接收异步进度事件
        /// </summary>
        /// <param name="param">已传输的字节数</param>
        private void OnUploadProgress(ulong param)
        {
            // 获取文件大小
            long fileSize = TTResourceHelper.GetResource<long>(Task, "FileSize");
            // A size below 1 covers the empty stream of 0 bytes, and so avoids dividing by zero.
            // No progress is shown in that case.
            if (fileSize < 1)
            {
                log.Error("无法获取传输的文件的大小");
                goto END;
            }

            // 计算传输进度
            double currentByte = param * 1.0;
            double totalByte = fileSize * 1.0;
            // This guard keeps the reported progress between 0 and 1.
            if (currentByte > totalByte)
            {
                log.Error("已传输的文件大小大于总文件大小");
                goto END;
            }

            // For example, 512 bytes uploaded out of 2048 gives 512 / 2048 = 0.25, which is sent
            // to the progress bar as 0.25f.
            double result = currentByte / totalByte;
            float progress = (float)result;

            // 刷新进度条
            TTUIHelper.UpdateProgress(Task, progress);

        END:
            return;
        }
    }
}
