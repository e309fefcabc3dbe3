/*
 * Clears one PLC storage area in two stores: the database variable groups under it and the
 * memory-management group tied to it. ClearArea reads Id, ParentId and Name from its argument,
 * looks up the memory group keyed by that Id, and throws if none comes back. Only after that does
 * it delete the database groups for ParentId and the area Name through GroupService. Last, it asks
 * memory management to clear the looked-up group, and a failure there is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(ITransportMitsubishiPLCStorageAreaService), Name = "TransportMitsubishiPLCStorageAreaService")]
    public class TransportMitsubishiPLCStorageAreaServiceImpl : ITransportMitsubishiPLCStorageAreaService
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportMitsubishiPLCVariableGroupService")]
        public ITransportMitsubishiPLCVariableGroupService GroupService;

        /// <summary>
        /// 清理三菱PLC存储区域
        /// </summary>
        public void ClearArea(JToken param)
        {
            log.Debug("清理三菱PLC存储区域...");

            // 参数
            string dataId = param.Value<string>("Id");
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("Name");

            // 调用内存管理模块服务获取PLC存储区域的内存分组
            log.Debug("调用内存管理模块获取PLC存储区域的内存分组");
            JToken mBlockJToken = null;
            JToken param0 = new JObject();
            param0["DataId"] = dataId;
            // StorageArea and Category are fixed, so only the area's Id varies the lookup;
            // CreateGroup uses the same fixed pair when it appends memory groups.
            param0["StorageArea"] = "M3";
            param0["Category"] = "PLC";
            this.ServerClient.CreateRequest("/TMMM/GetGroupByKey", param0)
                .Success((mBlockObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC存储区域的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC存储区域的内存分组");
                })
                .Request();

            // 判断内存分组是否存在
            if (mBlockJToken == null)
            {
                throw new NullReferenceException("无法获取PLC存储区域的内存分组");
            }
            // The memory group's Id is sent as the whole body of the ClearGroup request below.
            string mBlockId = mBlockJToken.Value<string>("Id");

            // 调用内存管理模块服务清理PLC存储区域的内存分组
            JToken param1 = new JObject();
            param1["ParentId"] = parentId;
            param1["StorageArea"] = storageArea;
            // Database groups are removed before the memory group is cleared, and each group
            // deletion also removes that group's relations.
            GroupService.DeleteGroupList(param1);
            log.Debug("调用内存管理模块清理PLC存储区域的内存分组");
            this.ServerClient.CreateRequest("/TMMM/ClearGroup", mBlockId)
                .Success((_) =>
                {
                    log.Debug("内存管理模块成功清理PLC存储区域的内存分组");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功清理PLC存储区域的内存分组");
                })
                .Request();

            log.Debug("清理完成");
        }
    }
}
