/*
 * Provides add, update, delete and read operations for ModBus variables through VariableService.
 * Add returns a string from the service, update and delete return nothing, and the reads give one
 * JToken or a JArray for a string parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusVariable")]
    public class ModBusVariableController
    {
        [AppResource("ModBusVariableService")]
        public IModBusVariableService VariableService;

        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            return VariableService.AddVariable(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            VariableService.DeleteVariable(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            return VariableService.GetVariable(param);
        }

        /// <summary>
        /// Same URI name as ModBusVariableBusinessController.GetVariableList, but under
        /// /ModBusVariable and calling a different service.
        /// </summary>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }
    }
}
