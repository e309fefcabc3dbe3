/*
 * Forwards a change to a default MQTT variable's global variable. The JSON param is sent unchanged
 * to the global variable module's update route over the event server. The result is only logged,
 * so callers such as transport service B get no status back.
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
    /// 传输层服务层：默认MQTT变量全局变量管理模块辅助器实现
    /// </summary>
    [AppService(Name = "TransportDefaultMQTTVariableCALVOMEXHelper", Type = typeof(ITransportDefaultMQTTVariableCALVOMEXHelper))]
    public class TransportDefaultMQTTVariableCALVOMEXHelperImpl : ITransportDefaultMQTTVariableCALVOMEXHelper
    {

        #region 字段

        /// <summary>
        /// 日志器实例
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        #endregion

        #region 方法

        /// <summary>
        /// 修改默认MQTT变量的全局变量
        /// 参数格式：JSON格式：{
        ///     DataId: 数据ID，
        ///     Name: 变量名称，
        ///     OPC: 绑定OPC,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariable(JToken param)
        {
            // param is expected to hold DataId, Name, OPC and Description, as transport service B
            // builds it; nothing is checked here.
            log.Debug("修改默认MQTT变量的全局变量...");

            {
                // 调用全局变量管理模块，修改默认MQTT变量的全局变量，需要同步等待返回修改状态

                log.Debug("调用全局变量管理模块修改默认MQTT变量的全局变量");

                // 默认MQTT变量
                ServerClient.CreateRequest("/CALVOMEX/UpdateVariable", param)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改默认MQTT变量的全局变量");
                })
                .Error(ex =>
                {
                    // Failure is only logged; the database record that transport service B updated
                    // before calling this is not rolled back.
                    log.Error(ex, "全局变量管理模块未能成功修改默认MQTT变量的全局变量");
                })
                .Request();
            }

            log.Debug("修改完成");
        }
        #endregion

    }

}
