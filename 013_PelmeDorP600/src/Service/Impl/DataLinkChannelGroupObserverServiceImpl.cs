/*
 * Handles a channel-group update by checking the incoming JSON and passing the new name to the
 * global-variable module as a group update. UpdateModule reads ModuleId and Name and stops with an
 * error log if the parameter, the ID or the name is missing or empty. Otherwise it sends one
 * request to /CALVOMEX/Observer/UpdateGroup through the injected ServerClient. Its callbacks only
 * log, and the method returns nothing either way.
 */
using System;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道分组的监听服务
    /// </summary>
    [AppService(Name = "DataLinkChannelGroupObserverService", Type = typeof(IDataLinkChannelGroupObserverService))]
    public class DataLinkChannelGroupObserverServiceImpl : IDataLinkChannelGroupObserverService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 修改模块

        /// <summary>
        /// 修改通道分组
        /// </summary>
        /// <param name="param">通道分组</param>
        public void UpdateModule(JToken param)
        {
            log.Debug("修改通道分组...");

            // Each of the three checks logs and returns before any request is built, so a group
            // update is never sent with a missing ID or name.
            if (param == null)
            {
                log.Error("无法获取修改通道分组的参数");
                return;
            }

            string moduleId = param.Value<string>("ModuleId"); //分组ID
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法获取需要修改的通道分组的ID");
                return;
            }

            string moduleName = param.Value<string>("Name"); //分组名称
            if (string.IsNullOrEmpty(moduleName))
            {
                log.Error("通道分组的名称不允许为空");
                return;
            }

            #region 调用全局变量管理模块修改通道分组的全局变量分组

            log.Debug("调用全局变量管理模块修改通道分组的全局变量分组");

            // The group's ModuleId goes out under the key DataId, while Name keeps its key.
            JToken updateGroupParam = new JObject();
            updateGroupParam["DataId"] = moduleId;
            updateGroupParam["Name"] = moduleName;
            ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", updateGroupParam).Success(_ =>
            {
                log.Debug("全局变量管理模块成功修改通道分组的全局变量分组");
            }).Error(ex =>
            {
                log.Error(ex, "全局变量管理模块未能成功修改通道分组的全局变量分组");
            }).Request();

            #endregion

            log.Debug("修改完成");
        }

        #endregion
    }
}
