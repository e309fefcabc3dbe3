using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{

    /// <summary>
    /// 默认MQTT订阅主题服务实现
    /// </summary>
    [AppService(Name = "DefaultMQTTSUBTopicService", Type = typeof(IDefaultMQTTSUBTopicService))]
    public class DefaultMQTTSUBTopicServiceImpl : IDefaultMQTTSUBTopicService
    {

        #region 类成员

        /// <summary>
        /// 缺省MQTT订阅主题数据表数据库上下文实例
        /// </summary>
        [AppResource("DefaultMQTTSUBTopicDbContext")]
        public DefaultMQTTSUBTopicDbContext TopicDbContext;

        /// <summary>
        /// 缺省MQTT订阅主题映射器实例
        /// </summary>
        [AppResource("DefaultMQTTSUBTopicMapper")]
        public IDefaultMQTTSUBTopicMapper TopicMapper;

        #endregion

        #region 类方法

        /// <summary>
        /// 添加默认MQTT订阅主题
        /// 参数格式：JSON格式：{
        ///     ParentId: 父级ID,
        ///     OrderNumber: 排序号,
        ///     Text: 节点文本,
        ///     QoS: 服务质量
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public string AddTopic(JToken param)
        {
            string topicId = null; // 主题ID

            // Mapped by property name; the Id is always assigned below, so any Id in the input is
            // dropped.
            DefaultMQTTSUBTopicEntity topicEntity = param.ToObject<DefaultMQTTSUBTopicEntity>(); // 添加默认MQTT订阅主题

            // A new GUID string is made per call, so the same input twice gives two separate
            // topics.
            topicId = Guid.NewGuid().ToString();  // 生成主题ID
            topicEntity.Id = topicId; // 设置主题ID
            TopicDbContext.Add(topicEntity); // 添加主题

            return topicId;
        }

        /// <summary>
        /// 修改默认MQTT订阅主题的服务质量
        /// 参数格式：JSON格式：{
        ///     TopicId: 主题ID,
        ///     QoS: 服务质量
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void UpdateQoS(JToken param)
        {
            string topicId = param.Value<string>("TopicId"); // 主题ID
            string qos = param.Value<string>("QoS"); // 服务质量

            // QoS is passed on as a string with no range check here.
            TopicMapper.UpdateQoS(topicId, qos); // 修改主题
        }

        /// <summary>
        /// 删除默认MQTT订阅主题
        /// 参数格式：JSON格式的字符串类型（主题ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void DeleteTopic(string param)
        {
            TopicDbContext.DeleteByPrimaryKey(param); // 删除主题
        }

        /// <summary>
        /// 删除默认MQTT订阅主题列表
        /// 参数格式：JSON格式的字符串类型（父ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void DeleteTopicList(string param)
        {
            // Deletes every subscribe topic under the parent. Quotes are doubled so the value
            // stays one literal, and null becomes an empty Id.
            TopicDbContext.DeleteByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "'");
        }

        /// <summary>
        /// 获取默认MQTT订阅主题
        /// 参数格式：JSON格式的字符串类型（主题ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>JSON格式的对象类型（请参考表实体）</returns>
        public JToken GetTopic(string param)
        {
            JToken topicJToken = null; // 主题

            // A missing Id gives null rather than an empty object.
            DefaultMQTTSUBTopicEntity topicEntity = TopicDbContext.SelectByPrimaryKey(param); // 查询主题
            if (topicEntity != null)
            {
                topicJToken = JObject.FromObject(topicEntity);
            }

            return topicJToken;
        }

        /// <summary>
        /// 获取默认MQTT订阅主题列表
        /// 参数格式：JSON格式的字符串类型（父ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>JSON格式的数组类型（请参考表实体）</returns>
        public JArray GetTopicList(string param)
        {
            JArray topicJArray = null; // 主题列表

            // Quotes are doubled and null becomes an empty parent Id. Sorting by order_number
            // keeps the list in display order.
            List<DefaultMQTTSUBTopicEntity> topicList = TopicDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number"); // 查询主题列表
            // Returns null, not an empty array, when the parent has no topics.
            if (topicList != null && topicList.Count > 0)
            {
                topicJArray = JArray.FromObject(topicList);
            }

            return topicJArray;
        }
        #endregion

    }

}
