/*
 * Serves the database-level Sytavik MQTT protocols under /MQTT/Sytavik. Protocols can be added,
 * updated and deleted, and can be addressed either by their own ID or by a parent ID.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据库模块: the Sytavik MQTT protocols. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/MQTT/Sytavik")]
    public class SytavikMQTTProtocolController
    {
        [AppResource("SytavikMQTTProtocolService")]
        public ISytavikMQTTProtocolService Service;

        /// <summary>
        /// Takes the protocol as a JSON token and returns the service's string result to the
        /// caller.
        /// </summary>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter] JToken param)
        {
            return Service.AddProtocol(param);
        }

        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param)
        {
            Service.UpdateProtocol(param);
        }

        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter] string param)
        {
            Service.DeleteProtocol(param);
        }

        /// <summary>
        /// Deletes by parent rather than by the protocol's own ID, so every protocol the service
        /// finds under that parent is affected.
        /// </summary>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter] string param)
        {
            Service.DeleteProtocolByParentId(param);
        }

        [AppUri("GetProtocol")]
        public JToken GetProtocol([AppParameter] string param)
        {
            return Service.GetProtocol(param);
        }

        /// <summary>
        /// The result is a single JToken rather than a JArray, whatever the service places in it.
        /// </summary>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param)
        {
            return Service.GetProtocolByParentId(param);
        }
    }
}
