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
    /// 默认MQTT发布主题服务实现
    /// </summary>
    [AppService(Name = "DefaultMQTTPUBTopicService", Type = typeof(IDefaultMQTTPUBTopicService))]
    public class DefaultMQTTPUBTopicServiceImpl : IDefaultMQTTPUBTopicService
    {

        #region 类成员

        /// <summary>
        /// 缺省MQTT发布主题数据表数据库上下文实例
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicDbContext")]
        public DefaultMQTTPUBTopicDbContext TopicDbContext;

        /// <summary>
        /// 缺省MQTT发布主题映射器实例
        /// </summary>
        [AppResource("DefaultMQTTPUBTopicMapper")]
        public IDefaultMQTTPUBTopicMapper TopicMapper;

        #endregion

        #region 类方法

        /// <summary>
        /// 添加默认MQTT发布主题
        /// 参数格式：JSON格式：{
        ///     ParentId: 父级ID,
        ///     OrderNumber: 排序号,
        ///     Text: 节点文本,
        ///     QoS: 服务质量,
        ///     Retain: 保留标志,
        ///     Name: 全局分组名称
        /// }
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public string AddTopic(JToken param)
        {
            string topicId = null; // 主题ID

            // Properties are mapped by name from the JSON onto the entity; any Id in the input is
            // replaced below.
            DefaultMQTTPUBTopicEntity topicEntity = param.ToObject<DefaultMQTTPUBTopicEntity>(); // 添加默认MQTT发布主题

            // A new GUID string is made on every call, so adding the same input twice gives two
            // topics.
            topicId = Guid.NewGuid().ToString();  // 生成主题ID
            topicEntity.Id = topicId; // 设置主题ID
            TopicDbContext.Add(topicEntity); // 添加主题

            return topicId;
        }

        /// <summary>
        /// 修改默认发布MQTT主题的服务质量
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

            TopicMapper.UpdateQoS(topicId, qos); // 修改主题
        }

        /// <summary>
        /// 删除默认MQTT发布主题
        /// 参数格式：JSON格式的字符串类型（主题ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public void DeleteTopic(string param)
        {
            // The primary key is passed straight through; whatever deleting an unknown Id does is
            // up to the context.
            TopicDbContext.DeleteByPrimaryKey(param); // 删除主题
        }

        /// <summary>
        /// 获取默认MQTT发布主题
        /// 参数格式：JSON格式的字符串类型（主题ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>JSON格式的对象类型（请参考表实体）</returns>
        public JToken GetTopic(string param)
        {
            JToken topicJToken = null; // 主题

            // A missing topic returns null, not an empty object, so callers must check for null.
            DefaultMQTTPUBTopicEntity topicEntity = TopicDbContext.SelectByPrimaryKey(param); // 查询主题
            if (topicEntity != null)
            {
                topicJToken = JObject.FromObject(topicEntity);
            }

            return topicJToken;
        }
        #endregion

        /// <summary>
        /// 获取默认MQTT发布主题列表
        /// 参数格式：JSON格式的字符串类型（父ID）
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>JSON格式的数组类型（请参考表实体）</returns>
        public JArray GetTopicList(string param)
        {
            JArray topicJArray = null; // 主题列表

            // Single quotes are doubled so the Id stays inside the string literal; null is treated
            // as an empty parent Id. Rows come sorted by order_number.
            List<DefaultMQTTPUBTopicEntity> topicList = TopicDbContext.SelectByWhere("parent_id = '" + (param ?? "").Replace("'", "''") + "' ORDER BY order_number"); // 查询主题列表
            // An empty result returns null rather than an empty array.
            if (topicList != null && topicList.Count > 0)
            {
                topicJArray = JArray.FromObject(topicList);
            }

            return topicJArray;
        }

    }

}
