/*
 * Maps the /MQTT/Zallanex routes onto ZallanexMQTTProtocolService, which reads and writes the
 * zallanex_mqtt_protocols table. The other services in this document reach these routes through
 * ServerClient. Each action forwards to the service in a single call, and passwords pass through
 * exactly as given or stored, with no encryption or decryption at this layer.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 施耐德MQTT协议控制器.
    /// </summary>
    [AppController("/MQTT/Zallanex")]
    public class ZallanexMQTTProtocolController
    {
        /// <summary>
        /// 施耐德MQTT协议服务.
        /// </summary>
        [AppResource("ZallanexMQTTProtocolService")]
        public IZallanexMQTTProtocolService ProtocolService;

        /// <summary>
        /// 添加施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议ID.</returns>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter] JToken param)
        {
            // Any Id in param is ignored, because the service always assigns a new GUID and
            // returns it.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// 修改施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param)
        {
            // Overwrites every column except parent_id for the row whose Id is in param.
            ProtocolService.UpdateProtocol(param);
        }

        /// <summary>
        /// 删除施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter] string param)
        {
            // param is the primary key (Id) of one row.
            ProtocolService.DeleteProtocol(param);
        }

        /// <summary>
        /// 通过父ID删除施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter] string param)
        {
            // Removes every row whose parent_id equals param.
            ProtocolService.DeleteProtocolByParentId(param);
        }

        /// <summary>
        /// 查询施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        [AppUri("GetProtocol")]
        public JToken GetProtocol([AppParameter] string param)
        {
            // Returns null when no row has that Id.
            return ProtocolService.GetProtocol(param);
        }

        /// <summary>
        /// 通过父ID查询施耐德MQTT协议.
        /// </summary>
        /// <param name="param">参数.</param>
        /// <returns>施耐德MQTT协议.</returns>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param)
        {
            // Returns one matching row with its password still encrypted. The
            // /Business/MQTT/Zallanex route is the one that decrypts it.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
