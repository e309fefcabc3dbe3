/*
 * Looks up the position resource of a PROFINET interface sub-module for the sub-module refresh.
 * GetPosition copies the caller's parameter, tags it with the sub-slot category and asks the
 * position endpoint for the resource matching its data ID. It returns the reply, or null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET接口子模块刷新的位置辅助实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleRefreshPositionHelper", Type = typeof(IDataLinkProfiNetInterfaceSubModuleRefreshPositionHelper))]
    public class DataLinkProfiNetInterfaceSubModuleRefreshPositionHelperImpl : IDataLinkProfiNetInterfaceSubModuleRefreshPositionHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 服务端客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET接口子模块位置
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>PROFINET接口子模块位置的对象</returns>
        public JToken GetPosition(JToken param)
        {
            log.Debug("获取PROFINET接口子模块位置...");

            // Stays null when the request fails or the reply is not a JToken. Callers take null as
            // "no position" and skip the update.
            JToken positionJToken = null;
            // 调用位置资源管理模块获取PROFINET接口子模块位置
            log.Debug("调用位置资源管理模块获取PROFINET接口子模块位置");
            // Deep cloning keeps the added Category out of the caller's parameter object.
            JToken positionParam = param.DeepClone();
            positionParam["Category"] = "ProfiNetSubSlot";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
                .Success((positionObject) =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET接口子模块位置");
                    positionJToken = positionObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET接口子模块位置");
                }).Request();

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
