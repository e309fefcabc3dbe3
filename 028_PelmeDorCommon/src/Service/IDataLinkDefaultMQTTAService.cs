using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTAService接口定义了新增默认MQTT的服务契约，包括：
     * 1. AddMQTT(JToken addMQTTParam, JToken mqttJToken, JToken mqttTemplateJToken) - 新增MQTT，
     * 返回字符串结果
     */
    public interface IDataLinkDefaultMQTTAService
    {
        /// <summary>
        /// Takes the add request, the MQTT node and its template, and returns a string.
        /// </summary>
        string AddMQTT(JToken addMQTTParam, JToken mqttJToken ,JToken mqttTemplateJToken);
    }
}
