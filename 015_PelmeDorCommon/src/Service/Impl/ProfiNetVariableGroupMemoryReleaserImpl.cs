/*
 * Frees the memory group of a PROFINET variable group in two steps. First it looks the group up by
 * DataId, StorageArea and category "ProfiNetVariableGroup". Then it sends the group's "Id" to
 * "/TMMM/FreeGroup". The free request is sent only when the lookup returned a JToken. Failures on
 * these paths are logged and swallowed, and the method returns nothing.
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
    /// PROFINET变量分组(内存释放)业务服务实现类。
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupMemoryReleaser", Type = typeof(IProfiNetVariableGroupMemoryReleaser))]
    public class ProfiNetVariableGroupMemoryReleaserImpl : IProfiNetVariableGroupMemoryReleaser
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除PROFINET变量分组。
        /// </summary>
        /// <param name="param">服务参数。</param>
        public void DeleteGroup(JToken param)
        {
            log.Debug("删除PROFINET变量分组的内存分组");
            var dataId = param.Value<string>("DataId");
            var storageArea = param.Value<string>("StorageArea");
            //获取PROFINET变量分组的内存分组
            log.Debug("调用内存管理模块获取PROFINET变量分组的内存分组");
            // Stays null if the lookup fails or its response is not a JToken, and in that case the
            // free step is skipped.
            JToken mBlockJToken = null;
            var requestParam = new JObject();
            requestParam["DataId"] = dataId;
            requestParam["StorageArea"] = storageArea;
            requestParam["Category"] = "ProfiNetVariableGroup";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", requestParam)
                .Success(mBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PROFINET变量分组的内存分组");
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PROFINET变量分组的内存分组");
                })
                .Request();
            //判断是否成功
            if (mBlockJToken == null)
            {
                log.Error("无法获取PROFINET变量分组的内存分组");
            }
            else
            {
                // This is the memory block's own id, not the DataId the caller gave; the free
                // request is keyed by the block id.
                var blockId = mBlockJToken.Value<string>("Id");
                //释放PROFINET变量分组的内存分组
                log.Debug("调用内存管理模块释放PROFINET变量分组的内存分组");
                ServerClient.CreateRequest("/TMMM/FreeGroup", blockId)
                    .Success(_ =>
                    {
                        log.Debug("内存管理模块成功释放PROFINET变量分组的内存分组");
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "内存管理模块未能成功释放PROFINET变量分组的内存分组");
                    })
                    .Request();
            }
            log.Debug("删除完成");
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
