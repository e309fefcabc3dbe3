/*
 * Chooses an exporter by the request's "FileType" value. "MCGSPro" goes to the MCGSPro exporter
 * and "Modbus" goes to the Modbus exporter. Each exporter receives the whole param token, so it
 * can read its own FilePath and ParentId.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ExportMBSVariableService", Type = typeof(IExportMBSVariableService))]
    public class ExportMBSVariableServiceImpl : IExportMBSVariableService
    {
        [AppResource("ExportMCGSProMBSVariableService")]
        public IExportMCGSProMBSVariableService MCGSProMBSVariableService;

        [AppResource("ExportModbusMBSVariableService")]
        public IExportModbusMBSVariableService ModbusMBSVariableService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 导出变量列表
        /// </summary>
        /// <param name="param">文件类型</param>
        public void ExportVariableList(JToken param)
        {
            log.Debug("导出MBS变量列表...");
            //文件类型
            string fileType = param.Value<string>("FileType");
            // The two checks compare against different strings, so at most one exporter runs. Any
            // other or absent FileType exports nothing, and only the start and end are logged.
            if (fileType == "MCGSPro")
            {
                MCGSProMBSVariableService.ExportVariableList(param);
            }
            if (fileType == "Modbus")
            {
                ModbusMBSVariableService.ExportVariableList(param);
            }
            log.Debug("导出完成");
        }
    }
}
