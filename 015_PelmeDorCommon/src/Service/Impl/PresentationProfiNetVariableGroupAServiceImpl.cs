/*
 * Describes a PROFINET variable group by working out where its memory group starts and how many
 * variables it holds. GetGroup maps the IOType to storage area "I" or "Q" and asks the
 * presentation memory helper for the memory group and that group's absolute address. It then asks
 * the database module for the variable count. The result is a deep copy of the input with AddrIn,
 * AddrOut and Count added. It is null when the IO type is unknown or no memory group is found.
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
    /// PROFINET变量分组表示层(应用层)业务服务实现类。
    /// </summary>
    [AppService(Name = "PresentationProfiNetVariableGroupAService", Type = typeof(IPresentationProfiNetVariableGroupAService))]
    public class PresentationProfiNetVariableGroupAServiceImpl : IPresentationProfiNetVariableGroupAService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// The transport-layer memory helper is given the same named helper and forwards its
        /// lookups to it.
        /// </summary>
        [AppResource("PresentationProfiNetVariableGroupMemoryHelper")]
        public IPresentationProfiNetVariableGroupMemoryHelper MemoryHelper;

        /// <summary>
        /// 获取PROFINET变量分组。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET变量分组...");
            // Stays null unless a memory group was found, so callers get null both for an unknown
            // IO type and for a failed lookup.
            JToken result = null;
            var id = param.Value<string>("Id");
            var ioType = param.Value<string>("IOType");
            //计算地址起始偏移量
            var addrIn = 0;
            var addrOut = 0;
            var resolved = false;
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                //获取PROFINET变量分组的内存分组
                log.Debug("获取PROFINET变量分组的内存分组");
                var groupParam = new JObject();
                groupParam["DataId"] = id;
                groupParam["StorageArea"] = "I";
                var group = MemoryHelper.GetGroup(groupParam);
                //判断是否成功
                if (group == null)
                {
                    log.Error("无法获取PROFINET变量分组的内存分组");
                }
                else
                {
                    var blockId = group.Value<string>("Id");
                    var addr = MemoryHelper.GetAbsoluteAddress(blockId);
                    // Integer division by 8 truncates: an absolute address of 100 gives AddrIn 12,
                    // and so does 103.
                    addrIn = addr / 8;
                    resolved = true;
                }
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                //获取PROFINET变量分组的内存分组
                log.Debug("获取PROFINET变量分组的内存分组");
                var groupParam = new JObject();
                groupParam["DataId"] = id;
                groupParam["StorageArea"] = "Q";
                var group = MemoryHelper.GetGroup(groupParam);
                //判断是否成功
                if (group == null)
                {
                    log.Error("无法获取PROFINET变量分组的内存分组");
                }
                else
                {
                    var blockId = group.Value<string>("Id");
                    var addr = MemoryHelper.GetAbsoluteAddress(blockId);
                    addrOut = addr / 8;
                    resolved = true;
                }
            }
            else
            {
                // Any IOType other than Input or Output leaves resolved false, so no count request
                // is sent and the method returns null.
                log.Error("无法识别的PROFINET读写类型: {0}", ioType);
            }
            if (resolved)
            {
                //获取变量数量
                log.Debug("调用数据库模块获取变量数量");
                // Stays 0 if the count request fails, so a failed lookup looks the same as a group
                // with no variables.
                var count = 0;
                ServerClient.CreateRequest("/ProfiNet/Variable/GetCount", id)
                    .Success(countObject =>
                    {
                        log.Debug("数据库模块成功获取变量数量");
                        count = (int)countObject;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取变量数量");
                    })
                    .Request();
                //计算PROFINET变量分组
                result = param.DeepClone();
                result["AddrIn"] = addrIn;
                result["AddrOut"] = addrOut;
                result["Count"] = count;
            }
            log.Debug("获取完成");
            return result;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
