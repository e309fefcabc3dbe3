/*
 * Saves the variable list of one ModBus slave device inside a database transaction.
 * UpdateVariableList passes the raw variables to the device helper, which returns an array that is
 * stored under AreaList. It packs that array with the parent id, name and description and hands
 * the result to the presentation variable service.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;
using PelmeDor.P700.Service;
using PelmeDor.P700.Slave.ModBus.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// ModBus从站变量业务服务
    /// </summary>
    [AppService(
        Names = new string[] {
            "ModBusSlaveVariableBusinessService"
        },
        Types = new Type[] {
            typeof(IModBusSlaveVariableBusinessService)
        }
    )]
    public class ModBusSlaveVariableBusinessServiceImpl : IModBusSlaveVariableBusinessService
    {

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper;

        [AppResource("PresentationModBusSlaveVariableService")]
        public IPresentationVariableService VariableService;

        /// <summary>
        /// 修改变量列表
        /// </summary>
        /// <param name="param"></param>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改变量列表...");
            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");
            JArray variableJArray = param["VariableList"] as JArray;
            JArray areaJArray = null;
            // Sorting is skipped for a missing or empty VariableList. AreaList is left out of the
            // packed token when there are no areas, so the variable service then gets only the
            // three parent fields.
            if (variableJArray != null && variableJArray.Count > 0)
            {
                areaJArray = DeviceHelper.SortVariableList(variableJArray);
            }
            JToken packJToken = new JObject();
            packJToken["ParentId"] = parentId;
            packJToken["ParentName"] = parentName;
            packJToken["ParentDescription"] = parentDescription;
            if (areaJArray != null && areaJArray.Count > 0)
            {
                packJToken["AreaList"] = areaJArray;
            }
            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariableList(packJToken);
                SqlSession.Commit();
            }
            catch (Exception ex)
            {
                // A failure is rolled back and logged but not rethrown, so the caller sees a
                // normal return.
                SqlSession.Rollback();
                log.Error(ex, "无法修改变量列表");
            }
            log.Debug("修改完成");
        }

    }
}
