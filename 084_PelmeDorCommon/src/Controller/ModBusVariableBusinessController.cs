/*
 * Fetches the ModBus variable list through the business service, sharing the /Business/ModBus path
 * with the analyse, import and export controllers.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ModBus")]
    public class ModBusVariableBusinessController
    {
        [AppResource("ModBusVariableBusinessService")]
        public IModBusVariableBusinessService VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }
    }
}
