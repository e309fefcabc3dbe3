/*
 * Exposes business-level operations on Sytavik MQTT variables under /Business/MQTT/Sytavik. There
 * are single and batch forms of add, update and delete, a flush of a list, and a count of free
 * variables.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: Sytavik MQTT variables (with their global variables). Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/MQTT/Sytavik")]
    public class SytavikMQTTVariableBusinessController
    {
        [AppResource("SytavikMQTTVariableBusinessService")]
        public ISytavikMQTTVariableBusinessService Service;

        /// <summary>
        /// A single add returns a string, while the batch add below returns a JArray built by the
        /// service.
        /// </summary>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            return Service.AddVariable(param);
        }

        /// <summary>
        /// The batch add accepts a general JToken, whereas the batch update and delete routes
        /// require a JArray.
        /// </summary>
        [AppUri("AddVariableList")]
        public JArray AddVariableList([AppParameter] JToken param)
        {
            return Service.AddVariableList(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            Service.UpdateVariable(param);
        }

        /// <summary>
        /// The parameter must already be a JArray; the single-item update above accepts any JToken
        /// instead.
        /// </summary>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JArray param)
        {
            Service.UpdateVariableList(param);
        }

        /// <summary>
        /// Flush takes a JToken rather than a JArray, so the service decides what shape of list it
        /// accepts.
        /// </summary>
        [AppUri("FlushVariableList")]
        public void FlushVariableList([AppParameter] JToken param)
        {
            Service.FlushVariableList(param);
        }

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            Service.DeleteVariable(param);
        }

        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] JArray param)
        {
            Service.DeleteVariableList(param);
        }

        /// <summary>
        /// The only route that returns a number: the string parameter is passed on and the
        /// service's int comes back unchanged.
        /// </summary>
        [AppUri("GetFreeVariableCount")]
        public int GetFreeVariableCount([AppParameter] string param)
        {
            return Service.GetFreeVariableCount(param);
        }
    }
}
