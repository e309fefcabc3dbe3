/*
 * Resolves a variable group's start byte address through the memory management module using two
 * requests. /TMMM/GetGroupByKey finds the memory group by DataId, StorageArea and the fixed
 * Category ProfiNetVariableGroup. /TMMM/Group/GetAbsoluteAddress then turns that memory group's Id
 * into an absolute bit address, which is divided by 8. Every failure on the way leaves the result
 * at 0.
 */
#region using

using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

#endregion

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PROFINET变量分组内存分组构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupMemoryBuilder", Type = typeof(IProfiNetVariableGroupMemoryBuilder))]
    public class ProfiNetVariableGroupMemoryBuilderImpl : IProfiNetVariableGroupMemoryBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET变量分组的地址
        /// </summary>
        /// <param name="param">分组信息</param>
        /// <returns>返回PROFINET变量分组的地址，若未获取到任何信息则返回0</returns>
        public int GetAddress(JToken param)
        {
            log.Debug("获取PROFINET变量分组的地址...");

            // Returned as 0 unless both requests succeed.
            int byteAddr = 0;

            string dataId = param.Value<string>("DataId");
            string storageArea = param.Value<string>("StorageArea");
            log.Debug("调用内存管理模块获取PROFINET变量分组的内存分组");
            JToken mBlockJToken = null;
            // A new key object is built, so any fields of param other than DataId and StorageArea
            // are not forwarded.
            JToken findParam = new JObject();
            findParam["DataId"] = dataId;
            findParam["StorageArea"] = storageArea;
            // The fixed Category limits the lookup to memory groups that belong to variable
            // groups.
            findParam["Category"] = "ProfiNetVariableGroup";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", findParam)
                   .Success((mBlockObject) =>
                   {
                       log.Debug("内存管理模块成功获取PROFINET变量分组的内存分组");
                       mBlockJToken = mBlockObject as JToken;
                   })
                   .Error((ex) =>
                   {
                       log.Error(ex, "内存管理模块未能成功获取PROFINET变量分组的内存分组");
                   })
                   .Request();
            // Without a memory group, the second request is skipped and the method returns 0.
            if (mBlockJToken == null)
            {
                log.Error("无法获取PROFINET变量分组的内存分组");
            }
            else
            {
                // The address request takes the memory group's own Id, not the DataId used to find
                // it.
                string mBlockId = mBlockJToken.Value<string>("Id");
                log.Debug("调用内存管理模块获取PROFINET变量分组的内存分组的地址");
                int bitAddr = 0;
                ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", mBlockId)
                       .Success((bitAddrObject) =>
                       {
                           log.Debug("内存管理模块成功获取PROFINET变量分组的内存分组的地址");
                           // The reply is cast directly to int.
                           bitAddr = (int)bitAddrObject;
                       })
                       .Error((ex) =>
                       {
                           log.Error(ex, "内存管理模块未能成功获取PROFINET变量分组的内存分组的地址");
                       })
                       .Request();
                // Integer division truncates: bit 83 gives byte 10, and bits 0 to 7 all give byte
                // 0. If the address request failed, bitAddr stays 0 and so does the result.
                byteAddr = bitAddr / 8;
            }

            log.Debug("获取完成");

            return byteAddr;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
