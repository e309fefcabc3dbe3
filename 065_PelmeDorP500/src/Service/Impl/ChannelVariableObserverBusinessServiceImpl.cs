/*
 * Forwards a variable update as it is to the DataLinkChannelVariableObserverService resource
 * injected into VariableService; nothing here validates or reshapes the JSON.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service.Impl {
    [AppService(Name = "ChannelVariableObserverBusinessService", Type = typeof(IChannelVariableObserverBusinessService))]
    public class ChannelVariableObserverBusinessServiceImpl : IChannelVariableObserverBusinessService {
        [AppResource("DataLinkChannelVariableObserverService")]
        public IDataLinkChannelVariableObserverService VariableService;

        public void UpdateVariable(JToken param) {
            VariableService.UpdateVariable(param);
        }
    }
}
