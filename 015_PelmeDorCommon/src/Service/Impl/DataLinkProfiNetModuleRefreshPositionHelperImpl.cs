/*
 * Looks up the physical slot position resource of a PROFINET module for the module refresh.
 * GetPosition clones the caller's parameter, adds the physical slot category and queries the
 * position endpoint by data ID. It returns the reply, or null.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>  
    /// PROFINET模块刷新的位置辅助实现
    /// </summary>  
    [AppService(Name = "DataLinkProfiNetModuleRefreshPositionHelper", Type = typeof(IDataLinkProfiNetModuleRefreshPositionHelper))]
    public class DataLinkProfiNetModuleRefreshPositionHelperImpl : IDataLinkProfiNetModuleRefreshPositionHelper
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
        /// 获取PROFINET模块位置
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>PROFINET模块位置的对象</returns>
        public JToken GetPosition(JToken param)
        {
            log.Debug("获取PROFINET模块位置...");

            // Null is returned when the request fails or the reply is not a JToken, and the module
            // refresh then skips the module.
            JToken positionJToken = null;
            // 调用位置资源管理模块获取PROFINET模块位置
            log.Debug("调用位置资源管理模块获取PROFINET模块位置");
            // Cloning leaves the caller's ParentId and DataId object without the added Category.
            JToken positionParam = param.DeepClone();
            // The category is what separates this lookup from the interface sub-module one, which
            // sends the same endpoint a sub-slot category.
            positionParam["Category"] = "ProfiNetPhysicalSlot";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", positionParam)
                .Success((positionObject) =>
                {
                    log.Debug("位置资源管理模块成功获取PROFINET模块位置");
                    positionJToken = positionObject as JToken;
                }).Error((ex) =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取PROFINET模块位置");
                }).Request();

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
