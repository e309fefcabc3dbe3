/*
 * Serves the channel-group remote operations for a slave device. GetIPAddress gathers candidate
 * addresses from the stored device record and its Ethernet protocol entries. It then picks the
 * first scanned slave device whose address is among them, and otherwise asks the network-card
 * service to resolve the candidates; it returns a JObject with NetworkCardId and IPAddress, or
 * null. UpdateIPAddress writes a new address onto the stored device record. GetModuleList forwards
 * the device id as ParentId to the inherited AddModuleList. Server callbacks store results in
 * locals that the code reads once Request returns.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P700.Remoter.Abs;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(
        Names = new string[] { "CI710ChannelGroupRemoter" },
        Types = new Type[] { typeof(ICI710ChannelGroupRemoter) }
    )]
    public class CI710ChannelGroupRemoterImpl : ChannelGroupRemoterAbs, IChannelGroupRemoter, ICI710ChannelGroupRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        // Role value injected under the name UserRole. It is compared with
        // TorvoLin.UserRoleEnum.Tester to decide whether the device's own stored address becomes a
        // candidate.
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
                // ParentId in param is the slave device id, used for both the device lookup and
                // the protocol-list lookup.
                string locId = param.Value<string>("ParentId");
                JToken deviceJToken = null;
                ServerClient
                    .CreateRequest("/Slave/GetDevice", locId)
                    .Success(locObject => deviceJToken = locObject as JToken)
                    .Error(ex => log.Error(ex, "无法获取从站设备"))
                    .Request();
                // If the device cannot be found, no candidates are collected. The method then
                // returns null, because both later stages need a non-empty candidate list.
                if (deviceJToken != null)
                {
                    // ===== 从数据库中查询可能的IP地址 =====

                    if (UserRole < TorvoLin.UserRoleEnum.Tester)
                    {
                        // 用户角色为工作人员以下的，使用控制器设备IP地址
                        string deviceIpAddress = deviceJToken.Value<string>("IPAddress");

                        // 查询到有效IP地址
                        if (deviceIpAddress != null && deviceIpAddress.Length > 0)
                        {
                            ipAddressList.Add(deviceIpAddress);
                        }
                    }

                    // 从站设备的网络端口列表
                    JArray ethJArray = null;
                    ServerClient
                        .CreateRequest("/ETHProtocol/GetProtocolList", locId)
                        .Success(ethListObject => ethJArray = ethListObject as JArray)
                        .Error(ex => log.Error(ex, "无法获取网络端口列表"))
                        .Request();
                    // Only entries with a non-empty IPAddress are added. The list may hold the
                    // same address twice, which the matching below tolerates.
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

            // ===== 从扫描到的设备中查询可能的IP地址 =====

            // 获取设备列表
            JArray deviceJArray = null;
            // The scanned list comes from the device scanner route rather than the stored records.
            // A candidate only wins here if a scanned device reports the same address text.
            ServerClient
                .CreateRequest("/Remoter/DeviceScanner/GetSlaveDeviceList", null)
                .Success(deviceListObject => deviceJArray = deviceListObject as JArray)
                .Error(ex => log.Error(ex, "无法获取从站设备列表"))
                .Request();
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                // The outer loop runs over scanned devices, so the first scanned device with a
                // matching address wins, whatever the candidate order. With candidates [A, B] and
                // scanned devices [B, A], B is returned.
                if (ipAddressList.Count > 0)
                {
                    // 从可能的IP地址中，查询有效地址
                    foreach (JToken deviceJToken in deviceJArray)
                    {
                        string ipAddress = deviceJToken.Value<string>("IPAddress");

                        // 遍历可能的IP地址列表
                        foreach (string anIpAddress in ipAddressList)
                        {
                            // Plain string equality, with no normalisation of the address text.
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
                        // The inner break only leaves the candidate loop; this check stops the
                        // outer loop at the first match.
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
                // Reached when no scan list came back or no scanned address matched. Every
                // candidate is sent, and the service's reply supplies both the card id and the
                // address to return (RemoteIPAddress).
                if (ipAddressList != null && ipAddressList.Count > 0)
                {
                    JToken cardJToken = null;
                    ServerClient
                        .CreateRequest("/TATK/NetworkCard/GetCardId", JArray.FromObject(ipAddressList))
                        .Success(cardObject => cardJToken = cardObject as JToken)
                        .Error(ex => log.Error(ex, "获取网卡信息时发生错误"))
                        .Request();
                    if (cardJToken != null)
                    {
                        ipJToken = new JObject();
                        ipJToken["NetworkCardId"] = cardJToken.Value<string>("NetworkCardId");
                        ipJToken["IPAddress"] = cardJToken.Value<string>("RemoteIPAddress");
                    }
                }
            }

            // Null means neither the scan match nor the network-card service produced an address.
            return ipJToken;
        }

        // Looks up the slave device by param's ParentId, sets its IPAddress to param's IPAddress
        // and saves it. A missing device makes it return silently, while a failed save is raised
        // as a new Exception from the error callback.
        public override void UpdateIPAddress(JToken param)
        {
            string locId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");

            {
                JToken deviceJToken = null;
                ServerClient
                    .CreateRequest("/Slave/GetDevice", locId)
                    .Success(locObject => deviceJToken = locObject as JToken)
                    .Error(ex => log.Error(ex, "无法获取从站设备"))
                    .Request();
                if (deviceJToken == null)
                {
                    // 没有找到从站设备
                    return;
                }

                // The whole fetched device object is sent back, so only IPAddress changes.
                deviceJToken["IPAddress"] = ipAddress;

                ServerClient
                    .CreateRequest("/Slave/UpdateDevice", deviceJToken)
                    .Error(ex => throw new Exception("无法修改从站设备", ex))
                    .Request();
            }
        }

        /// <summary>
        /// 添加模块列表
        /// </summary>
        /// <param name="param"></param>
        public void GetModuleList(JToken param)
        {
            // DeviceId from param is passed on under the key ParentId, which is the shape given to
            // AddModuleList.
            string deviceId = param.Value<string>("DeviceId");

            JToken addTempJToken = new JObject();
            addTempJToken["ParentId"] = deviceId;

            AddModuleList(addTempJToken);
        }
    }
}
