/*
 * Business-layer entry for importing a TSL variable list: the token is passed unchanged to the
 * ImportSytavikMQTTTSLVariableService resource, and that service's result is returned as is, with
 * nothing added.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ImportSytavikMQTTTSLVariableBusinessService", Type = typeof(IImportSytavikMQTTTSLVariableBusinessService))]
    public class ImportSytavikMQTTTSLVariableBusinessServiceImpl : IImportSytavikMQTTTSLVariableBusinessService
    {
        [AppResource("ImportSytavikMQTTTSLVariableService")] public IImportSytavikMQTTTSLVariableService VariableService;

        public JToken ImportVariableList(JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}
