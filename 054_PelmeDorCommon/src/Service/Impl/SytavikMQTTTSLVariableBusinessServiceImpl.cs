/*
 * Gathers everything the TSL variable-list update needs, then runs it in one database transaction.
 * UpdateVariableList reads ParentId and the two variable lists from the request. It then fetches
 * the system-topic and PUB-topic lists for that parent. For each topic it looks up its CALVOMEX
 * group and stores the pair as {Topic, GGroup}. All of these remote lookups finish before
 * BeginTransaction. The assembled query then goes to the DataLinkSytavikMQTTTSLVariableService
 * resource, whose work is committed or rolled back as a unit.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "SytavikMQTTTSLVariableBusinessService", Type = typeof(ISytavikMQTTTSLVariableBusinessService))]
    public class SytavikMQTTTSLVariableBusinessServiceImpl : ISytavikMQTTTSLVariableBusinessService
    {
        /// <summary>
        /// Receives only the fully assembled query, never the raw request.
        /// </summary>
        [AppResource("DataLinkSytavikMQTTTSLVariableService")] public IDataLinkSytavikMQTTTSLVariableService VariableService;
        [AppResource] public IEventServerClient ServerClient;
        [AppResource("TransactionSqlSession")] public ITransactionSqlSession SqlSession;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// If a topic list can't be read or any topic's group is missing, a NullReferenceException
        /// is thrown before the transaction starts. Failures in the write itself are rolled back,
        /// logged and rethrown.
        /// </summary>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改创恒MQTT物模型变量列表...");
            string parentId = param.Value<string>("ParentId");
            // The as-cast yields null when the key is absent or holds something other than an
            // array; nothing throws at this point.
            JArray systemVariableJArray = param["SystemVariableList"] as JArray;
            JArray variableJArray = param["VariableList"] as JArray;
            JArray systemTopicJArray = null;
            JArray pubTopicJArray = null;

            log.Debug("调用数据库模块获取创恒MQTT系统主题列表");
            JArray systemTopicJArray1 = null;
            // A separate flag tells a failed request apart from a successful reply. A failed
            // request leaves the flag false and the update aborts. An empty or non-array reply
            // sets the flag true and leaves out SystemTopicList.
            bool systemTopicListRead = false;
            ServerClient.CreateRequest("/MQTT/Sytavik/System/GetTopicList", parentId)
                  .Success(systemTopicListObject =>
                  {
                      log.Debug("数据库模块成功获取创恒MQTT系统主题列表");
                      systemTopicJArray1 = systemTopicListObject as JArray;
                      systemTopicListRead = true;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "数据库模块未能成功获取创恒MQTT系统主题列表");
                  })
                  .Request();
            // The flag is read right after Request() returns, so this check depends on the
            // callbacks having already run by then.
            if (!systemTopicListRead)
            {
                throw new NullReferenceException("无法获取创恒MQTT系统主题列表");
            }
            // An empty topic list leaves systemTopicJArray null, so SystemTopicList is left out of
            // the query.
            if (systemTopicJArray1 != null && systemTopicJArray1.Count > 0)
            {
                systemTopicJArray = new JArray();
                foreach (JToken systemTopicJToken in systemTopicJArray1)
                {
                    // Each topic costs one more group request, so N system topics mean N lookups.
                    // The first lookup that returns no group aborts the whole update, even when
                    // earlier topics succeeded.
                    string id = systemTopicJToken.Value<string>("Id");
                    log.Debug("调用全局变量管理模块获取创恒MQTT系统主题的全局变量分组");
                    JToken gGroupJToken = null;
                    ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", id)
                          .Success(gGroupObject =>
                          {
                              log.Debug("全局变量管理模块成功获取创恒MQTT系统主题的全局变量分组");
                              gGroupJToken = gGroupObject as JToken;
                          })
                          .Error(ex =>
                          {
                              log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT系统主题的全局变量分组");
                          })
                          .Request();
                    if (gGroupJToken is null)
                    {
                        throw new NullReferenceException("无法获取创恒MQTT系统主题的全局变量分组");
                    }
                    JToken systemTopic = new JObject();
                    // DeepClone gives the wrapper its own copy of the topic and leaves the fetched
                    // list untouched.
                    systemTopic["Topic"] = systemTopicJToken.DeepClone();
                    systemTopic["GGroup"] = gGroupJToken;
                    systemTopicJArray.Add(systemTopic);
                }
            }
            log.Debug("调用数据库模块获取创恒MQTT发布主题列表");
            JArray pubTopicJArray1 = null;
            bool pubTopicListRead = false;
            // Same read, check and wrap sequence as for system topics, this time against the PUB
            // list endpoint.
            ServerClient.CreateRequest("/MQTT/Sytavik/PUB/GetTopicList", parentId)
                  .Success(pubTopicListObject =>
                  {
                      log.Debug("数据库模块成功获取创恒MQTT发布主题列表");
                      pubTopicJArray1 = pubTopicListObject as JArray;
                      pubTopicListRead = true;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "数据库模块未能成功获取创恒MQTT发布主题列表");
                  })
                  .Request();
            if (!pubTopicListRead)
            {
                throw new NullReferenceException("无法获取创恒MQTT发布主题列表");
            }
            if (pubTopicJArray1 != null && pubTopicJArray1.Count > 0)
            {
                pubTopicJArray = new JArray();
                foreach (JToken pubTopicJToken in pubTopicJArray1)
                {
                    string id = pubTopicJToken.Value<string>("Id");
                    log.Debug("调用全局变量管理模块获取创恒MQTT发布主题的全局变量分组");
                    JToken gGroupJToken = null;
                    ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", id)
                          .Success(gGroupObject =>
                          {
                              log.Debug("全局变量管理模块成功获取创恒MQTT发布主题的全局变量分组");
                              gGroupJToken = gGroupObject as JToken;
                          })
                          .Error(ex =>
                          {
                              log.Error(ex, "全局变量管理模块未能成功获取创恒MQTT发布主题的全局变量分组");
                          })
                          .Request();
                    if (gGroupJToken is null)
                    {
                        throw new NullReferenceException("无法获取创恒MQTT发布主题的全局变量分组");
                    }
                    JToken pubTopic = new JObject();
                    // The token still belongs to pubTopicJArray1. Json.NET copies a token that
                    // already has a parent when it is attached elsewhere, so the wrapper ends up
                    // holding a copy here as well.
                    pubTopic["Topic"] = pubTopicJToken;
                    pubTopic["GGroup"] = gGroupJToken;
                    pubTopicJArray.Add(pubTopic);
                }
            }

            JToken query = new JObject();
            query["ParentId"] = parentId;
            // SystemVariableList is always written, as JSON null if the request lacked it, while
            // the three lists below are added only when non-empty. Example: parent P1 with two
            // system topics and an empty PUB list gives ParentId, SystemVariableList and a
            // two-entry SystemTopicList. VariableList is added only if the request carried
            // variables.
            query["SystemVariableList"] = systemVariableJArray;
            if (variableJArray != null && variableJArray.Count > 0)
            {
                query["VariableList"] = variableJArray;
            }
            if (systemTopicJArray != null && systemTopicJArray.Count > 0)
            {
                query["SystemTopicList"] = systemTopicJArray;
            }
            if (pubTopicJArray != null && pubTopicJArray.Count > 0)
            {
                query["PUBTopicList"] = pubTopicJArray;
            }

            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariableList(query);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改创恒MQTT物模型变量列表");
                // A bare throw keeps the original exception type and stack trace for the caller.
                throw;
            }
            log.Debug("修改完成");
        }
    }
}
