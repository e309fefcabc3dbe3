/*
 * Builds PROFINET argument groups. GetGroupList asks the database module for the raw group records
 * on /ProfiNet/Argument/GetGroupList. GetGroup then fills in each record by fetching its arguments
 * through the injected ArgumentBuilder, keyed by the group's Id. Groups without arguments are
 * dropped, and an empty outcome at either level is reported as null rather than as an empty array.
 * Each returned group is a deep copy of the fetched record, so the records in the reply are not
 * modified.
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
    /// PROFINET参数分组构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetArgumentGroupBuilder", Type = typeof(IProfiNetArgumentGroupBuilder))]
    public class ProfiNetArgumentGroupBuilderImpl : IProfiNetArgumentGroupBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET参数构建器实例
        /// </summary>
        [AppResource("ProfiNetArgumentBuilder")]
        public IProfiNetArgumentBuilder ArgumentBuilder;

        /// <summary>
        /// 获取PROFINET参数分组列表
        /// </summary>
        /// <param name="param">查询参数，若为null和空字符串，表示某个</param>
        /// <returns>返回PROFINET参数分组列表，若未获取到任何信息则返回null</returns>
        public JArray GetGroupList(string param)
        {
            log.Debug("获取PROFINET参数分组列表...");

            // 返回值
            JArray groupResularJArray = null;

            log.Debug("调用数据库模块获取PROFINET参数分组列表");
            JArray groupJArray = null;
            ServerClient.CreateRequest("/ProfiNet/Argument/GetGroupList", param)
                    .Success((groupListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET通道参数列表");
                        groupJArray = groupListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET通道参数列表");
                    })
                    .Request();
            // A failed request and a reply that is not a JArray both end here and return null.
            if (groupJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            int groupCount = groupJArray.Count;
            // An empty group list also returns null, so callers get either null or a non-empty
            // array.
            if (groupCount < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // 创建返回值对象
            groupResularJArray = new JArray();

            // 遍历每个参数分组
            foreach (var groupObject in groupJArray)
            {
                // Each record is rebuilt by GetGroup, and a null result (no arguments) is skipped.
                // For example, 3 fetched groups where one has no arguments yield 2 entries.
                var group = GetGroup(groupObject);
                if (group != null)
                {
                    groupResularJArray.Add(group);
                }
            }

            log.Debug("获取完成");
            // The null test always passes here because the array was just created. The count test
            // turns the case where every group was skipped into null.
            return groupResularJArray != null && groupResularJArray.Count > 0 ? groupResularJArray : null;
        }

        /// <summary>
        /// 获取PROFINET参数分组
        /// </summary>
        /// <param name="param">参数分组信息</param>
        /// <returns>返回PROFINET参数分组，若未获取到任何信息则返回null</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PROFINET参数分组...");

            // 返回值
            JToken groupResult = null;

            // param must not be null. When the Id field is missing, Value<string> yields null, and
            // that null is passed on as the query.
            string id = param.Value<string>("Id");
            JArray argArray = ArgumentBuilder.GetArgumentList(id);
            if (argArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            // Despite its name, this counts the arguments inside this one group, not the groups;
            // it becomes the Count field.
            int groupCount = argArray.Count;
            if (groupCount < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // 创建返回值对象
            groupResult = param.DeepClone();
            // The result is the group record plus Count and ArgumentList. For example, a group
            // with 4 arguments gets Count = 4 and a 4-element ArgumentList.
            groupResult["Count"] = groupCount;
            groupResult["ArgumentList"] = argArray;

            log.Debug("获取完成");
            return groupResult;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
