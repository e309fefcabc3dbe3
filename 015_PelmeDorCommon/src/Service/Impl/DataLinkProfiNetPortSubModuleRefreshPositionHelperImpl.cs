/*
 * Looks up the position resource of a port submodule by its data id. GetPosition copies the
 * caller's token and tags it with the category "ProfiNetSubSlot". It sends the copy to
 * "/Position/GetResourceByDataId" and returns the result, or null when the request fails or
 * returns something other than a JToken.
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
    /// 数据链路层PROFINET端口子模块刷新位置助手
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPortSubModuleRefreshPositionHelper", Type = typeof(IDataLinkProfiNetPortSubModuleRefreshPositionHelper))]
    public class DataLinkProfiNetPortSubModuleRefreshPositionHelperImpl : IDataLinkProfiNetPortSubModuleRefreshPositionHelper
    {
        /// <summary>
        /// Injected request client for the position lookup.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取模块位置
        /// </summary>
        /// <param name="param">{DataId}</param>
        /// <returns>{ID, Name, Description}</returns>
        public JToken GetPosition(JToken param)
        {
            log.Debug("获取PROFINET端口子模块位置...");
            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取PROFINET端口子模块位置");
            // The deep copy keeps the added Category key out of the caller's token.
            JToken updateParam = param.DeepClone();
            // This category selects port slots; the physical submodule helper asks for
            // "ProfiNetPhysicalSubSlot" on the same endpoint instead.
            updateParam["Category"] = "ProfiNetSubSlot";
            ServerClient.
                CreateRequest("/Position/GetResourceByDataId", updateParam).
                Success((object positionObject) =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET端口子模块位置");
                    positionJToken = positionObject as JToken;
                }).
                Error((Exception ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET端口子模块位置");
                }).
                Request();
            log.Debug("获取完成");
            // Callers treat null as "no position" and stop before building a name.
            return positionJToken;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
