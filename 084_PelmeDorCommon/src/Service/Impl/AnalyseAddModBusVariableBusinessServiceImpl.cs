/*
 * Passes a JSON request to add ModBus variables straight to the DataLinkModBusVariableService
 * resource and returns its JSON result unchanged. It does no checking of its own.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl {

    [AppService(
    Names = new string[] {
            "AnalyseAddModBusVariableBusinessService"
    },
    Types = new Type[] {
            typeof(IAnalyseAddModBusVariableBusinessService)
    })]
    public class AnalyseAddModBusVariableBusinessServiceImpl : IAnalyseAddModBusVariableBusinessService {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        // While this field is still null, AnalyseAddVariable throws NullReferenceException.
        [AppResource("DataLinkModBusVariableService")]
        public IDataLinkModBusVariableService VariableService;

        public JToken AnalyseAddVariable(JToken param) {

            return this.VariableService.AnalyseAddVariable(param);
        }
    }
}
