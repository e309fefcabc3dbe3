/*
 * Runs an external OpenDHCPServer helper for one network adapter at a time, keyed by the adapter's
 * WMI SettingId. OpenDHCPServer reads the adapter's address, mask, gateway and DNS from
 * Win32_NetworkAdapterConfiguration, rewrites LISTEN_ON and RANGE_SET in
 * Tools\OpenDHCPServer\OpenDHCPServer.ini under the base directory, then starts
 * OpenDHCPServer.exe. DHCPServerOpened compares its argument with the recorded adapter id, and
 * when none is recorded it can adopt a running helper and confirm it against the INI listen
 * address. The recorded id and process are shared state that the three service methods change only
 * inside lock (lockObj).
 */
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.IO.INI;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text;
using ValriNia.Common.DHCP.Service;

namespace ValriNia.Common.DHCP.Service.Impl
{
    /// <summary>
    /// <para>名称:DHCP服务实现</para>
    /// <para>说明:DHCP服务器实现</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    [AppConfig(Name = "DHCPService", Type = typeof(IDHCPService))]
    public class DHCPServiceImpl : IDHCPService, IDisposable
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 线程锁使用的访问对象
        /// </summary>
        public object lockObj = new object();

        /// <summary>
        /// 打开的DHCP服务关联的网卡ID
        /// </summary>
        public string __NetworkCardId = null;

        /// <summary>
        /// DHCP服务程序进程
        /// </summary>
        public Process __OpenDHCPServerProcess = null;

        /// <summary>
        /// 构造方法
        /// </summary>
        public DHCPServiceImpl()
        {

        }

        /// <summary>
        /// 转义WQL查询中的字符串值
        /// </summary>
        /// <param name="value">需要转义的值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeWqlValue(string value)
        {
            if (value == null) {
                return null;
            }
            // Backslashes are doubled before quotes are escaped, so the backslash put before a
            // quote is not doubled again: a'b\c becomes a\'b\\c. A null value stays null, and
            // string concatenation turns it into an empty SettingId in the query.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// 打开DHCP服务器功能的方法
        /// </summary>
        /// <param name="param">开启DHCP服务器的参数：网卡ID</param>
        public void OpenDHCPServer(string param)
        {
            log.Debug($"在指定的网卡上打开DHCP服务器...");
            lock (lockObj) {
                //如果DHCP服务器有打开，则需要先关闭
                log.Debug("关闭OpenDHCPServer进程");
                // Any running helper is stopped first, whatever adapter it served, so only one is
                // ever tracked; WaitForExit blocks until the killed process has ended before the
                // configuration is rewritten and a new helper started.
                if (__OpenDHCPServerProcess != null) {
                    if (!__OpenDHCPServerProcess.HasExited) {
                        __OpenDHCPServerProcess.Kill();
                        __OpenDHCPServerProcess.WaitForExit();
                    }
                    __OpenDHCPServerProcess = null;
                    __NetworkCardId = null;
                }
                //重新对条件进行赋值
                __NetworkCardId = param;
                //查询网卡信息
                log.Debug("查询网卡信息");
                // These hold the first entry of each WMI array; the search stops at the first
                // IP-enabled configuration that yields a non-empty address.
                string ipAddress = null;
                string ipSubnet = null;
                string ipDefaultIPGateway = null;
                string ipDNSServerSearchOrder = null;
                bool ipEnabled = false;
                // SettingId is compared as a quoted WQL string, which is why the id goes through
                // EscapeWqlValue; only the five properties read below are selected.
                ManagementObjectSearcher networkAdapterConfiguration = new ManagementObjectSearcher(
                    "SELECT DefaultIPGateway, DNSServerSearchOrder, IPAddress, IPEnabled, IPSubnet FROM Win32_NetworkAdapterConfiguration WHERE SettingId='" + EscapeWqlValue(__NetworkCardId) + "'"
                );
                ManagementObjectCollection configCollection = networkAdapterConfiguration.Get();
                ManagementObject configItem;
                if (configCollection != null && configCollection.Count > 0) {
                    foreach(object configObj in configCollection) {
                        configItem = configObj as ManagementObject;
                        // IPEnabled is cast straight to bool, and configurations with IP disabled
                        // are passed over.
                        ipEnabled = (bool)configItem["IPEnabled"];
                        if (ipEnabled) {
                            string[] ips = configItem["IPAddress"] as string[];
                            if (ips != null && ips.Length > 0) {
                                ipAddress = ips[0];
                                // Subnet
                                string[] ip_Subnets = configItem["IPSubnet"] as string[];
                                if (ip_Subnets != null && ip_Subnets.Length > 0) {
                                    ipSubnet = ip_Subnets[0];
                                }
                                // Gateway
                                string[] gateways = configItem["DefaultIPGateway"] as string[];
                                if (gateways != null && gateways.Length > 0) {
                                    ipDefaultIPGateway = gateways[0];
                                }
                                // DNS
                                string[] dnses = configItem["DNSServerSearchOrder"] as string[];
                                if (dnses != null && dnses.Length > 0) {
                                    ipDNSServerSearchOrder = dnses[0];
                                }

                                if (!string.IsNullOrEmpty(ipAddress)) {
                                    if (string.IsNullOrEmpty(ipDefaultIPGateway)) {
                                        ipDefaultIPGateway = ipAddress;
                                    }
                                    if (string.IsNullOrEmpty(ipDNSServerSearchOrder)) {
                                        ipDNSServerSearchOrder = ipDefaultIPGateway;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }

                // Without an address neither the INI file nor the helper is touched; only a
                // warning is logged.
                if (!string.IsNullOrEmpty(ipAddress)) {
                    log.Debug("获取到了网卡的信息：IPAddress：" + ipAddress);
                    //解析IP地址
                    log.Debug("修改OpenDHCPServer程序的配置文件");
                    string listenOnIpAddress = null;
                    string startDHCPRangeIpAddress = null;
                    string[] iPs = ipAddress.Split('.');
                    if (iPs != null && iPs.Length > 3) {
                        StringBuilder ipPrefixBuilder = new StringBuilder();
                        ipPrefixBuilder.Append(iPs[0]);
                        ipPrefixBuilder.Append(".");
                        ipPrefixBuilder.Append(iPs[1]);
                        ipPrefixBuilder.Append(".");
                        ipPrefixBuilder.Append(iPs[2]);
                        ipPrefixBuilder.Append(".");
                        listenOnIpAddress = ipPrefixBuilder.ToString() + "160";
                        startDHCPRangeIpAddress = ipPrefixBuilder.ToString() + "254";

                        //判断OpenDHCPServer程序的相关配置文件是否存在
                        DHCPINIDocument iniDocument = new DHCPINIDocument();
                        IINISection listenOnSection = null;
                        IINISection rangeSetSection = null;

                        // Both the INI file and the executable live in
                        // BaseDirectory\Tools\OpenDHCPServer; DHCPServerOpened rebuilds the same
                        // path to read the file back.
                        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                        string toolsDir = Path.Combine(baseDir, "Tools");
                        string IPToolsDir = Path.Combine(toolsDir, "OpenDHCPServer");
                        string configFileName = "OpenDHCPServer.ini";
                        string configFilePath = Path.Combine(IPToolsDir, configFileName);

                        // An existing file keeps its other sections and only these two are
                        // replaced; the name indexer gives null for a missing section, so such a
                        // file needs both LISTEN_ON and RANGE_SET.
                        if (File.Exists(configFilePath)) {
                            //1.载入DHCPINIDocument
                            iniDocument.Load(configFilePath);
                            //2.获取相关配置
                            listenOnSection = iniDocument["LISTEN_ON"];
                            rangeSetSection = iniDocument["RANGE_SET"];
                        }
                        else {
                            //1.创建新的DHCPINIDocument
                            listenOnSection = iniDocument.CreateSection("LISTEN_ON");
                            rangeSetSection = iniDocument.CreateSection("RANGE_SET");
                        }

                        //3.修改配置内容
                        listenOnSection.Clear(); //删除旧的设置
                        // LISTEN_ON holds the adapter address as a key without a value;
                        // DHCPServerOpened reads this key back to confirm which adapter the helper
                        // serves.
                        listenOnSection.Add(ipAddress);
                        //监听的IP地址
                        rangeSetSection.Clear(); //删除旧的设置
                        // RANGE_SET gets the range, mask, DNS server and router; the mask can
                        // still be null when WMI reported no subnet.
                        rangeSetSection.Add("DHCPRange", listenOnIpAddress + "-" + startDHCPRangeIpAddress);
                        rangeSetSection.Add("SubnetMask", ipSubnet);
                        rangeSetSection.Add("DomainServer", ipDNSServerSearchOrder);
                        rangeSetSection.Add("Router", ipDefaultIPGateway);

                        //4.保存ini
                        iniDocument.Save(configFilePath);

                        log.Debug("启动OpenDHCPServer程序");
                        //启动OpenDHCPServer程序
                        if (__OpenDHCPServerProcess == null) {
                            string appFileName = "OpenDHCPServer.exe";
                            string appFilePath = Path.Combine(IPToolsDir, appFileName);
                            //启动OpenDHCPServer程序
                            __OpenDHCPServerProcess = new Process();
                            //禁止启动的进程在新窗口中启动(确保程序不会弹出窗口，前台运行是隐藏的)
                            ProcessStartInfo process_StartInfo = new ProcessStartInfo();
                            //指定启动进程是设置当前执行目录
                            process_StartInfo.WorkingDirectory = IPToolsDir;
                            // The executable runs from its own folder with the "-v" argument;
                            // redirecting its streams requires UseShellExecute to be false.
                            process_StartInfo.FileName = appFilePath;
                            process_StartInfo.Arguments = "-v";
                            //禁用操作系统程序启动
                            process_StartInfo.UseShellExecute = false;
                            // Redirected output and error are drained asynchronously once the
                            // helper has started, so the "-v" output cannot fill the pipe buffer.
                            process_StartInfo.RedirectStandardOutput = true;
                            process_StartInfo.RedirectStandardError = true;
                            process_StartInfo.RedirectStandardInput = true;
                            process_StartInfo.CreateNoWindow = true;
                            
                            __OpenDHCPServerProcess.StartInfo = process_StartInfo;
                        }
                        // If Start throws, the process field and the adapter id are cleared.
                        try {
                            __OpenDHCPServerProcess.Start();
                        }
                        catch {
                            __OpenDHCPServerProcess = null;
                            __NetworkCardId = null;
                            throw;
                        }
                        // The asynchronous reads can only begin after Start; no OutputDataReceived
                        // or ErrorDataReceived handler is attached, so the lines are read and
                        // dropped.
                        __OpenDHCPServerProcess.BeginOutputReadLine();
                        __OpenDHCPServerProcess.BeginErrorReadLine();
                        string pindex = __OpenDHCPServerProcess.StartInfo.WorkingDirectory;
                        log.Debug($"OpenDHCPServer工作目录：{pindex}");
                    }
                    else {
                        log.Warn("IP地址解析失败");
                    }
                }
                else {
                    log.Warn("未能获取到网卡的配置信息");
                }
            }
            log.Debug("打开完成");
        }

        /// <summary>
        /// 查看DHCP服务器是否已打开的方法
        /// </summary>
        /// <param name="param">查看DHCP服务器是否已打开的参数：网卡ID</param>
        /// <returns></returns>
        public bool DHCPServerOpened(string param)
        {
            log.Debug($"查看指定网卡的DHCP服务器是否已打开...");
            bool result = false;
            // Discovery runs only while no adapter id is recorded; once one is set, the answer is
            // just whether it equals param, with no look at the process or the INI file.
            lock (lockObj) {
                //优先查找已启动的进程
                if (__NetworkCardId == null) {
                    if (__OpenDHCPServerProcess == null) {
                        // A helper not started through this object is found by process name,
                        // without the .exe extension; the first one whose folder passes the check
                        // below is adopted.
                        Process[] processes = Process.GetProcessesByName("OpenDHCPServer");
                        if (processes != null && processes.Length > 0) {
                            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                            foreach(var process in processes) {
                                // The helper's directory is taken from the path of its main
                                // module; a process whose module cannot be read is skipped.
                                string currentDic = null;
                                try {
                                    currentDic = Path.GetDirectoryName(process.MainModule.FileName);
                                }
                                catch (Exception) {
                                    continue;
                                }
                                // A process is adopted only when its executable directory lies
                                // under this application's base directory.
                                if (currentDic.StartsWith(baseDir)) {
                                    // The adopted process stays recorded even if the
                                    // listen-address check below fails, so a later OpenDHCPServer
                                    // kills it before starting its own.
                                    __OpenDHCPServerProcess = process;
                                    break;
                                }
                            }
                        }
                    }
                    //第一、判断DHCP服务程序是否已打开
                    if (__OpenDHCPServerProcess != null) {
                        //1.载入DHCPINIDocument
                        DHCPINIDocument iniDocument = new DHCPINIDocument();
                        IINISection listenOnSection = null;
                        string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                        string toolsDir = Path.Combine(baseDir, "Tools");
                        string IPToolsDir = Path.Combine(toolsDir, "OpenDHCPServer");
                        string configFileName = "OpenDHCPServer.ini";
                        string configFilePath = Path.Combine(IPToolsDir, configFileName);

                        string listenOn = null;
                        if (File.Exists(configFilePath)) {
                            //2.获取相关配置
                            iniDocument.Load(configFilePath);
                            // The listen address is the key of the first node in LISTEN_ON, which
                            // OpenDHCPServer writes as a bare address line; a missing file,
                            // section or node leaves listenOn null and the result false.
                            listenOnSection = iniDocument["LISTEN_ON"];
                            if (listenOnSection != null) {
                                if (listenOnSection.Count > 0) {
                                    IININode listenOnNode = listenOnSection[0];
                                    if (listenOnNode != null) {
                                        listenOn = listenOnNode.Key;
                                    }
                                }
                            }
                        }
                        if (!string.IsNullOrEmpty(listenOn)) {
                            //第二、判断被监听的IP地址是否是该网卡配置的IP地址
                            string ipAddress = null;
                            // Only the first address of the first IP-enabled configuration of
                            // param is compared, which is close to how OpenDHCPServer picks the
                            // address it writes.
                            ManagementObjectSearcher networkAdapterConfiguration = new ManagementObjectSearcher(
                                "SELECT DefaultIPGateway, DNSServerSearchOrder, IPAddress, IPEnabled, IPSubnet FROM Win32_NetworkAdapterConfiguration WHERE SettingId='" + EscapeWqlValue(param) + "'"
                            );
                            ManagementObjectCollection configCollection = networkAdapterConfiguration.Get();
                            ManagementObject configItem;
                            if (configCollection != null && configCollection.Count > 0) {
                                foreach (object configObj in configCollection) {
                                    configItem = configObj as ManagementObject;
                                    bool ipEnabled = (bool)configItem["IPEnabled"];
                                    if (ipEnabled) {
                                        string[] ips = configItem["IPAddress"] as string[];
                                        if (ips != null && ips.Length > 0) {
                                            ipAddress = ips[0];
                                            break;
                                        }
                                    }
                                }
                            }
                            //条件符合了，才能完成DHCP服务器的启动打开
                            if (ipAddress == listenOn) {
                                __NetworkCardId = param;
                            }
                        }
                    }
                }
                if (string.IsNullOrEmpty(__NetworkCardId)) {
                    result = false;
                }
                else {
                    // True only when the recorded id equals param, so asking about a different
                    // adapter while one is served returns false.
                    result = (__NetworkCardId == param);
                }
            }
            log.Debug("查看完成");
            return result;
        }

        /// <summary>
        /// 关闭DHCP服务器功能的方法
        /// </summary>
        /// <param name="param">关闭DHCP服务器的参数：网卡ID</param>
        public void CloseDHCPServer(string param)
        {
            log.Debug($"关闭DHCP服务器...");
            lock (lockObj) {
                //如果DHCP服务器有打开，并且与要关闭的网卡相同，则进行关闭
                if (!string.IsNullOrEmpty(__NetworkCardId)) {
                    // Closing a different adapter, or any adapter when none is recorded, does
                    // nothing; an adopted but unconfirmed helper is therefore not stopped here.
                    if (__NetworkCardId == param) {
                        //第一、判断DHCP服务器是否已打开
                        if (__OpenDHCPServerProcess != null) {
                            //第二、关闭可能已打开的DHCP服务器程序
                            if (!__OpenDHCPServerProcess.HasExited) {
                                // Kill is followed by WaitForExit so the method returns only after
                                // the helper has ended, and both fields are then cleared together.
                                __OpenDHCPServerProcess.Kill();
                                __OpenDHCPServerProcess.WaitForExit();
                            }
                            __OpenDHCPServerProcess = null;
                            __NetworkCardId = null;
                        }
                    }
                }
            }
            log.Debug("关闭完成");
        }

        /// <summary>
        /// 释放资源的方法
        /// </summary>
        public void Dispose()
        {
            // The helper is killed without waiting for it to exit, and both fields are cleared.
            if (__OpenDHCPServerProcess != null) {
                if (!__OpenDHCPServerProcess.HasExited) {
                    __OpenDHCPServerProcess.Kill();
                }
                __OpenDHCPServerProcess = null;
                __NetworkCardId = null;
            }
        }
    }
}
