/*
 * Builds the group objects sent to the global variable manager. GetGroupList fetches the group
 * rows from /Global/GetGroupList and turns each one into a group object through GetGroup, which
 * asks the injected variable data-link service for that group's variables by its DataId. Each
 * group object has GroupName and, only when variables were found, VariableList. The whole list
 * comes back as a JArray, or as null when nothing was built.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    /// <summary>
    /// 全局变量分组数据链接服务实现
    /// </summary>
    [AppService(Name ="DataLinkCALVOMEXGlobalGroup4Service", Type =typeof(IDataLinkCALVOMEXGlobalGroup4Service))]
    public class DataLinkCALVOMEXGlobalGroup4ServiceImpl : IDataLinkCALVOMEXGlobalGroup4Service
    {
        #region 作业

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 全局变量数据链接服务
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalVariable4Service")]
        public IDataLinkCALVOMEXGlobalVariable4Service VariableService;

        #endregion
        #region 日志器

        /// <summary>
        /// 日志器对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion
        #region 操作

        /// <summary>
        /// 获取全局分组列表
        /// </summary>
        /// <returns>全局分组列表</returns>
        public JArray GetGroupList()
        {
            log.Debug("获取全局分组列表...");
            JArray groupArray = null;
            //连接数据库模块获取分组列表
            log.Debug("调用数据库模块获取全局分组列表");
            JArray groupJArray = null;
            // Only a JArray output is kept; an error or another output type leaves groupJArray
            // null, and the method then returns null.
            ServerClient.CreateRequest("/Global/GetGroupList", null)
                .Success((output) =>
                {
                    log.Debug("数据库模块成功获取全局分组列表");
                    groupJArray = output as JArray;
                })
                .Error((error) =>
                {
                    log.Error(error, "数据库模块未能成功获取全局分组列表");

                })
                .Request();
            //获取全局分组
            if (groupJArray != null && groupJArray.Count > 0)
            {
                groupArray = new JArray();
                foreach (JToken groupJToken in groupJArray)
                {
                    // Each row becomes a group object even when it has no variables; such a group
                    // carries only GroupName.
                    JToken groupJson = GetGroup(groupJToken);
                    if (groupJson != null)
                    {
                        groupArray.Add(groupJson);
                    }
                }
            }
            log.Debug("获取完成");
            if (groupArray != null && groupArray.Count > 0)
            {
                return groupArray;
            }
            else
            {
                // Callers get null for both a failed query and an empty result, never an empty
                // array.
                return null;
            }
        }

        /// <summary>
        /// 获取全局分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>全局分组</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取全局分组...");
            JToken groupJson = new JObject();
            //获取字段
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            //添加字段
            groupJson["GroupName"] = name;
            //调用GetVariableList获取变量列表
            JArray variableArray = VariableService.GetVariableList(dataId);
            // When the variable lookup returns null, VariableList is left out entirely rather than
            // set to an empty array.
            if (variableArray != null && variableArray.Count > 0)
            {
                groupJson["VariableList"] = variableArray;
            }
            log.Debug("获取完成");
            return groupJson;
        }

        #endregion
    }
}
