/*
 * Exposes DeleteMQTT under /Business/MQTT. It forwards the string parameter to the
 * DataLinkMQTTFBusinessService resource, and the call returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    ///     MQTT入口控制器
    /// </summary>
    [AppController("/Business/MQTT")]
    public class DataLinkMQTTFBusinessController
    {
        [AppResource("DataLinkMQTTFBusinessService")]
        public IDataLinkMQTTFBusinessService MQTTService;

        [AppUri("DeleteMQTT")]
        public void DeleteMQTT([AppParameter] string param)
        {
            MQTTService.DeleteMQTT(param);
        }
    }
}
