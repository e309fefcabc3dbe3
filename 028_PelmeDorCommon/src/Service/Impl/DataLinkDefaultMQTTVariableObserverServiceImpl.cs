/*
 * Pushes an edit of a default MQTT variable to two modules. First a rebuilt object goes to the
 * global variable module's observer update route, then the caller's param goes unchanged to the
 * database observer route. Both requests go through the event server and only log their outcome. A
 * failure in one does not stop the other, and nothing is reported back.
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
    /// 数据链接服务层：默认MQTT变量观察器服务实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTVariableObserverService", Type = typeof(IDataLinkDefaultMQTTVariableObserverService))]
    public class DataLinkDefaultMQTTVariableObserverServiceImpl : IDataLinkDefaultMQTTVariableObserverService
    {

        #region 类成员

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

        #region 类方法

        /// <summary>
        /// 修改默认MQTT变量
        /// 参数格式：JSON格式：{
        ///     VariableId: 默认MQTT变量ID,
        ///     Name: 变量名称,
        ///     OPC: 绑定OPC,
        ///     DefaultValue: 默认值,
        ///     Description: 描述
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改默认MQTT变量...");

            // All fields are read up front so the first request can carry them under its own key
            // names; param itself is sent unchanged in the second request.
            string variableId = param.Value<string>("VariableId"); // 变量ID
            string name = param.Value<string>("Name"); // 变量名称
            // Value<bool> gives false for a missing OPC key, which is then sent like an explicit
            // false.
            bool opc = param.Value<bool>("OPC"); // 绑定OPC
            string defaultValue = param.Value<string>("DefaultValue"); // 默认值
            string description = param.Value<string>("Description"); // 描述

            {
                // 调用全局变量管理模块，修改默认MQTT变量的全局变量，无需等待返回修改状态

                log.Debug("调用全局变量管理模块修改全局变量");

                // Built from scratch rather than cloned, so only these five keys reach the global
                // variable module.
                JToken calvomexParamJToken = new JObject(); // 参数：修改默认MQTT变量的全局变量
                // The variable ID travels as DataId here; the other four values keep their names.
                calvomexParamJToken["DataId"] = variableId; // 变量ID
                calvomexParamJToken["Name"] = name; // 变量名称
                calvomexParamJToken["OPC"] = opc; // 绑定OPC
                calvomexParamJToken["DefaultValue"] = defaultValue; // 默认值
                calvomexParamJToken["Description"] = description; // 描述

                // 默认MQTT变量
                ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateVariable", calvomexParamJToken)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改全局变量");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改全局变量");
                })
                .Request();
            }

            {
                // 调用数据库模块，修改默认MQTT变量，需要同步等待返回修改状态

                log.Debug("调用数据库模块修改默认MQTT变量");

                // 默认MQTT变量
                ServerClient.CreateRequest("/Observer/MQTT/Default/UpdateVariable", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改默认MQTT变量");
                })
                .Error(ex =>
                {
                    // A failed database update is only logged; the global variable update above
                    // has already been sent and is not undone.
                    log.Error(ex, "数据库模块未能成功修改默认MQTT变量");
                })
                .Request();
            }

            log.Debug("修改完成");
        }
        #endregion

    }

}
