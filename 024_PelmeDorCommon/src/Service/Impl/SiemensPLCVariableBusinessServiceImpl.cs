/*
 * Handles Siemens PLC variable changes, singly and in lists, each inside its own transaction on
 * the shared SQL session. Each transaction commits on success and rolls back and rethrows on
 * failure. The add and list methods build a small selector object holding only ParentId and pass
 * it to the session variable service together with the variable data, while single update and
 * delete pass their input through unchanged. Return values come from the variable service and are
 * handed back only after a successful commit.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Type = typeof(ISiemensPLCVariableBusinessService), Name = "SiemensPLCVariableBusinessService")]
    public class SiemensPLCVariableBusinessServiceImpl : ISiemensPLCVariableBusinessService {
        
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("SessionSiemensPLCVariableService")]
        public ISessionSiemensPLCVariableService VariableService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JArray AddVariableList(JToken param) {
            log.Debug("添加西门子PLC变量列表...");
            JArray res = null;
            string parentId = param.Value<string>("ParentId");
            // Null when VariableList is missing or is not an array, and it is passed on to the
            // service as is.
            JArray variableList = param["VariableList"] as JArray;
            JToken selParam = new JObject();
            selParam["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try {
                // The selector carries only ParentId, and the rest of param is not forwarded, so
                // any other top-level keys are dropped.
                res = VariableService.AddVariableList(selParam, variableList);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法添加西门子PLC变量列表");
                throw;
            }
            log.Debug("添加完成");
            return res;
        }

        public string AddVariable(JToken param) {
            log.Debug("添加西门子PLC变量...");
            string res = null;
            string parentId = param.Value<string>("ParentId");
            JToken selParam = new JObject();
            selParam["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try {
                // Here the full param, ParentId included, goes to the service alongside the
                // selector.
                res = VariableService.AddVariable(selParam, param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法添加西门子PLC变量");
                throw;
            }
            log.Debug("添加完成");
            return res;
        }

        public void UpdateVariableList(JArray param) {
            log.Debug("修改西门子PLC变量列表...");
            // Only the first element's ParentId builds the selector, so the whole list is handled
            // under one parent. An empty array throws on this index before any transaction begins.
            JToken variable0 = param[0];
            string parentId = variable0.Value<string>("ParentId");
            JToken selParam = new JObject();
            selParam["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try {
                VariableService.UpdateVariableList(selParam, param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法修改西门子PLC变量列表");
                throw;
            }
            log.Debug("修改完成");
        }

        public void UpdateVariable(JToken param) {
            log.Debug("修改西门子PLC变量...");
            // No selector is built here, and the whole param goes straight to the service.
            SqlSession.BeginTransaction();
            try {
                VariableService.UpdateVariable(param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法修改西门子PLC变量");
                throw;
            }
            log.Debug("修改完成");
        }

        public void DeleteVariableList(JArray param) {
            log.Debug("删除西门子PLC变量列表...");
            // Same first-element rule as the list update: an empty array fails here, and items
            // whose ParentId differs from the first are still sent under the first item's
            // selector.
            JToken variable0 = param[0];
            string parentId = variable0.Value<string>("ParentId");
            JToken selParam = new JObject();
            selParam["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try {
                VariableService.DeleteVariableList(selParam, param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法删除西门子PLC变量列表");
                throw;
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// The id string is passed straight through; a failed delete is rolled back and rethrown.
        /// </summary>
        public void DeleteVariable(string param) {
            log.Debug("删除西门子PLC变量...");
            SqlSession.BeginTransaction();
            try {
                VariableService.DeleteVariable(param);
                SqlSession.Commit();
            }
            catch (Exception e) {
                SqlSession.Rollback();
                log.Error(e, "无法删除西门子PLC变量");
                throw;
            }
            log.Debug("删除完成");
        }
    }

}
