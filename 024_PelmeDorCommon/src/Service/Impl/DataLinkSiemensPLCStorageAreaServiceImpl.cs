/*
 * Adds and removes the storage areas under a Siemens PLC device through the injected event server
 * client. AddAreaList reads the area list from a configuration route and calls AddArea once per
 * entry. AddArea creates the area's database row and then appends a memory group for it under the
 * device's memory group. DeleteAreaList removes all areas of a parent with one database request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 数据连接-西门子PLC存储区域服务实现
    /// </summary>
    [AppService(Name = "DataLinkSiemensPLCStorageAreaService", Type = typeof(IDataLinkSiemensPLCStorageAreaService))]
    public class DataLinkSiemensPLCStorageAreaServiceImpl : IDataLinkSiemensPLCStorageAreaService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务端通信客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加西门子PLC存储区域列表
        /// </summary>
        /// <param name="param">添加存储区域列表参数，输入参数父项ID(ParentId)，父项内存分组ID(ParentMBlockId)</param>
        public void AddAreaList(JToken param)
        {
            // The configuration reply alone decides which areas a device gets; param supplies only
            // ParentId and ParentMBlockId.
            log.Debug("添加西门子PLC存储区域列表...");
            // 读取在配置中配置的存储区域列表
            log.Debug("调用配置模块获取西门子PLC存储区域列表");
            JArray areaJArray = null;
            // The request carries no parameter. A failed request, or a reply that is empty or not
            // an array, leaves nothing to add, and the method returns without throwing.
            ServerClient.CreateRequest("/Config/PLC/Siemens/DataLink/GetStorageAreaList", null)
                .Success(areaListObject =>
                {
                    log.Debug("配置模块成功获取西门子PLC存储区域列表");
                    areaJArray = areaListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "配置模块未能成功获取西门子PLC存储区域列表");
                })
                .Request();
            if (areaJArray != null && areaJArray.Count > 0)
            {
                // 逐个添加西门子PLC存储区域
                foreach (JToken areaJToken in areaJArray)
                {
                    // Each area gets its own copy of param, while its Name and OrderNumber come
                    // from the configured entry as given.
                    AddArea(param.DeepClone(), areaJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加西门子PLC设备存储区域
        /// </summary>
        /// <param name="addAreaParam">添加存储区域参数</param>
        /// <param name="areaJToken">存储区域，输入属性(Name)名称，排列顺序号(OrderNumber)</param>
        public void AddArea(JToken addAreaParam, JToken areaJToken)
        {
            // The database row is created first because its id becomes the DataId of the memory
            // group appended next.
            log.Debug("添加西门子PLC存储区域...");
            // 解析参数
            string parentId = addAreaParam.Value<string>("ParentId");
            string parentMBlockId = addAreaParam.Value<string>("ParentMBlockId");
            string name = areaJToken.Value<string>("Name");
            int orderNumber = areaJToken.Value<int>("OrderNumber");

            log.Debug("调用数据库模块添加PLC存储区域");
            // 添加西门子PLC存储区域
            string areaId = null;
            JToken areaParam = new JObject();
            areaParam["ParentId"] = parentId;
            areaParam["Name"] = name;
            areaParam["OrderNumber"] = orderNumber;
            ServerClient.CreateRequest("/PLC/AddStorageArea", areaParam)
                .Success(areaIdObject =>
                {
                    log.Debug("数据库模块成功添加PLC存储区域");
                    areaId = areaIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC存储区域");
                })
                .Request();
            // A null or empty area id throws before the memory group request, so no memory group
            // is appended without an area row.
            if (areaId == null || areaId.Length < 1) { throw new NullReferenceException("无法添加PLC存储区域"); }

            log.Debug("调用内存管理模块添加PLC存储区域的内存分组");
            // 添加PLC设备存储区域的内存分组
            JToken mBlockParam = new JObject();
            // ParentMBlockId is expected to be the device's memory group id, which AddDevice
            // passes in. The returned group id is not kept, and the request's success or failure
            // is only logged.
            mBlockParam["ParentId"] = parentMBlockId;
            mBlockParam["DataId"] = areaId;
            mBlockParam["StorageArea"] = "M3";
            mBlockParam["Category"] = "PLC";
            mBlockParam["Size"] = 8;
            mBlockParam["MinSize"] = 8;
            ServerClient.CreateRequest("/TMMM/AppendGroup", mBlockParam)
                .Success(_ =>
                {
                    log.Debug("内存管理模块成功添加PLC存储区域的内存分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC存储区域的内存分组");
                })
                .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除西门子PLC存储区域列表
        /// </summary>
        /// <param name="param">删除存储区域列表参数，父项ID</param>
        public void DeleteAreaList(string param)
        {
            // All areas of the parent are removed in one request keyed by param; no memory group
            // request is made here, and a failure is only logged.
            log.Debug("删除西门子PLC存储区域列表...");
            // 删除PLC存储区域列表内的子项
            log.Debug("调用数据库模块删除PLC存储区域列表");
            ServerClient.CreateRequest("/PLC/DeleteStorageAreaList", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PLC存储区域列表");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC存储区域列表");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
