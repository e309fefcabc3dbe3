/*
 * Updates the list of Sytavik MQTT system variables under one parent inside a database
 * transaction. UpdateVariableList first asks the global variable module, through ServerClient, for
 * the group belonging to the parent id, and throws when none comes back. It copies the parent id
 * and the group's DataId and Name into a header object. It then hands that header and the variable
 * array to the data-link service between BeginTransaction and Commit, rolling back on any
 * exception.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Sytavik MQTT系统变量模块对外的接口实现类
    /// </summary>
    [AppService(Name = "SytavikMQTTSystemVariableBusinessService", Type = typeof(ISytavikMQTTSystemVariableBusinessService))]
    public class SytavikMQTTSystemVariableBusinessServiceImpl : ISytavikMQTTSystemVariableBusinessService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件通道客户端对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 事务数据库连接对象
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// Sytavik MQTT系统变量数据库映射服务对象
        /// </summary>
        [AppResource("DataLinkSytavikMQTTSystemVariableService")]
        public IDataLinkSytavikMQTTSystemVariableService VariableService;

        /// <summary>
        /// 修改创恒MQTT系统变量列表实现方法
        /// </summary>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改创恒MQTT系统变量列表...");
            // param needs ParentId and VariableList; a VariableList that is not a JArray becomes
            // null and is passed on as null.
            string parentId = param.Value<string>("ParentId");
            JArray variableJArray = param["VariableList"] as JArray;
            JToken gGroupJToken = null;
            // 查询创恒MQTT系统主题的全局变量分组数据用于修改变量列表（如果一次性批量修改多个变量时，就可以避免多次执行查询数据库的操作）
            log.Debug("调用全局变量模块获取父项的全局变量分组");
            // gGroupJToken is set only in the Success callback and is read as soon as Request()
            // returns.
            ServerClient.CreateRequest("/CALVOMEX/GetGroupByDataId", parentId)
            .Success((gGroupObject) =>
            {
                log.Debug("全局变量模块成功获取父项的全局变量分组");
                gGroupJToken = gGroupObject as JToken;
            })
            .Error((ex) =>
            {
                log.Error(ex, "全局变量模块未能成功获取父项的全局变量分组");
            })
            .Request();
            // A failed request and a null result both end here, before the transaction opens, so
            // there is nothing to roll back.
            if (gGroupJToken == null)
            {
                throw new AppServiceException(1, "无法获取创恒MQTT系统主题的全局变量分组");
            }
            string parentGGroupId = gGroupJToken.Value<string>("DataId");
            string parentGGroupName = gGroupJToken.Value<string>("Name");
            // Header passed next to the array, holding the parent id plus the group's DataId as
            // ParentGGroupId and its Name as ParentGGroupName.
            JToken variableJObject = new JObject();
            variableJObject["ParentId"] = parentId;
            variableJObject["ParentGGroupId"] = parentGGroupId;
            variableJObject["ParentGGroupName"] = parentGGroupName;
            // 开启数据库连接事务
            SqlSession.BeginTransaction();
            // An exception is logged after rollback and rethrown, so a caller can tell a
            // failed update from a successful one.
            try
            {
                // 修改创恒MQTT系统变量列表（这里不需要再调用全局变量模块，因为创恒MQTT系统变量属于全局变量的一种）
                VariableService.UpdateVariableList(variableJObject, variableJArray);
                // 提交数据库连接事务
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                // 回滚数据库连接事务
                SqlSession.Rollback();
                log.Error(ex, "无法修改创恒MQTT系统变量列表");
                // The bare throw keeps the original stack trace for the caller.
                throw;
            }
            // Reached only after Commit has succeeded.
            log.Debug("修改完成");
        }
    }
}
