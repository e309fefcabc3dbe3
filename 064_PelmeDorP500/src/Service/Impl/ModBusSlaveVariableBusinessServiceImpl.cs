/*
 * Rewrites the variable list of a ModBus slave device. DeviceHelper sorts the incoming variables
 * into an area list. A new request is then built from the parent fields and that area list, and
 * VariableService applies it inside a transaction on the shared SqlSession. A failure rolls the
 * transaction back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;
using PelmeDor.P500.Slave.ModBus.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// 从站设备变量（ModBus BusinessService）
    /// </summary>
    [AppService(Names = new string[] { "ModBusSlaveVariableBusinessService" },
        Types = new Type[] { typeof(IModBusSlaveVariableBusinessService) })]
    public class ModBusSlaveVariableBusinessServiceImpl : IModBusSlaveVariableBusinessService
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 资源：SqlSession
        /// <para>为了公用同一个SqlSession，依赖倒置，由上级模块指定该模块依赖的SqlSession对象</para>
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession = default;

        /// <summary>
        /// 资源：模块间服务声明
        /// </summary>
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper = default;

        /// <summary>
        /// 资源：从站变量服务
        /// </summary>
        [AppResource("PresentationModBusSlaveVariableService")]
        public IPresentationVariableService VariableService = default;


        /// <summary>
        /// 修改变量列表
        /// </summary>
        /// <param name="param">输入参数</param>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改变量列表...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            // A VariableList that is missing or not a JSON array becomes null here and is treated
            // like an empty list.
            JArray variableList = param["VariableList"] as JArray;

            //排序
            JArray areaList = null;
            // Sorting runs before BeginTransaction and only for a non-empty list, so an empty or
            // missing list never reaches DeviceHelper.
            if (variableList != null && variableList.Count > 0)
            {
                areaList = DeviceHelper.SortVariableList(variableList);
            }

            // Only ParentId, ParentName, ParentDescription and AreaList are passed on; any other
            // keys of the input are dropped.
            JToken updateVariableListParam = new JObject();
            updateVariableListParam["ParentId"] = parentId;
            updateVariableListParam["ParentName"] = parentName;
            updateVariableListParam["ParentDescription"] = parentDescription;
            // AreaList is left out of the request when sorting produced no areas, rather than
            // being sent as an empty array.
            if (areaList != null && areaList.Count > 0)
            {
                updateVariableListParam["AreaList"] = areaList;
            }

            //事务
            SqlSession.BeginTransaction();
            // Errors in the variable update are logged and rethrown.
            try
            {
                VariableService.UpdateVariableList(updateVariableListParam);

                //提交事务
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                //回滚事务
                SqlSession.Rollback();
                log.Error(e, "无法修改变量列表");
                throw;
            }

            log.Debug("修改完成");
        }
    }
}
