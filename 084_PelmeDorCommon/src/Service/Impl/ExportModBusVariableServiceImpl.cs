/*
 * Routes a ModBus variable export to the MCGSPro or the Modbus exporter, chosen by the FileType
 * field of param. The whole param is passed on unchanged, so the chosen exporter reads its own
 * FilePath, ParentId and Protocol fields from it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;
using System;
using System.Windows.Forms;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ExportModBusVariableService服务
    /// </summary>
    [AppService(Name = "ExportModBusVariableService", Type = typeof(IExportModBusVariableService))]
    public class ExportModBusVariableServiceImpl : IExportModBusVariableService
    {
        // 日志
        static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// /组件端ExportMCGSProModBusVariableService
        /// </summary>
        [AppResource("ExportMCGSProModBusVariableService")]
        public IExportMCGSProModBusVariableService MCGSProModBusVariableService;
        /// <summary>
        /// /组件端ExportModbusModBusVariableService
        /// </summary>
        [AppResource("ExportModbusModBusVariableService")]
        public IExportModbusModBusVariableService ModbusModBusVariableService;

        public void ExportVariableList(JToken param)
        {
            log.Debug("导出ModBus变量列表...");

            var fileType = param.Value<string>("FileType");
            // The match is exact and case-sensitive. Any other FileType, including a missing one,
            // runs no exporter, yet completion is still logged.
            if (fileType == "MCGSPro")
            {
                MCGSProModBusVariableService.ExportVariableList(param);
            }
            if (fileType == "Modbus")
            {
                ModbusModBusVariableService.ExportVariableList(param);
            }
            log.Debug("导出完成");         
        }
    }
}
