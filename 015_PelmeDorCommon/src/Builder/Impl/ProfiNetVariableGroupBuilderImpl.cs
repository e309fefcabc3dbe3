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
    /// PROFINET变量分组构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupBuilder", Type = typeof(IProfiNetVariableGroupBuilder))]
    public class ProfiNetVariableGroupBuilderImpl : IProfiNetVariableGroupBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET变量分组内存分组构建器实例
        /// </summary>
        [AppResource("ProfiNetVariableGroupMemoryBuilder")]
        public IProfiNetVariableGroupMemoryBuilder MemoryBuilder;

        /// <summary>
        /// PROFINET变量构建器实例
        /// </summary>
        [AppResource("ProfiNetVariableBuilder")]
        public IProfiNetVariableBuilder VariableBuilder;

        /// <summary>
        /// 获取PROFINET变量分组列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示某个</param>
        /// <returns>返回PROFINET变量分组列表，若未获取到任何信息则返回null</returns>
        public JArray GetGroupList(string param)
        {
            log.Debug("获取PROFINET变量分组列表...");

            // 返回值
            JArray groupResularJArray = null;

            log.Debug("调用数据库模块获取PROFINET变量分组列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ProfiNet/Variable/GetGroupList", param)
                    .Success((groupListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET变量分组列表");
                        groupJArray = groupListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET变量分组列表");
                    })
                    .Request();
            // Null for a failed request or for a reply that is not a JArray.
            if (groupJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            int groupCount = groupJArray.Count;
            // An empty group list returns null rather than an empty array.
            if (groupCount < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // 创建返回值对象
            groupResularJArray = new JArray();

            // 遍历每个变量分组
            foreach (var groupObject in groupJArray)
            {
                // Groups with no variables or an unhandled IOType come back null and are skipped.
                var group = GetGroup(groupObject);
                if (group != null)
                {
                    groupResularJArray.Add(group);
                }
            }

            log.Debug("获取完成");
            // Null when every group was skipped. For example, 2 fetched groups that both lack
            // variables give null.
            return groupResularJArray != null && groupResularJArray.Count > 0 ? groupResularJArray : null;
        }

        /// <summary>
        /// 获取PROFINET变量分组
        /// </summary>
        /// <param name="param">变量分组信息</param>
        /// <returns>返回PROFINET变量分组，若未获取到任何信息则返回null</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET变量分组...");

            // 返回值
            JToken groupResult = null;

            // The group's Id keys both the variable query and the memory lookup below. param must
            // not be null.
            string id = param.Value<string>("Id");
            JArray varArray = VariableBuilder.GetVariableList(id);
            if (varArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            // Counts the variables in this group, not the groups; it is stored as Count.
            int groupCount = varArray.Count;
            if (groupCount < 1)
            {
                log.Debug("获取完成");
                return null;
            }
            // Both addresses start at 0, so an input group reports AddrOut = 0 and an output group
            // AddrIn = 0. GetAddress also returns 0 when its lookup fails, so a 0 here does not
            // tell address 0 from a missing address.
            int addrOut = 0;
            int addrIn = 0;
            string ioType = param.Value<string>("IOType");
            // Only the Input and Output values lead to an address lookup, so at most one of AddrIn
            // and AddrOut comes from memory.
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                log.Debug("获取PROFINET变量分组的输入地址");
                JToken inMemoryParam = new JObject();
                inMemoryParam["DataId"] = id;
                // Input groups are looked up in storage area I, with the group Id as DataId.
                inMemoryParam["StorageArea"] = "I";
                addrIn = MemoryBuilder.GetAddress(inMemoryParam);
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                log.Debug("获取PROFINET变量分组的输出地址");
                JToken outMemoryParam = new JObject();
                outMemoryParam["DataId"] = id;
                // Output groups use storage area Q, with the same DataId.
                outMemoryParam["StorageArea"] = "Q";
                addrOut = MemoryBuilder.GetAddress(outMemoryParam);
            }
            else
            {
                // Any other IOType is logged and the whole group is dropped, even though its
                // variables were already fetched.
                log.Error("无法识别PROFINET变量分组的读写类型: {0}", ioType);
                log.Debug("获取完成");
                return null;
            }


            // 创建返回值对象
            groupResult = param.DeepClone();
            groupResult["AddrIn"] = addrIn;
            groupResult["AddrOut"] = addrOut;
            groupResult["Count"] = groupCount;
            groupResult["VariableList"] = varArray;

            log.Debug("获取完成");
            return groupResult;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
