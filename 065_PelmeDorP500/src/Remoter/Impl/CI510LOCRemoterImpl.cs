/*
 * Remote-side controller helper for one controller model, built on LOCRemoterAbs. It reads and
 * writes slave device data through the event server: it resolves a slave's IP addresses to a
 * network card, looks up the slave's position name, rewrites its IP address and lists controllers
 * through the inherited AddLOCList. The first three methods take the slave's ParentId and start by
 * fetching the device with /Slave/GetDevice, so each depends on that lookup. Failures are handled
 * differently per method: some log and return empty, others throw.
 */
using SYRITIALib;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P500.Remoter.Abs;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Names = new string[] { "CI510LOCRemoter" }, Types = new Type[] { typeof(ICI510LOCRemoter) })]
    public class CI510LOCRemoterImpl : LOCRemoterAbs, ILOCRemoter, ICI510LOCRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器的客户端
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient = null;

        /// <summary>
        /// 用户角色
        /// 0-操作员；1-工程师；2-管理员
        /// </summary>
        [AppResource("UserRole")]
        public int UserRole = 0;

        // Builds an object with NetworkCardId and IPAddress for the slave named by ParentId, or
        // returns null when the device, its addresses or the card cannot be found. The
        // do/while(false) block is a breakable scope: break leaves it as soon as the device lookup
        // comes back empty.
        public override JToken GetIPAddress(JToken param)
        {
            JToken ipObj = null;
            List<string> addresses = new List<string>();
            do
            {
                string parentId = param.Value<string>("ParentId");
                JToken deviceJToken = null;
                ServerClient.CreateRequest("/Slave/GetDevice", parentId)
                    .Success(locObject => {
                        deviceJToken = locObject as JToken;
                    }).Error(ex => {
                        log.Error(ex, "无法获取从站设备");
                    }).Request();
                if (deviceJToken == null)
                {
                    break;
                }
                else
                {
                    string ipAddress1 = deviceJToken.Value<string>("IPAddress");
                    string ipAddress2 = deviceJToken.Value<string>("IPAddress2");
                    // Only non-empty addresses are collected. For example, a device with IPAddress
                    // set and IPAddress2 empty yields a one-item list; a device with neither
                    // yields none, so no card lookup is made.
                    if (ipAddress1 != null && ipAddress1.Length > 0)
                        addresses.Add(ipAddress1);
                    if (ipAddress2 != null && ipAddress2.Length > 0)
                        addresses.Add(ipAddress2);
                }
            } while (false);
            if (ipObj == null)
            {
                if (addresses != null && addresses.Count > 0)
                {
                    JToken cardJToken = null;
                    // The whole address list is sent in one request, and the reply's
                    // RemoteIPAddress becomes the returned IPAddress.
                    ServerClient.CreateRequest("/TATK/NetworkCard/GetCardId", JArray.FromObject(addresses))
                        .Success(cardObject => {
                            cardJToken = cardObject as JToken;
                        }).Error(ex => {
                            log.Error(ex, "获取网卡信息时发生错误");
                        }).Request();
                    if (cardJToken != null)
                    {
                        ipObj = new JObject();
                        ipObj["NetworkCardId"] = cardJToken.Value<string>("NetworkCardId");
                        ipObj["IPAddress"] = cardJToken.Value<string>("RemoteIPAddress");
                    }
                }
            }
            return ipObj;
        }

        /// <summary>
        /// 获取子模块的位置名称
        /// </summary>
        /// <param name="param">
        /// {
        ///     ParentId: ""    从站设备编号
        /// }
        /// </param>
        /// <returns></returns>
        public override string GetPositionName(JToken param)
        {
            // 获取从站设备
            string parentId = param.Value<string>("ParentId");
            log.Debug("调用数据库模块获取需要修改的从站设备");
            JToken slaveJToken = null;
            ServerClient.CreateRequest("/Slave/GetDevice", parentId)
                .Success(slaveObject => {
                    log.Debug("数据库模块成功获取需要修改的从站设备");
                    slaveJToken = slaveObject as JToken;
                }).Error(ex => {
                    throw new Exception("无法获取需要修改的从站设备", ex);
                }).Request();
            // ParentId of the slave device itself, one level above the slave, used as the parent
            // for the position lookup.
            string extParentId = slaveJToken.Value<string>("ParentId");

            // 获取扩展模块的位置
            log.Debug("获取从站设备位置");
            // Returned as an empty string unless the Success callback sets it; request errors are
            // thrown from the Error callbacks, wrapped around the cause.
            string positionName = "";
            JToken data = new JObject();
            data["ParentId"] = extParentId;
            data["Category"] = "Slave";
            data["DataId"] = parentId;
            ServerClient.CreateRequest("/Position/GetResourceByDataId", data)
                .Success(positionObject => {
                    log.Debug("成功获取扩展模块的位置");
                    JToken positionJToken = positionObject as JToken;
                    positionName = positionJToken.Value<string>("Name");
                }).Error(ex => {
                    throw new Exception("无法获取扩展模块的位置", ex);
                }).Request();

            return positionName;
        }

        /// <summary>
        /// 修改控制器的IP地址
        /// </summary>
        /// <param name="param">
        /// {
        ///     ParentId:    从站设备编号
        ///     IPAddress:   从站IP地址
        /// }
        /// </param>
        public override void UpdateIPAddress(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");
            do
            {
                // 获取从站设备
                JToken deviceJToken = null;
                // A missing device is only logged and ends the method without writing anything.
                ServerClient.CreateRequest("/Slave/GetDevice", parentId)
                    .Success(locObject => {
                        deviceJToken = locObject as JToken;
                    }).Error(ex => {
                        log.Error(ex, "无法获取从站设备");
                    }).Request();
                if (deviceJToken == null)
                {
                    break;
                }

                // 修改从站设备
                string oldIP = deviceJToken.Value<string>("IPAddress");
                string oldIP2 = deviceJToken.Value<string>("IPAddress2");
                // The new address is written to both IPAddress and IPAddress1, then the whole
                // fetched device object is sent back, so its other fields go back as they were
                // read.
                deviceJToken["IPAddress"] = ipAddress;
                deviceJToken["IPAddress1"] = ipAddress;
                // Only an error handler is attached; a failed update throws with the cause
                // attached.
                ServerClient.CreateRequest("/Slave/UpdateDevice", deviceJToken)
                    .Error(ex => {
                        throw new Exception("无法修改从站设备", ex);
                    }).Request();
            } while (false);
        }

        /// <summary>
        /// 获取自己及其自己扩展的所有控制器
        /// </summary>
        /// <param name="param">
        /// {
        ///     DeviceId： ""     设备编号
        /// }
        /// </param>
        public void GetLOCList(JToken param)
        {
            // The caller's DeviceId is passed on as ParentId to the inherited AddLOCList; nothing
            // is returned from here.
            string deviceId = param.Value<string>("DeviceId");
            JToken data = new JObject();
            data["ParentId"] = deviceId;
            AddLOCList(data);
        }
    }
}
