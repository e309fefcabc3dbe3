/*
 * Routes a ModBus variable import to the MCGSPro or the Modbus importer, chosen by the exact
 * FileType value in param. The whole param is handed on, and the chosen importer's JArray, or its
 * null, is returned as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ImportModBusVariableService服务
    /// </summary>
    [AppService(Name = "ImportModBusVariableService", Type = typeof(IImportModBusVariableService))]
    public class ImportModBusVariableServiceImpl : IImportModBusVariableService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 组件端ImportMCGSProModBusVariableService
        /// </summary>
        [AppResource("ImportMCGSProModBusVariableService")]
        public IImportMCGSProModBusVariableService MCGSProModBusVariableService;
        /// <summary>
        /// 组件端ImportModbusModBusVariableService
        /// </summary>
        [AppResource("ImportModbusModBusVariableService")]
        public IImportModbusModBusVariableService ModbusModBusVariableService;

        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入ModBus变量列表...");

            // 存储变量列表
            JArray jArray = null;

            var fileType = param.Value<string>("FileType");
            // Only exact, case-sensitive matches are handled. Any other FileType leaves jArray
            // null.
            if(fileType == "MCGSPro")
            {
               jArray = MCGSProModBusVariableService.ImportVariableList(param);
            }
            if(fileType == "Modbus")
            {
                jArray = ModbusModBusVariableService.ImportVariableList(param);
            }

            log.Debug("导入完成");
            // Null means either an unknown FileType or an importer that found no variables. The
            // two cases are not told apart.
            return jArray;
        }
    }
}
