/*
 * Applies a group change reported to an observer, on the /Global side only. It forwards the param
 * unchanged to /Global/Observer/UpdateGroup, then sets the group name held by that group's
 * variables. Unlike the data link UpdateGroup, it reads no stored record and sends nothing to
 * /Global2. It validates neither field, so both requests are sent even when DataId or Name is
 * missing.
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
    /// 呈现[全局分组观察者]服务实现类
    /// </summary>
    [AppService(Name = "PresentationGlobalGroupObserverService", Type = typeof(IPresentationGlobalGroupObserverService))]
    public class PresentationGlobalGroupObserverServiceImpl : IPresentationGlobalGroupObserverService
    {
        #region 成员变量
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region 资源引用
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        #endregion
                
        #region 修改全局分组
        /// <summary>
        /// 修改全局分组
        /// </summary>
        /// <param name="param">全局分组数据ID、名称</param>
        public void UpdateGroup(JToken param)
        {
            // 日志
            log.Debug("修改全局分组");

            // 获取全局分组数据ID、名称
            string dataId = param.Value<string>("DataId");
            // DataId and Name are read only to build the second payload. A missing key is sent
            // there as null.
            string name = param.Value<string>("Name");

            // 日志
            log.Debug("调用数据库模块修改全局分组");

            // 调用数据库模块修改全局分组
            ServerClient.CreateRequest("/Global/Observer/UpdateGroup", param)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功修改全局分组");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功修改全局分组");
                })
                .Request();

            // 日志
            log.Debug("调用数据库模块修改全局变量的分组名称");

            // 调用数据库模块修改全局变量的分组名称
            JToken variableJToken = new JObject();
            // The variables are matched by the group's data ID and given the new name. This runs
            // even if the group update above failed, because that error is only logged.
            variableJToken["GroupId"] = dataId;
            variableJToken["GroupName"] = name;
            ServerClient.CreateRequest("/Global/Variable/UpdateGroupName", variableJToken)
                .Success(responseObject =>
                {
                    // 日志
                    log.Debug("数据库模块成功修改全局变量的分组名称");
                })
                .Error(ex =>
                {
                    // 日志
                    log.Error(ex, "数据库模块未能成功修改全局变量的分组名称");
                })
                .Request();

            // 日志
            log.Debug("修改完成");
        }
        #endregion
    }
}
