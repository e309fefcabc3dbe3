/*
 * Wraps each variable operation of VariableService in a transaction on SqlSession: begin, call,
 * commit, or on any exception roll back, log and rethrow. Single-item update and delete pass the
 * request straight through. The add methods and the list methods first build a small map that
 * holds only ParentId and pass it alongside the data. The list update and delete read ParentId
 * from the first element only.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 三菱PLC变量业务逻辑模块
    /// </summary>
    [AppService(Name = "MitsubishiPLCVariableBusinessService", Type = typeof(IMitsubishiPLCVariableBusinessService))]
    public class MitsubishiPLCVariableBusinessServiceImpl : IMitsubishiPLCVariableBusinessService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Transaction session. Each public method opens one transaction around exactly one
        /// VariableService call.
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("SessionMitsubishiPLCVariableService")]
        public ISessionMitsubishiPLCVariableService VariableService;

        /// <summary>
        /// 添加PLC变量列表
        /// </summary>
        /// <param name="param">{ParentId: 父ID, VariableList: 变量集合}</param>
        public JArray AddVariableList(JToken param)
        {
            log.Debug("添加三菱PLC变量列表...");
            // Stays null only if the call throws, and the exception is then rethrown. A normal
            // return therefore carries whatever VariableService returned.
            JArray addList = null;
            string parentId = param.Value<string>("ParentId");
            // The as-cast leaves varList null when VariableList is missing or is not a JSON array,
            // and that null is passed straight to VariableService.
            JArray varList = param["VariableList"] as JArray;
            JToken map = new JObject();
            map["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try
            {
                addList = VariableService.AddVariableList(map, varList);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加三菱PLC变量列表");
                throw;
            }
            log.Debug("添加完成");
            return addList;
        }

        /// <summary>
        /// 添加三菱PLC变量
        /// </summary>
        /// <param name="param">{ParentId: 父ID, Name: 名称, DataType: 数据类型, IOType: I/O类型, OPC: 是否向OPC服务器发布, Address: PLC地址, StorageArea: 存储区域, SizePrefix: PLC变量单位大小, AddrOffset: 变量偏移地址, BitOffset: 变量位偏移, OrderNumber: 排序号, Description: 描述}</param>
        /// <returns>插入的主键ID</returns>
        public string AddVariable(JToken param)
        {
            log.Debug("添加三菱PLC变量...");
            string variableId = null;
            string parentId = param.Value<string>("ParentId");
            JToken map = new JObject();
            map["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try
            {
                // The whole request object is passed on as the variable data, so ParentId reaches
                // VariableService both in map and inside param.
                variableId = VariableService.AddVariable(map, param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法添加三菱PLC变量");
                throw;
            }
            log.Debug("添加完成");
            return variableId;
        }

        /// <summary>
        /// 修改三菱PLC变量列表
        /// </summary>
        /// <param name="param">[{Id: 变量ID, Name: 名称, DataType: 数据类型, OPC: 是否向OPC服务器发布, Address: PLC地址, StorageArea: 存储区域, SizePrefix: PLC变量单位大小, AddrOffset: 偏移地址, BitOffset: 位偏移, OrderNumber: 排序号, Description: 描述}...]</param>
        public void UpdateVariableList(JArray param)
        {
            log.Debug("修改三菱PLC变量列表...");
            // Only the first element supplies ParentId, so all items are treated as sharing one
            // parent. An empty array makes param[0] throw before the transaction begins.
            JToken obj = param[0];
            string parentId = obj.Value<string>("ParentId");
            JToken map = new JObject();
            map["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try
            {
                // The full array, including its first element, is passed on.
                VariableService.UpdateVariableList(map, param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改三菱PLC变量列表");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改三菱PLC变量
        /// </summary>
        /// <param name="param">{VariableId: PLC变量ID, Name: 名称, DataType: 数据类型, OPC: 是否向OPC服务器发布, Address: PLC地址, StorageArea: 存储区域, SizePrefix: PLC变量单位大小, AddrOffset: 偏移地址, BitOffset: 位偏移, OrderNumber: 排序号, Description: 描述}</param>
        public void UpdateVariable(JToken param)
        {
            log.Debug("修改三菱PLC变量...");
            SqlSession.BeginTransaction();
            try
            {
                // No map is built here. The request goes straight through, and any ParentId it
                // holds is not extracted.
                VariableService.UpdateVariable(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法修改三菱PLC变量");
                throw;
            }
            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除PLC变量列表
        /// </summary>
        /// <param name="param">[{ParentId: PLC设备ID, VariableId: 变量ID}...]</param>
        public void DeleteVariableList(JArray param)
        {
            log.Debug("删除三菱PLC变量列表...");
            // The same first-element rule as UpdateVariableList applies: ParentId comes from
            // param[0], and an empty array fails before any transaction starts.
            JToken obj = param[0];
            string parentId = obj.Value<string>("ParentId");
            JToken map = new JObject();
            map["ParentId"] = parentId;
            SqlSession.BeginTransaction();
            try
            {
                VariableService.DeleteVariableList(map, param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除三菱PLC变量列表");
                throw;
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除三菱PLC变量
        /// </summary>
        /// <param name="param">变量ID</param>
        public void DeleteVariable(string param)
        {
            log.Debug("删除三菱PLC变量...");
            SqlSession.BeginTransaction();
            try
            {
                // Takes only the variable id; no parent id is supplied.
                VariableService.DeleteVariable(param);
                SqlSession.Commit();
            }
            catch(Exception ex)
            {
                SqlSession.Rollback();
                log.Error(ex, "无法删除三菱PLC变量");
                throw;
            }
            log.Debug("删除完成");
        }
    }
}
