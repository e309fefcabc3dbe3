/*
 * Removes the serial-port communication protocol records of a channel controller through the
 * database module. DeleteProtocolList sends its string argument unchanged to
 * /LOC/COM/DeleteProtocolList and logs the outcome. Nothing is returned to the caller, and a
 * failed request is only logged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 通道控制器的串行端口通信协议的删除服务
    /// </summary>
    [AppService(Name = "DataLinkLOCCOMProtocolBService", Type = typeof(IDataLinkLOCCOMProtocolBService))]
    public class DataLinkLOCCOMProtocolBServiceImpl : IDataLinkLOCCOMProtocolBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// CSS客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #region 删除列表

        /// <summary>
        /// 删除通道控制器的串行端口通信协议列表
        /// </summary>
        /// <param name="param">协议列表ID</param>
        public void DeleteProtocolList(string param)
        {
            log.Debug("删除通道控制器的串行端口通信协议列表");

            #region 调用数据库模块删除通信协议

            log.Debug("调用数据库模块删除通道控制器的串行端口通信协议列表");
            // The argument is used as the raw request body, with no null or empty check before
            // sending.
            ServerClient.CreateRequest("/LOC/COM/DeleteProtocolList", param).Success(_ =>
            {
                log.Debug("数据库模块成功删除通道控制器的串行端口通信协议列表");
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功删除通道控制器的串行端口通信协议列表");
            }).Request();

            #endregion

            log.Debug("删除完成");
        }

        #endregion
    }
}
