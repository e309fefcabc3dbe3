/*
 * Returns the free-variable count for the given string by asking the injected
 * PresentationDefaultMQTTVariableService, and passes both the argument and the result through
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Name = "PresentationDefaultMQTTVariableBusinessService", Type = typeof(IPresentationDefaultMQTTVariableBusinessService))]
    public class PresentationDefaultMQTTVariableBusinessServiceImpl : IPresentationDefaultMQTTVariableBusinessService {
        [AppResource("PresentationDefaultMQTTVariableService")]
        public IPresentationDefaultMQTTVariableService VariableService;

        public int GetFreeVariableCount(string param) {
            return VariableService.GetFreeVariableCount(param);
        }

    }
}
