/*
 * Forwards variable updates, one at a time as a JToken or several as a JArray, to the service
 * injected as TransportDefaultMQTTVariableDService, without checking or changing them.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {
    [AppService(Name = "TransportDefaultMQTTVariableDBusinessService", Type = typeof(ITransportDefaultMQTTVariableDBusinessService))]
    public class TransportDefaultMQTTVariableDBusinessServiceImpl : ITransportDefaultMQTTVariableDBusinessService {
        [AppResource("TransportDefaultMQTTVariableDService")]
        public ITransportDefaultMQTTVariableDService VariableService;

        public void UpdateVariable(JToken param) {
            VariableService.UpdateVariable(param);
        }

        public void UpdateVariableList(JArray param) {
            VariableService.UpdateVariableList(param);
        }
    }
}
