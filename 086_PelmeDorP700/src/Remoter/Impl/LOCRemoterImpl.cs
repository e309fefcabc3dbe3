/*
 * Serves the channel-group remote operations for a LOC record, reached through its parent CPU
 * record. GetIPAddress walks from the LOC to its CPU to gather candidate addresses from the CPU
 * and its Ethernet ports, and adds the address reported by the TRSM route. It then matches the
 * candidates against the scanned CPU list and falls back to the network-card service, returning
 * NetworkCardId and IPAddress, or null. UpdateIPAddress follows the same LOC-to-CPU path and saves
 * the new address on the CPU record. GetModuleList forwards LOCId as ParentId to the inherited
 * AddModuleList.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PelmeDor.P700.Remoter.Abs;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "LOCRemoter" },
        Types = new Type[] { typeof(ILOCRemoter) }
    )]
    public class LOCRemoterImpl : ChannelGroupRemoterAbs, IChannelGroupRemoter, ILOCRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        // Compared with TorvoLin.UserRoleEnum.Tester; only lower roles add the CPU's own stored
        // address as a candidate.
        [AppResource("UserRole")]
        public int UserRole;

        /// <summary>
        /// 获取设备参数
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override JToken GetIPAddress(JToken param)
        {
            // 网络参数
            JToken ipJToken = null;

            // IP地址列表
            List<string> ipAddressList = new List<string>();

            {
                // ParentId in param is the LOC id. The LOC record's own ParentId, read below, is
                // the CPU id.
                string locId = param.Value<string>("ParentId");
                JToken locJToken = null;
                ServerClient
                    .CreateRequest("/LOC/GetIOC", locId)
                    .Success(locObject => locJToken = locObject as JToken)
                    .Error(ex => log.Error(ex, "无法获取本地通道控制器"))
                    .Request();
                // If either the LOC or its CPU is not found, the stored candidates are skipped.
                // The TRSM address below can still supply a candidate.
                if (locJToken != null)
                {
                    string deviceId = locJToken.Value<string>("ParentId");
                    JToken cpuJToken = null;
                    ServerClient
                        .CreateRequest("/CPU/GetCPU", deviceId)
                        .Success(cpuObject => cpuJToken = cpuObject as JToken)
                        .Error(ex => log.Error(ex, "无法获取控制器设备"))
                        .Request();
                    if (cpuJToken != null)
                    {
                        // ===== 从数据库中查询可能的IP地址 =====

                        if (UserRole < TorvoLin.UserRoleEnum.Tester)
                        {
                            // 用户角色为工作人员以下的，使用控制器设备IP地址
                            string deviceIpAddress = cpuJToken.Value<string>("IPAddress");

                            // 查询到有效IP地址
                            if (deviceIpAddress != null && deviceIpAddress.Length > 0)
                            {
                                ipAddressList.Add(deviceIpAddress);
                            }
                        }

                        // 控制器设备的网络端口列表
                        JArray ethJArray = null;
                        ServerClient
                            .CreateRequest("/ETHPort/GetPortList", deviceId)
                            .Success(ethListObject => ethJArray = ethListObject as JArray)
                            .Error(ex => log.Error(ex, "无法获取网络端口列表"))
                            .Request();
                        // Each port with a non-empty IPAddress becomes a candidate. Ports come
                        // after the CPU's own address when that address was added.
                        if (ethJArray != null && ethJArray.Count > 0)
                        {
                            foreach (JToken ethJToken in ethJArray)
                            {
                                string ipAddress = ethJToken.Value<string>("IPAddress");
                                if (ipAddress != null && ipAddress.Length > 0)
                                {
                                    // 把网络端口的IP地址，加入查找列表
                                    ipAddressList.Add(ipAddress);
                                }
                            }
                        }
                    }
                }
            }

            {
                // 在网卡参数中查找
                string ipAddress = null;
                // This lookup runs whether or not the LOC and CPU were found, and its address is
                // appended last. For a CPU at A with one port at B and a TRSM address C, the
                // candidates are [A, B, C] for a lower role, or [B, C] otherwise.
                ServerClient
                    .CreateRequest("/TRSM/GetIPAddress", null)
                    .Success(ipAddressObject => ipAddress = ipAddressObject as String)
                    .Error(ex => log.Error(ex, "无法获取控制器设备的IP地址"))
                    .Request();
                // The reply is used only when it is a non-empty string; a reply of any other type
                // becomes null through the as cast.
                if (ipAddress != null && ipAddress.Length > 0)
                {
                    ipAddressList.Add(ipAddress);
                }
            }

            // ===== 从扫描到的设备中查询可能的IP地址 =====

            // 获取设备列表
            JArray deviceJArray = null;
            // A candidate counts here only if a scanned CPU reports the same address text.
            ServerClient
                .CreateRequest("/Remoter/DeviceScanner/GetCPUList", null)
                .Success(deviceListObject => deviceJArray = deviceListObject as JArray)
                .Error(ex => log.Error(ex, "无法获取控制器设备列表"))
                .Request();
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                // The outer loop runs over scanned CPUs, so the first scanned CPU whose address is
                // a candidate is returned, whatever the candidate order.
                if (ipAddressList.Count > 0)
                {
                    // 从可能的IP地址中，查询有效地址
                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        string ipAddress = deviceJToken.Value<string>("IPAddress");

                        // 遍历可能的IP地址列表
                        foreach (string anIpAddress in ipAddressList)
                        {
                            if (anIpAddress == ipAddress)
                            {
                                // 网络卡标识字符串
                                string networkCardId = deviceJToken.Value<string>("NetworkCardId");
                                ipJToken = new JObject();
                                ipJToken["NetworkCardId"] = networkCardId;
                                ipJToken["IPAddress"] = ipAddress;
                                break;
                            }
                        }
                        // Stops the scan once the inner loop has built a result.
                        if (ipJToken != null)
                        {
                            break;
                        }
                    }
                }
            }

            // ===== 使用本机网卡地址 =====

            if (ipJToken == null)
            {
                // Fallback for when no scan list came back or no scanned CPU matched. The
                // network-card service gets every candidate, and its reply gives the card id and
                // the RemoteIPAddress to return.
                if (ipAddressList != null && ipAddressList.Count > 0)
                {
                    JToken cardJToken = null;
                    ServerClient
                        .CreateRequest("/TATK/NetworkCard/GetCardId", JArray.FromObject(ipAddressList))
                        .Success(cardObject => cardJToken = cardObject as JToken)
                        .Error(ex => log.Error("获取网卡信息时发生错误"))
                        .Request();
                    // If the service fails or replies with nothing, the method ends with null.
                    if (cardJToken != null)
                    {
                        ipJToken = new JObject();
                        ipJToken["NetworkCardId"] = cardJToken.Value<string>("NetworkCardId");
                        ipJToken["IPAddress"] = cardJToken.Value<string>("RemoteIPAddress");
                    }
                }
            }

            return ipJToken;
        }

        // Resolves the CPU from the LOC id in ParentId and stores param's IPAddress on it. A
        // missing LOC or CPU makes it return silently, and a failed save is only logged, so the
        // caller gets no signal either way.
        public override void UpdateIPAddress(JToken param)
        {
            string locId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");

            {
                JToken locJToken = null;
                ServerClient
                    .CreateRequest("/LOC/GetIOC", locId)
                    .Success(locObject => locJToken = locObject as JToken)
                    .Error(ex => log.Error(ex, "无法获取本地通道控制器"))
                    .Request();
                if (locJToken == null)
                {
                    // 没有找到本地通道控制器
                    return;
                }

                // The CPU id comes from the LOC record, not from param.
                string deviceId = locJToken.Value<string>("ParentId");
                JToken cpuJToken = null;
                ServerClient
                    .CreateRequest("/CPU/GetCPU", deviceId)
                    .Success(cpuObject => cpuJToken = cpuObject as JToken)
                    .Error(ex => log.Error(ex, "无法获取控制器设备"))
                    .Request();
                if (cpuJToken == null)
                {
                    // 没有找到设备
                    return;
                }

                // The complete fetched CPU record is sent back with only IPAddress replaced.
                cpuJToken["IPAddress"] = ipAddress;

                ServerClient
                    .CreateRequest("/CPU/UpdateCPU", cpuJToken)
                    .Success(_ => log.Debug("成功修改控制器设备的IP地址"))
                    .Error(ex => log.Error(ex, "无法修改控制器设备"))
                    .Request();
            }
        }

        /// <summary>
        /// 添加模块列表
        /// </summary>
        /// <param name="param"></param>
        public void GetModuleList(JToken param)
        {
            // Reads LOCId, whereas the CI710 remoter reads DeviceId; the hub passes the same param
            // to either one.
            string locId = param.Value<string>("LOCId");

            JToken addTempJToken = new JObject();
            addTempJToken["ParentId"] = locId;

            AddModuleList(addTempJToken);
        }
    }
}
