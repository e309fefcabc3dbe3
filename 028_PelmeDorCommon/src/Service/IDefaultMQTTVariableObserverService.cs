/*
 * Contract that applies an update to a default MQTT variable given as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTVariableObserverService接口定义了修改默认MQTT变量的服务契约，包括：
     * 1. UpdateVariable(JToken param) - 修改变量
     */
    public interface IDefaultMQTTVariableObserverService
    {
        void UpdateVariable(JToken param);
    }
}
