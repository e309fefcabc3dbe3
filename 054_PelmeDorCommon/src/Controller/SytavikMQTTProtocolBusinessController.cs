/*
 * Offers the business-level protocol routes under /Business/MQTT/Sytavik: an update from a JSON
 * token and a read of the protocol belonging to a parent ID.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 业务模块: the Sytavik MQTT protocol. Each route forwards its parameter to the service.
    /// </summary>
    [AppController("/Business/MQTT/Sytavik")]
    public class SytavikMQTTProtocolBusinessController
    {
        [AppResource("SytavikMQTTProtocolBusinessService")]
        public ISytavikMQTTProtocolBusinessService Service;

        /// <summary>
        /// The variable business controller uses the same base path; its URI names differ from
        /// these two, so the combined routes stay distinct.
        /// </summary>
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param)
        {
            Service.UpdateProtocol(param);
        }

        /// <summary>
        /// The same URI name exists under /MQTT/Sytavik in the database-level protocol controller;
        /// the two are told apart only by their base paths.
        /// </summary>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param)
        {
            return Service.GetProtocolByParentId(param);
        }
    }
}
