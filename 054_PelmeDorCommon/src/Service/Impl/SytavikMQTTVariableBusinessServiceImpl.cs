/*
 * Business-layer create, update, delete and count operations for MQTT variables under a topic. The
 * add and flush methods first ask CALVOMEX for the parent topic's group and throw
 * AppServiceException if none comes back. DeleteVariable first fetches the stored record. Each
 * write then runs in a transaction on SqlSession, with the work delegated to the
 * DataLinkSytavikMQTTVariableService resource. The add methods swallow write failures and return
 * null; update, flush and delete roll back and rethrow. GetFreeVariableCount uses no transaction.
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
    [AppService(Name = "SytavikMQTTVariableBusinessService", Type = typeof(ISytavikMQTTVariableBusinessService))]
    public class SytavikMQTTVariableBusinessServiceImpl : ISytavikMQTTVariableBusinessService
    {
        [AppResource] public IEventServerClient ServerClient;
        /// <summary>
        /// Shared by every method; each one opens a transaction on it and commits or rolls back
        /// before returning.
        /// </summary>
        [AppResource("TransactionSqlSession")] public ITransactionSqlSession SqlSession;
        [AppResource("DataLinkSytavikMQTTVariableService")] public IDataLinkSytavikMQTTVariableService VariableService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns whatever VariableService.AddVariable returns, or null if the write fails. A
        /// missing parent group throws AppServiceException code 1 before any transaction is opened.
        /// </summary>
        public string AddVariable(JToken param)
        {
            log.Debug("添加创恒MQTT变量...");
            string result = null;
            string parentId = param.Value<string>("ParentId");
            string parentGGroupId = null;
            string parentGGroupName = null;
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            string IOType = param.Value<string>("IOType");
            bool OPC = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");

            log.Debug("调用全局变量管理模块获取MQTT主题的全局变量分组");
            JToken topicGGroupJToken = null;
            // ParentId is sent as the data id to find the topic's group. The Success callback sets
            // topicGGroupJToken, which is read right after Request() returns.
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                  .Success(topicGGroupObject =>
                  {
                      log.Debug("全局变量管理模块成功获取MQTT主题的全局变量分组");
                      topicGGroupJToken = topicGGroupObject as JToken;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "全局变量管理模块未能成功获取MQTT主题的全局变量分组");
                  })
                  .Request();
            if (topicGGroupJToken is null)
            {
                throw new AppServiceException(1, "无法获取MQTT主题的全局变量分组");
            }
            // The group's DataId and Name are passed down separately as ParentGGroupId and
            // ParentGGroupName, whereas FlushVariableList passes the whole group token.
            parentGGroupId = topicGGroupJToken.Value<string>("DataId");
            parentGGroupName = topicGGroupJToken.Value<string>("Name");

            // Local time as 17 digits: four for the year, two each for month, day, hour, minute
            // and second, and three for milliseconds.
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");
            int orderNumber = 0;

            JToken query = new JObject();
            query["ParentId"] = parentId;
            query["ParentGGroupId"] = parentGGroupId;
            query["ParentGGroupName"] = parentGGroupName;
            query["CreateTime"] = createTime;
            // This writes into the caller's token rather than into query, so the caller sees
            // OrderNumber set to 0 afterwards, and any value it sent is overwritten.
            param["OrderNumber"] = orderNumber;

            SqlSession.BeginTransaction();
            try
            {
                result = VariableService.AddVariable(query, param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                // There is no rethrow here. After rollback the method returns null, so a null
                // result is the only sign of a failed add.
                SqlSession.Rollback();
                log.Error(ex, "无法添加创恒MQTT变量");
            }
            log.Debug("添加完成");
            return result;
        }

        /// <summary>
        /// Same flow as AddVariable for a whole list: one group lookup for the parent, a single
        /// CreateTime in the query and one transaction. The result is null if the write fails.
        /// </summary>
        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加创恒MQTT变量列表...");
            JArray result = null;
            string parentId = param.Value<string>("ParentId");
            // Null when VariableList is absent or not an array; it is passed on as is, without a
            // check.
            JArray variableJArray = param["VariableList"] as JArray;
            string parentGGroupId = null;
            string parentGGroupName = null;

            log.Debug("调用全局变量管理模块获取MQTT主题的全局变量分组");
            JToken topicGGroupJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                  .Success(topicGGroupObject =>
                  {
                      log.Debug("全局变量管理模块成功获取MQTT主题的全局变量分组");
                      topicGGroupJToken = topicGGroupObject as JToken;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "全局变量管理模块未能成功获取MQTT主题的全局变量分组");
                  })
                  .Request();
            if (topicGGroupJToken is null)
            {
                throw new AppServiceException(1, "无法获取MQTT主题的全局变量分组");
            }
            parentGGroupId = topicGGroupJToken.Value<string>("DataId");
            parentGGroupName = topicGGroupJToken.Value<string>("Name");

            // Unlike AddVariable, no OrderNumber is written into the request here.
            string createTime = DateTime.Now.ToString("yyyyMMddHHmmssfff");

            JToken query = new JObject();
            query["ParentId"] = parentId;
            query["ParentGGroupId"] = parentGGroupId;
            query["ParentGGroupName"] = parentGGroupName;
            query["CreateTime"] = createTime;

            SqlSession.BeginTransaction();
            try
            {
                result = VariableService.AddVariableList(query, variableJArray);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加创恒MQTT变量列表");
            }
            log.Debug("添加完成");
            return result;
        }

        /// <summary>
        /// There is no group lookup here. Failures are rolled back, logged and rethrown.
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改创恒MQTT变量...");
            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariable(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改创恒MQTT变量");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// Thin transaction wrapper: the array goes to VariableService unchanged, and any failure
        /// is rolled back, logged and rethrown.
        /// </summary>
        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改创恒MQTT变量列表...");
            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariableList(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改创恒MQTT变量列表");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// Looks up the parent topic's group, then hands ParentId, the whole group token and the
        /// VariableList array to VariableService.FlushVariableList in one transaction. Failures are
        /// rethrown.
        /// </summary>
        public void FlushVariableList(JToken param)
        {
            log.Debug("刷新创恒MQTT变量列表...");
            string parentId = param.Value<string>("ParentId");
            JArray variableJArray = param["VariableList"] as JArray;
            JToken gGroupJToken = null;

            log.Debug("调用全局变量管理模块获取MQTT主题的全局变量分组");
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
                  .Success(topicGGroupObject =>
                  {
                      log.Debug("全局变量管理模块成功获取MQTT主题的全局变量分组");
                      gGroupJToken = topicGGroupObject as JToken;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "全局变量管理模块未能成功获取MQTT主题的全局变量分组");
                  })
                  .Request();
            if (gGroupJToken is null)
            {
                // This path uses error code 3, whereas the add methods use code 1 for the same
                // missing-group case.
                throw new AppServiceException(3, "无法获取MQTT主题的全局变量分组");
            }

            JToken query = new JObject();
            query["ParentId"] = parentId;
            query["ParentGGroup"] = gGroupJToken;

            SqlSession.BeginTransaction();
            try
            {
                VariableService.FlushVariableList(query, variableJArray);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法刷新MQTT变量列表");
                throw;
            }
            log.Debug("刷新完成");
        }

        /// <summary>
        /// param is sent to GetVariable as the lookup key. The fetched record, not param itself, is
        /// what VariableService.DeleteVariable receives.
        /// </summary>
        public void DeleteVariable(string param)
        {
            log.Debug("删除创恒MQTT变量...");
            log.Debug("调用数据库模块获取需要删除的创恒MQTT变量");
            JToken variableJToken = null;
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariable", param)
                  .Success(variableObject =>
                  {
                      log.Debug("数据库模块成功获取需要删除的创恒MQTT变量");
                      variableJToken = variableObject as JToken;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "数据库模块未能成功获取需要删除的创恒MQTT变量");
                  })
                  .Request();
            // A failed fetch and a reply that is not a JToken both leave variableJToken null. Both
            // end in AppServiceException code 1 before any transaction starts.
            if (variableJToken is null)
            {
                throw new AppServiceException(1, "无法获取需要删除的创恒MQTT变量");
            }
            SqlSession.BeginTransaction();
            try
            {
                VariableService.DeleteVariable(variableJToken);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除创恒MQTT变量");
                throw;
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Unlike DeleteVariable, the array is passed straight through, with no prior fetch of the
        /// records.
        /// </summary>
        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除创恒MQTT变量列表...");
            SqlSession.BeginTransaction();
            try
            {
                VariableService.DeleteVariableList(param);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除创恒MQTT变量列表");
                throw;
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// Gives the remaining room under MQTTConstantClass.MAX_VARIABLE for param: with 30
        /// existing variables, the result is MAX_VARIABLE minus 30.
        /// </summary>
        public int GetFreeVariableCount(string param)
        {
            log.Debug("获取还可以添加MQTT的数量...");
            // If the count request fails, count stays 0 and the full MAX_VARIABLE is reported as
            // free.
            int count = 0;

            log.Debug("调用数据库模块获取创恒MQTT变量的数量");
            ServerClient.CreateRequest("/MQTT/Sytavik/GetVariableCount", param)
                  .Success(countObject =>
                  {
                      log.Debug("数据库模块成功获取创恒MQTT变量的数量");
                      count = (int)countObject;
                  })
                  .Error(ex =>
                  {
                      log.Error(ex, "数据库模块未能成功获取创恒MQTT变量的数量");
                  })
                  .Request();
            log.Debug("获取完成");
            // Nothing clamps the result, so more existing variables than MAX_VARIABLE gives a
            // negative number.
            return MQTTConstantClass.MAX_VARIABLE - count;
        }
    }
}
