/*
 * Serves the three MQTT QoS levels under /Config/MQTT from the MQTTQoSConfigService resource.
 * GetAllQosList returns copies of all entries. GetQoSByValue compares the given string with each
 * entry's Value, so "2" finds the third level, while "02" or null find nothing and yield null.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT QoS配置控制器
    /// </summary>
    [AppController("/Config/MQTT")]
    public class MQTTQoSConfigController
    {
        /// <summary>
        ///     MQTT配置服务
        /// </summary>
        [AppResource("MQTTQoSConfigService")]
        public IMQTTQoSConfigService QoSService;

        /// <summary>
        ///     获取所有QoS列表
        /// </summary>
        [AppUri("GetAllQosList")]
        public JArray GetAllQosList()
        {
            return QoSService.GetAllQosList();
        }

        /// <summary>
        ///     通过值获取QoS
        /// </summary>
        [AppUri("GetQoSByValue")]
        public JToken GetQoSByValue([AppParameter] string param)
        {
            return QoSService.GetQoSByValue(param);
        }
    }
}
