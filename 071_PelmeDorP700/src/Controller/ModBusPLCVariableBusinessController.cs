/*
 * Passes the JSON token of an UpdateVariableList request to the injected ModBus PLC variable
 * service. The controller returns nothing and checks nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/ModBus/PLC")]
    public class ModBusPLCVariableBusinessController
    {

        [AppResource("ModBusPLCVariableBusinessService")]
        public IModBusPLCVariableBusinessService VariableService;

        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            VariableService.UpdateVariableList(param);
        }

    }

}
