/*
 * Stores and reads publish topics through the injected SytavikMQTTPUBTopicDbContext, converting
 * between JSON tokens and SytavikMQTTPUBTopicEntity rows. Topics are keyed by a generated GUID
 * string and grouped under a parent id. Reads return null rather than empty JSON when nothing is
 * found.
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
        Names = new string[] { "SytavikMQTTPUBTopicService" },
        Types = new Type[] { typeof(ISytavikMQTTPUBTopicService) }
    )]
    public class SytavikMQTTPUBTopicServiceImpl : ISytavikMQTTPUBTopicService
    {
        [AppResource("SytavikMQTTPUBTopicDbContext")]
        public SytavikMQTTPUBTopicDbContext TopicDbContext;

        public string AddTopic(JToken param)
        {
            string Id = null;
            // The caller's JSON supplies every field but Id, which is overwritten with a fresh
            // 36-character hyphenated GUID; that Id is returned so the caller can look the row up
            // later.
            SytavikMQTTPUBTopicEntity entity = param.ToObject<SytavikMQTTPUBTopicEntity>();
            Id = Guid.NewGuid().ToString();
            entity.Id = Id;
            TopicDbContext.Add(entity);
            return Id;
        }

        public void DeleteTopic(string param)
        {
            TopicDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetTopic(string param)
        {
            JToken topic = null;
            SytavikMQTTPUBTopicEntity entity = TopicDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                topic = JToken.FromObject(entity);
            }

            return topic;
        }

        public JArray GetTopicList(string param)
        {
            JArray topicList = null;
            // Single quotes in the parent id are doubled to stay inside the SQL literal, so a'b
            // becomes 'a''b', and a null id yields parent_id = ''. Rows come back sorted by
            // order_number, and no rows gives null.
            List<SytavikMQTTPUBTopicEntity> entityList = TopicDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                topicList = JArray.FromObject(entityList);
            }

            return topicList;
        }
    }
}
