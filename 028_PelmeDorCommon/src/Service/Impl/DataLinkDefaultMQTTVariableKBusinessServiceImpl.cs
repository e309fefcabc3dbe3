/*
 * Offers adding and deleting of variables, one at a time or as lists. Each call and its JToken,
 * JArray or string argument are passed straight to the service injected as
 * DataLinkDefaultMQTTVariableKService, and its result is returned unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {
    [AppService(Name = "DataLinkDefaultMQTTVariableKBusinessService", Type = typeof(IDataLinkDefaultMQTTVariableKBusinessService))]
    public class DataLinkDefaultMQTTVariableKBusinessServiceImpl : IDataLinkDefaultMQTTVariableKBusinessService {
        /// <summary>
        /// Set through AppResource; every method dereferences it, so it must be set before any
        /// call.
        /// </summary>
        [AppResource("DataLinkDefaultMQTTVariableKService")]
        public IDataLinkDefaultMQTTVariableKService VariableService;

        public string AddVariable(JToken param) {
            return VariableService.AddVariable(param);
        }

        public JArray AddVariableList(JToken param) {
            return VariableService.AddVariableList(param);
        }

        public void DeleteVariable(string param) {
            VariableService.DeleteVariable(param);
        }

        public void DeleteVariableList(JArray param) {
            VariableService.DeleteVariableList(param);
        }
    }
}
