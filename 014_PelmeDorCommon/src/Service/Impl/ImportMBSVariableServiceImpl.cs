/*
 * Chooses an importer by the request's "FileType" value and returns that importer's variable list.
 * Only "MCGSPro" has an importer here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ImportMBSVariableService", Type = typeof(IImportMBSVariableService))]
    public class ImportMBSVariableServiceImpl : IImportMBSVariableService
    {
        [AppResource("ImportMCGSProMBSVariableService")]
        public IImportMCGSProMBSVariableService MCGSProMBSVariableService;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 导入变量列表
        /// </summary>
        /// <param name="param">文件类型</param>
        /// <returns>MBS变量列表</returns>
        public JArray ImportVariableList(JToken param)
        {
            log.Debug("导入MBS变量列表...");
            JArray result = null;
            //文件类型
            string fileType = param.Value<string>("FileType");
            // Any other FileType leaves result null. Callers must therefore handle null both for
            // an unknown type and for the null the MCGSPro importer returns when it reads nothing.
            if (fileType == "MCGSPro")
            {
                result = MCGSProMBSVariableService.ImportVariableList(param);
            }
            log.Debug("导入完成");
            return result;
        }
    }
}
