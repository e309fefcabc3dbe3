/*
 * Prepares a variable list update for a MODBUS slave device and runs it through the presentation
 * variable service inside one database transaction. The variable list is sorted into areas by
 * DeviceHelper, and the result is sent with the parent's id, name and description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.PLC.ModBus.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 更新MODBUS从站设备的变量列表
    /// </summary>
    [AppService(Names = new string[] { "ModBusPLCVariableBusinessService" }, Types = new Type[] {
        typeof(IModBusPLCVariableBusinessService)
    })]
    public class ModBusPLCVariableBusinessServiceImpl : IModBusPLCVariableBusinessService
    {

        // Wraps the whole presentation update, which includes its lookups and area flushes, in one
        // transaction.
        [AppResource("TransactionSqlSession")]
        public ITransactionSqlSession SqlSession;

        /// <summary>
        /// 设备的帮助类<br/>
        /// </summary>
        [AppResource("ModBusDeviceHelper")]
        public Common.Service.IModBusDeviceHelper DeviceHelper;

        // Resolved by the name PresentationVariableServiceImpl registers.
        [AppResource("PresentationModBusPLCVariableService")]
        public IPresentationVariableService VariableService;

        /// <summary>
        /// 日志变量
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改变量列表<br/>
        /// </summary>
        public void UpdateVariableList(JToken param)
        {
            log.Debug("修改变量列表...");

            string parentId = param.Value<string>("ParentId");
            string parentName = param.Value<string>("ParentName");
            string parentDescription = param.Value<string>("ParentDescription");

            // A VariableList that is missing or not an array yields null here; a null or empty
            // list skips sorting.
            JArray vi = param["VariableList"] as JArray;

            JArray areaList = null;
            if (vi != null && vi.Count > 0)
            {
                // SortVariableList turns the flat variable list into the area list sent on.
                areaList = DeviceHelper.SortVariableList(vi);
            }

            // Only ParentId, ParentName and ParentDescription are copied from param into the new
            // object passed on.
            JToken modBusSlaveDevice = new JObject();
            modBusSlaveDevice["ParentId"] = parentId;
            modBusSlaveDevice["ParentName"] = parentName;
            modBusSlaveDevice["ParentDescription"] = parentDescription;

            // AreaList is added only when sorting produced at least one entry.
            if (areaList != null && areaList.Count > 0)
            {
                modBusSlaveDevice["AreaList"] = areaList;
            }

            SqlSession.BeginTransaction();
            try
            {
                VariableService.UpdateVariableList(modBusSlaveDevice);
                SqlSession.Commit();
            }
            catch (Exception e)
            {
                // The exception is logged but not rethrown, so the caller returns normally even
                // after a rollback.
                SqlSession.Rollback();
                log.Error(e, "无法修改变量列表");
            }
            log.Debug("修改完成");
        }

    }

}
