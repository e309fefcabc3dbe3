/*
 * Propagates a rename of a default MQTT publish topic to two modules over the event server. The
 * unchanged JSON param goes to the database route, then a new object carrying the same topic ID as
 * DataId and the same Name goes to the global group route. Each request only logs its outcome. A
 * failure in the first request does not stop the second, and nothing is returned.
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
    /// 数据链接服务层：默认MQTT发布主题观察器服务实现
    /// </summary>
    [AppService(Name = "DataLinkDefaultMQTTPUBTopicObserverService", Type = typeof(IDataLinkDefaultMQTTPUBTopicObserverService))]
    public class DataLinkDefaultMQTTPUBTopicObserverServiceImpl : IDataLinkDefaultMQTTPUBTopicObserverService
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
        /// 修改默认MQTT发布主题
        /// 参数格式：JSON格式：{
        ///     TopicId: 主题ID,
        ///     Name: 全局分组名称
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateTopic(JToken param)
        {
            log.Debug("修改默认MQTT发布主题...");

            // TopicId and Name are read up front because the second request sends them under
            // different key names. A missing key yields null, which is passed on without a check.
            string topicId = param.Value<string>("TopicId"); // 主题ID
            string name = param.Value<string>("Name"); // 全局分组名称

            {
                // 调用数据库模块，修改默认MQTT发布主题，需要同步等待返回状态

                log.Debug("调用数据库模块修改默认MQTT发布主题");

                // 默认MQTT发布主题
                ServerClient.CreateRequest("/Observer/MQTT/Default/PUB/UpdateTopic", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功修改默认MQTT发布主题");
                })
                .Error(ex =>
                {
                    // A failed database update is only logged; the method still goes on to the
                    // group update and returns normally.
                    log.Error(ex, "数据库模块未能成功修改默认MQTT发布主题");
                })
                .Request();
            }

            {
                // 调用全局变量管理模块，修改默认MQTT的全局分组，无需等待返回状态

                log.Debug("调用全局变量管理模块修改全局分组");

                JToken groupParamJToken = new JObject(); // 参数：修改默认MQTT发布主题的全局分组
                // The group route receives the topic ID under the key DataId, so a new object is
                // built here instead of reusing param.
                groupParamJToken["DataId"] = topicId; // 主题ID
                groupParamJToken["Name"] = name; // 全局分组名称

                // 全局分组：数据类型为默认MQTT发布主题
                ServerClient.CreateRequest("/CALVOMEX/Observer/UpdateGroup", groupParamJToken)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功修改全局分组");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功修改全局分组");
                })
                .Request();
            }

            // Logged on every path, so it does not mean either request succeeded.
            log.Debug("修改完成");
        }
        #endregion

    }

}
