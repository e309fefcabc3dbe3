/*
 * Business-layer entry for exporting the TSL variable list: the request token goes straight to the
 * ExportSytavikMQTTTSLVariableService resource, with no transaction, logging or error handling
 * added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ExportSytavikMQTTTSLVariableBusinessService", Type = typeof(IExportSytavikMQTTTSLVariableBusinessService))]
    public class ExportSytavikMQTTTSLVariableBusinessServiceImpl : IExportSytavikMQTTTSLVariableBusinessService
    {
        [AppResource("ExportSytavikMQTTTSLVariableService")] public IExportSytavikMQTTTSLVariableService VariableService;

        public void ExportVariableList(JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}
