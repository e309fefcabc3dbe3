/*
 * Exposes AddMQTTByName under the /Business/MQTT route. It hands the JSON parameter to the
 * DataLinkMQTTCBusinessService resource and returns that service's string result unchanged, adding
 * no validation of its own.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT入口控制器
    /// </summary>
    [AppController("/Business/MQTT")]
    public class DataLinkMQTTCBusinessController
    {
        [AppResource("DataLinkMQTTCBusinessService")]
        public IDataLinkMQTTCBusinessService MQTTService;

        /// <summary>
        /// 新增端设备
        /// </summary>
        [AppUri("AddMQTTByName")]
        public string AddMQTTByName([AppParameter] JToken param)
        {
            return MQTTService.AddMQTTByName(param);
        }
    }
}
