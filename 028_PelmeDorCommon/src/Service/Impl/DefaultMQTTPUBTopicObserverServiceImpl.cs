/*
 * Applies a default MQTT publish topic rename to storage. It reads TopicId and Name from the JSON
 * param and passes them to the injected topic observer mapper. There is no logging and no result;
 * any exception from the mapper reaches the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 默认MQTT发布主题观察器服务实现
    /// </summary>
    [AppService(Name = "DefaultMQTTPUBTopicObserverService", Type = typeof(IDefaultMQTTPUBTopicObserverService))]
    public class DefaultMQTTPUBTopicObserverServiceImpl : IDefaultMQTTPUBTopicObserverService
    {

        #region 类成员

        /// <summary>
        /// 缺省MQTT发布主题映射器实例
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicObserverMapper")]
        public IDefaultMQTTPUBTopicObserverMapper TopicMapper;

        #endregion

        #region 类方法

        /// <summary>
        /// 修改默认MQTT发布主题
        /// 参数格式：JSON格式：{
        ///     TopicId: 主题ID,
        ///     Name: 主题名称
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateTopic(JToken param)
        {
            // A missing key yields null, which is passed to the mapper unchecked.
            string topicId = param.Value<string>("TopicId"); // 主题ID
            string name = param.Value<string>("Name"); // 主题名称

            TopicMapper.UpdateTopic(topicId, name); // 修改主题
        }

        #endregion

    }
}
