/*
 * Manages system variables under the /SystemVariable controller path. Each action forwards its
 * parameter unchanged to the service bound as SystemVariableService and returns what that service
 * returns.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/SystemVariable")]
    public class SystemVariableController
    {
        [AppResource("SystemVariableService")]
        public ISystemVariableService VariableService;
        /// <summary>
        /// Returns the service's string result unchanged.
        /// </summary>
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

        /// <summary>
        /// A single string is the only input for deleting a list of variables.
        /// </summary>
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter]string param)
        {
            VariableService.DeleteVariableList(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            return VariableService.GetVariable(param);
        }

        /// <summary>
        /// The string parameter keys the list, and nothing here validates it.
        /// </summary>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }
    }
}
