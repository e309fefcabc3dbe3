/*
 * Wraps two memory-management requests for PROFINET variable groups. GetGroup looks up a memory
 * group by DataId and StorageArea under the fixed category "ProfiNetVariableGroup".
 * GetAbsoluteAddress takes that group's Id and returns its absolute address. Callers chain the
 * two, passing the "Id" from GetGroup's result to GetAbsoluteAddress. Failures are logged and show
 * up only as a null or 0 return.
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
    /// PROFINET变量分组表示层(内存辅助类)业务服务实现类。
    /// </summary>
    [AppService(Name = "PresentationProfiNetVariableGroupMemoryHelper", Type = typeof(IPresentationProfiNetVariableGroupMemoryHelper))]
    public class PresentationProfiNetVariableGroupMemoryHelperImpl : IPresentationProfiNetVariableGroupMemoryHelper
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET变量分组(内存分组)。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET变量分组的内存分组...");
            JToken mBlockJToken = null;
            var dataId = param.Value<string>("DataId");
            var storageArea = param.Value<string>("StorageArea");
            //获取PROFINET变量分组的内存分组
            log.Debug("调用内存管理模块获取PROFINET变量分组的内存分组");
            var requestParam = new JObject();
            requestParam["DataId"] = dataId;
            requestParam["StorageArea"] = storageArea;
            // Because the category is fixed, only blocks allocated under "ProfiNetVariableGroup"
            // are found, which is the category the allocation helper uses.
            requestParam["Category"] = "ProfiNetVariableGroup";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", requestParam)
                .Success(mBlockObject =>
                {
                    log.Debug("内存管理模块成功获取PROFINET变量分组的内存分组");
                    // The as-cast gives null when the response is not a JToken, and callers treat
                    // that the same as a failed lookup.
                    mBlockJToken = mBlockObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PROFINET变量分组的内存分组");
                })
                .Request();
            log.Debug("获取完成");
            return mBlockJToken;
        }

        /// <summary>
        /// 获取PROFINET变量分组的内存分组的绝对地址。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public int GetAbsoluteAddress(string param)
        {
            log.Debug("获取PROFINET变量分组的内存分组的绝对地址...");
            // Returned unchanged when the request fails. A failure therefore returns 0, which
            // callers cannot tell apart from a real address of 0.
            int addr = 0;
            //获取PROFINET变量分组的内存分组的绝对地址
            log.Debug("调用内存管理模块获取PROFINET变量分组的内存分组的绝对地址");
            ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", param)
                .Success(addrObject =>
                {
                    log.Debug("内存管理模块成功获取PROFINET变量分组的内存分组的绝对地址");
                    addr = (int)addrObject;
                })
                .Error(ex =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PROFINET变量分组的内存分组的绝对地");
                })
                .Request();
            log.Debug("获取完成");
            return addr;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
