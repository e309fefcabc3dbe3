/*
 * Exposes the create, update, delete and read operations for stored Aliyun MQTT protocol records
 * under /MQTT/Aliyun. Each route passes its parameter unchanged to the injected protocol service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;
using System.Data.Linq;
using PelmeDor.Common.Service;


namespace PelmeDor.Common.Controller
{
    [AppController("/MQTT/Aliyun")]
    public class AliyunMQTTProtocolController
    {
        [AppResource("AliyunMQTTProtocolService")]
        public IAliyunMQTTProtocolService ProtocolService;

        /// <summary>
        /// Returns the id generated by the service, because any Id in the incoming JSON is
        /// overwritten.
        /// </summary>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            return ProtocolService.AddProtocol(param);
        }
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter]JToken param)
        {
            ProtocolService.UpdateProtocol(param);
        }
        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter]string param)
        {
            ProtocolService.DeleteProtocol(param);
        }
        /// <summary>
        /// Removes every record whose parent_id equals the given value, not only the first match.
        /// </summary>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter]string param)
        {
            ProtocolService.DeleteProtocolByParentId(param);
        }

        [AppUri("GetProtocol")]
        public JToken GetProtocol([AppParameter]string param)
        {
            return ProtocolService.GetProtocol(param);
        }              
        /// <summary>
        /// This is the route that AliyunMQTTProtocolBuilderImpl calls; it returns null when no
        /// record has that parent id.
        /// </summary>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter]string param)
        {
            return ProtocolService.GetProtocolByParentId(param);
        }                
    }
}
