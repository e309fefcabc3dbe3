/*
 * Adds a custom channel controller by name. AddCustomLOCByName fetches the stored custom
 * controller named locName from the hardware module. It passes that controller, together with the
 * caller's add parameters, to LOCAService.AddLOC, whose return value becomes the result. When the
 * controller cannot be fetched, nothing is added and null is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 自定义通道控制器业务服务数据链接服务
    /// </summary>
    [AppService(Name = "DataLinkCustomLOCDService", Type = typeof(IDataLinkCustomLOCDService))]

    public class DataLinkCustomLOCDServiceImpl : IDataLinkCustomLOCDService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 客户端服务数据链接服务
        /// </summary>

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通道控制器业务服务数据链接服务
        /// </summary>

        [AppResourceAttribute("DataLinkLOCAService")]
        public IDataLinkLOCAService LOCAService;
        /// <summary>
        /// 添加自定义的通道控制器
        /// </summary>
        /// <param name="addLOCParam">添加参数</param>
        /// <param name="locName">用户自定义的通道控制器名称</param>
        /// <returns>用户自定义的通道控制器名称</returns>
        public string AddCustomLOCByName(JToken addLOCParam, string locName)
        {
            log.Debug("添加自定义的通道控制器...");
            string outLocName = null;
            log.Debug("调用硬件配置模块获取自定义的通道控制器");
            JToken locObject = null;
            // The controller is captured in the Success callback and checked right after
            // Request().
            ServerClient.CreateRequest("/Hardware/LOC/Custom/GetLOC", locName).Success((object locJToken) =>
            {
                log.Debug("硬件配置模块成功获取自定义的通道控制器");
                locObject = locJToken as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "硬件配置模块未能成功获取自定义的通道控制器");
            }).Request();
            if (locObject == null)
            {
                log.Error("无法获取需要添加的自定义的通道控制器");
                // outLocName is still null here, so callers get null for a failed lookup.
                return outLocName;
            }
            // The returned name comes from LOCAService, not from locName.
            outLocName = LOCAService.AddLOC(addLOCParam, locObject);
            log.Debug("添加完成");
            return outLocName;
        }
    }
}
