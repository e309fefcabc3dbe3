/*
 * Fills a CM720 slave device token in place with its Ethernet protocol list and its DP channel
 * configuration. The configuration needs the absolute addresses of the device's input (I) and
 * output (Q) memory groups. Each address takes three calls in a fixed order: find the DP pointer
 * for the device under its parent, find the group keyed by that pointer's Id, then ask for that
 * group's absolute address. The device Id and both addresses then go to the DP config builder.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Builder;
using PelmeDor.P700.Builder;

namespace PelmeDor.P700.Builder.Impl
{
    [AppService(Names = new string[] { "CM720SlaveDeviceBuilder" }, Types = new Type[] { typeof(ICM720SlaveDeviceBuilder) })]
    public class CM720SlaveDeviceBuilderImpl : ICM720SlaveDeviceBuilder
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DPConfigBuilder")]
        public IDPConfigBuilder DPConfigBuilder;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetDevice(JToken param)
        {
            string did = param.Value<string>("Id");
            // pid is the parent's Id and is used only in the two pointer lookups.
            string pid = param.Value<string>("ParentId");

            // 获取以太网配置列表
            log.Debug("调用数据库模块获取网络配置列表");
            JArray ethJArray = null;
            ServerClient.CreateRequest("/ETHProtocol/GetProtocolList", did)
                .Success((ethListObject) =>
                {
                    log.Debug("数据库模块成功获取网络配置列表");
                    ethJArray = ethListObject as JArray;
                }).Error((ex) =>
                {
                    throw new Exception("数据库模块未能成功获取网络配置列表", ex);
                }).Request();
            if (ethJArray != null && ethJArray.Count > 0)
            {
                param["ETHList"] = ethJArray;
            }

            // 调用内存管理器模块获取DP输入内存分组指针
            log.Debug("调用内存管理器模块获取输入内存分组指针");
            // Errors from the pointer lookup are only logged, so a failed call leaves iMPointerId
            // null and is caught by the empty-Id check below.
            string iMPointerId = null;
            JToken iMPointerElement = new JObject();
            iMPointerElement["ParentId"] = pid;
            iMPointerElement["DataId"] = did;
            iMPointerElement["StorageArea"] = "I";
            iMPointerElement["PointerType"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", iMPointerElement)
                .Success((iMPointerObject) =>
                {
                    log.Debug("内存管理器模块成功获取输入内存分组指针");
                    JToken iMPointerToken = iMPointerObject as JToken;
                    iMPointerId = iMPointerToken.Value<string>("Id");
                }).Error((ex) =>
                {
                    log.Error(ex, "内存管理器模块未能成功获取输入内存分组指针");
                }).Request();
            // The group lookup keys on the pointer Id, so an empty or missing one stops the build
            // here with the device Id in the message.
            if (iMPointerId == null || iMPointerId.Length < 1)
            {
                throw new NullReferenceException("无法获取CM720设备的输入内存分组指针：DeviceId[" + did + "]");
            }

            // 调用内存管理器模块获取输入内存分组
            log.Debug("调用内存管理器模块获取输入内存分组");
            // The group is found by the pointer's Id, not the device Id. A failure here is only
            // logged and leaves iMBlockId null.
            string iMBlockId = null;
            JToken iMBlockElement = new JObject();
            iMBlockElement["DataId"] = iMPointerId;
            iMBlockElement["StorageArea"] = "I";
            iMBlockElement["Category"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", iMBlockElement)
                .Success((iMBlockObject) =>
                {
                    log.Debug("内存管理器模块成功获取输入内存分组");
                    JToken iMBlockToken = iMBlockObject as JToken;
                    iMBlockId = iMBlockToken.Value<string>("Id");
                }).Error((ex) =>
                {
                    log.Error(ex, "内存管理器模块未能成功获取输入内存分组");
                }).Request();

            // 调用内存管理器模块获取DP输出内存分组指针
            log.Debug("调用内存管理器模块获取输出内存分组指针");
            // Mirrors the input pointer lookup with StorageArea Q. Each group lookup needs its own
            // pointer Id first, which fixes the order inside each side.
            string qMPointerId = null;
            JToken qMPointerElement = new JObject();
            qMPointerElement["ParentId"] = pid;
            qMPointerElement["DataId"] = did;
            qMPointerElement["StorageArea"] = "Q";
            qMPointerElement["PointerType"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetPointerByDataId", qMPointerElement)
                .Success((qMPointerObject) =>
                {
                    log.Debug("内存管理器模块成功获取输出内存分组指针");
                    JToken qMPointerToken = qMPointerObject as JToken;
                    qMPointerId = qMPointerToken.Value<string>("Id");
                }).Error((ex) =>
                {
                    log.Error(ex, "内存管理器模块未能成功获取输出内存分组指针");
                }).Request();
            if (qMPointerId == null || qMPointerId.Length < 1)
            {
                throw new NullReferenceException("无法获取CM720设备的输出内存分组指针：DeviceId[" + did + "]");
            }

            // 调用内存管理器模块获取输出内存分组
            log.Debug("调用内存管理器模块获取输出内存分组");
            string qMBlockId = null;
            JToken qMBlockElement = new JObject();
            qMBlockElement["DataId"] = qMPointerId;
            qMBlockElement["StorageArea"] = "Q";
            qMBlockElement["Category"] = "DP";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", qMBlockElement)
                .Success((qMBlockObject) =>
                {
                    log.Debug("内存管理器模块成功获取输出内存分组");
                    JToken qMBlockToken = qMBlockObject as JToken;
                    qMBlockId = qMBlockToken.Value<string>("Id");
                }).Error((ex) =>
                {
                    log.Error(ex, "内存管理器模块未能成功获取输出内存分组");
                }).Request();

            // 获取CM720输入内存绝对地址
            log.Debug("获取CM720输入内存分组的绝对地址");
            // addrIn starts at 0 and is replaced by the reply passed through Convert.ToUInt64, so
            // a numeric reply of 256 gives addrIn 256. A failure is wrapped in a new Exception.
            ulong addrIn = 0;
            ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", iMBlockId)
                .Success((addressObject) =>
                {
                    log.Debug("成功获取CM720输入内存分组的绝对地址");
                    addrIn = Convert.ToUInt64(addressObject);
                }).Error((ex) =>
                {
                    throw new Exception("无法获取CM720输入内存分组的绝对地址", ex);
                }).Request();

            // 获取CM720输出内存绝对地址
            log.Debug("获取CM720输出内存分组的绝对地址");
            ulong addrOut = 0;
            ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", qMBlockId)
                .Success((addressObject) =>
                {
                    log.Debug("成功获取CM720输出内存分组的绝对地址");
                    addrOut = Convert.ToUInt64(addressObject);
                }).Error((ex) =>
                {
                    throw new Exception("无法获取CM720输出内存分组的绝对地址", ex);
                }).Request();

            // 获取通道配置
            JToken config = new JObject();
            config["ParentId"] = did;
            config["AddrIn"] = addrIn;
            config["AddrOut"] = addrOut;
            var dpConfig = DPConfigBuilder.GetConfigByParentId(config);
            if (dpConfig != null)
            {
                param["DPConfig"] = dpConfig;
            }

            return param;
        }
    }
}
