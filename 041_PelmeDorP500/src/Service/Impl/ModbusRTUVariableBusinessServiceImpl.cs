/*
 * Saves a device's variable list in one transaction. It reads the parent fields and the
 * VariableList array from the incoming JSON, has DeviceHelper sort the areas, builds a new request
 * object and runs VariableService.UpdateVariableList. Failures are rolled back and logged but not
 * rethrown.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Modbus RTU变量业务服务实现
    /// </summary>
    [AppService(Names = new string[] { "ModbusRTUVariableBusinessService" }, Types = new Type[] { typeof(IModbusRTUVariableBusinessService) })]
    public class ModbusRTUVariableBusinessServiceImpl : IModbusRTUVariableBusinessService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事务SqlSession
        /// </summary>
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// Modbus设备工具模块
        /// </summary>
        [AppResource("ModBusDeviceHelper")]
        public IModBusDeviceHelper DeviceHelper;

        /// <summary>
        /// 表示业务的Modbus RTU变量服务
        /// </summary>
        [AppResource("PresentationModBusRTUVariableService")]
        public IPresentationModBusRTUVariableService VariableService;

        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改变量列表...");
            //父节点Id
            string parentId = param.Value<string>("ParentId");
            //父节点名称
            string parentName = param.Value<string>("ParentName");
            //父节点描述
            string parentDescription = param.Value<string>("ParentDescription");
            //读取区域列表
            JArray areaList = param["VariableList"] as JArray;
            //排序后的区域列表
            JArray nameJArray = null;
            // Value<string> returns null for a missing key, and a VariableList that is absent, not
            // an array, or empty skips sorting entirely.
            if (areaList != null && areaList.Count > 0)
            {
                nameJArray = DeviceHelper.SortVariableList(areaList);
            }
            // A new object is sent downstream, so only these three fields and AreaList reach
            // VariableService; any other keys in param are dropped.
            JToken updateParam = new JObject();
            updateParam["ParentId"] = parentId;
            updateParam["ParentName"] = parentName;
            updateParam["ParentDescription"] = parentDescription;
            // AreaList is left out, not set to an empty array, when there was nothing to sort or
            // the sort returned nothing.
            if (nameJArray != null && nameJArray.Count > 0)
            {
                updateParam["AreaList"] = nameJArray;
            }
            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariableList(updateParam);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                // Errors from UpdateVariableList or Commit end here, and the caller is not told
                // that the update failed.
                SqlSession.Rollback();
                log.Error(e, "无法修改变量列表");
            }
            log.Debug("修改完成");
        }
    }
}
