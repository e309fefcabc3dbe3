/*
 * Passes a variable update, given as a JToken, unchanged to the service injected as
 * DataLinkDefaultMQTTVariableObserverService, adding no checks or conversion of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {
    [AppService(Name = "DefaultMQTTVariableObserverBusinessService", Type = typeof(IDefaultMQTTVariableObserverBusinessService))]
    public class DefaultMQTTVariableObserverBusinessServiceImpl : IDefaultMQTTVariableObserverBusinessService {
        [AppResource("DataLinkDefaultMQTTVariableObserverService")]
        public IDataLinkDefaultMQTTVariableObserverService VariableService;

        public void UpdateVariable(JToken param) {
            VariableService.UpdateVariable(param);
        }
    }
}
