/*
 * Allocates a memory group for a PROFINET variable group through the memory-management module's
 * "/TMMM/AllocGroup" request. AddGroup copies the parent, data id, storage area, start index, size
 * and description from the caller's token. It tags the request with category
 * "ProfiNetVariableGroup". It returns the id of the allocated block, or null when the request
 * fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组(内存辅助类)业务服务实现类。
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupMemoryHelper", Type = typeof(IProfiNetVariableGroupMemoryHelper))]
    public class ProfiNetVariableGroupMemoryHelperImpl : IProfiNetVariableGroupMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加PROFINET变量分组。
        /// </summary>
        /// <remarks>返回值为分配的内存分组标识。</remarks>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public string AddGroup(JToken param)
        {
            log.Debug("添加PROFINET变量分组的内存分组...");
            //申请PROFINET变量分组的内存分组
            string mBlockId = null;
            var parentId = param.Value<string>("ParentId");
            var dataId = param.Value<string>("DataId");
            var storageArea = param.Value<string>("StorageArea");
            var startIndex = param.Value<int>("StartIndex");
            var size = param.Value<int>("Size");
            var description = param.Value<string>("Description");
            log.Debug("调用内存管理模块分配PROFINET变量分组的内存分组");
            var requestParam = new JObject();
            requestParam["ParentId"] = parentId;
            requestParam["DataId"] = dataId;
            requestParam["StorageArea"] = storageArea;
            // The lookup and release code use the same category string, so a block allocated here
            // can be found again by its DataId and StorageArea.
            requestParam["Category"] = "ProfiNetVariableGroup";
            requestParam["StartIndex"] = startIndex;
            requestParam["Size"] = size;
            // MinSize is set to the same value as Size, so both size limits in the request are
            // equal.
            requestParam["MinSize"] = size;
            requestParam["Description"] = description;
            ServerClient.CreateRequest("/TMMM/AllocGroup", requestParam)
                .Success(mBlockIdObject =>
                {
                    log.Debug("内存管理模块成功分配PROFINET变量分组的内存分组");
                    // Null when the response is not a string as well as when the request fails, so
                    // callers must check for null before using the id.
                    mBlockId = mBlockIdObject as string;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功分配PROFINET变量分组的内存分组");
                })
                .Request();
            log.Debug("添加完成");
            return mBlockId;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
