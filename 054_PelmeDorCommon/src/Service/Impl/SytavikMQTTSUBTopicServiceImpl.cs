/*
 * Stores, updates, deletes and reads subscribe topics through the injected
 * SytavikMQTTSUBTopicDbContext, mapping JSON tokens to SytavikMQTTSUBTopicEntity. Each topic gets
 * a generated GUID string as its key and belongs to a parent id. Reads return null when there is
 * no data.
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
        Names = new string[] { "SytavikMQTTSUBTopicService" },
        Types = new Type[] { typeof(ISytavikMQTTSUBTopicService) }
    )]
    public class SytavikMQTTSUBTopicServiceImpl : ISytavikMQTTSUBTopicService
    {
        [AppResource("SytavikMQTTSUBTopicDbContext")]
        public SytavikMQTTSUBTopicDbContext TopicDbContext;

        public string AddTopic(JToken param)
        {
            string Id = null;
            // The Id in the input is discarded and replaced by a new GUID, which the method
            // returns.
            SytavikMQTTSUBTopicEntity entity = param.ToObject<SytavikMQTTSUBTopicEntity>();
            Id = Guid.NewGuid().ToString();
            entity.Id = Id;
            TopicDbContext.Add(entity);
            return Id;
        }

        public void UpdateTopic(JToken param)
        {
            // Unlike AddTopic, the Id is taken from param as given, not generated.
            SytavikMQTTSUBTopicEntity entity = param.ToObject<SytavikMQTTSUBTopicEntity>();
            TopicDbContext.Update(entity);
        }

        public void DeleteTopic(string param)
        {
            TopicDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetTopic(string param)
        {
            JToken topic = null;
            SytavikMQTTSUBTopicEntity entity = TopicDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                topic = JToken.FromObject(entity);
            }
            return topic;
        }

        public JArray GetTopicList(string param)
        {
            JArray topicList = null;
            // Quotes are doubled so the id stays one SQL literal, and a null id matches parent_id
            // = ''. Results are ordered by order_number, and an empty result returns null, not an
            // empty array.
            List<SytavikMQTTSUBTopicEntity> entityList = TopicDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                topicList = JArray.FromObject(entityList);
            }
            return topicList;
        }
    }
}
