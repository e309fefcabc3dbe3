/*
 * Passes the JSON token of an UpdateVariableList request to the injected service. Its path is also
 * declared by ModBusSlaveDeviceBusinessController, which uses different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/Slave/ModBus")]
    public class ModBusSlaveVariableBusinessController
    {

        [AppResource("ModBusSlaveVariableBusinessService")]
        public IModBusSlaveVariableBusinessService VariableService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            VariableService.UpdateVariableList(param);
        }

    }

}
