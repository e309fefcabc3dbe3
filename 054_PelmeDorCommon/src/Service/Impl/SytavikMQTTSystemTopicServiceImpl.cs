/*
 * Handles system topics: JSON tokens become SytavikMQTTSystemTopicEntity objects, which are added,
 * updated, deleted and queried through the injected SytavikMQTTSystemTopicDbContext. New topics
 * get a GUID string key. Topics are listed per parent id, and a missing topic or an empty list
 * comes back as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Names = new string[] { "SytavikMQTTSystemTopicService" },
        Types = new Type[] { typeof(ISytavikMQTTSystemTopicService) }
    )]
    public class SytavikMQTTSystemTopicServiceImpl : ISytavikMQTTSystemTopicService
    {
        [AppResource("SytavikMQTTSystemTopicDbContext")]
        public SytavikMQTTSystemTopicDbContext TopicDbContext;

        public string AddTopic(JToken param)
        {
            string Id = null;
            // Whatever Id the caller sends is overwritten by a fresh GUID, which becomes the
            // return value.
            SytavikMQTTSystemTopicEntity entity = param.ToObject<SytavikMQTTSystemTopicEntity>();
            Id = Guid.NewGuid().ToString();
            entity.Id = Id;
            TopicDbContext.Add(entity);
            return Id;
        }

        public void UpdateTopic(JToken param)
        {
            // Here the Id comes from param unchanged, unlike in AddTopic.
            SytavikMQTTSystemTopicEntity entity = param.ToObject<SytavikMQTTSystemTopicEntity>();
            TopicDbContext.Update(entity);
        }

        public void DeleteTopic(string param)
        {
            TopicDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetTopic(string param)
        {
            JToken topic = null;
            SytavikMQTTSystemTopicEntity entity = TopicDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                // FromObject serializes the entity's properties into a new JToken; an unknown Id
                // leaves the result null.
                topic = JToken.FromObject(entity);
            }

            return topic;
        }

        public JArray GetTopicList(string param)
        {
            JArray topicList = null;
            // A quote in the parent id is doubled, so a'b becomes 'a''b', and a null id queries
            // parent_id = ''. No rows gives null.
            List<SytavikMQTTSystemTopicEntity> entityList = TopicDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                topicList = JArray.FromObject(entityList);
            }
            return topicList;
        }
    }
}
