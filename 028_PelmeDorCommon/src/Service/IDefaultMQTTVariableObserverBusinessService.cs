/*
 * Business-layer contract that applies an update to a default MQTT variable given as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDefaultMQTTVariableObserverBusinessService接口定义了修改默认MQTT变量的业务服务契约，包括：
     * 1. UpdateVariable(JToken param) - 修改变量
     */
    public interface IDefaultMQTTVariableObserverBusinessService
    {
        void UpdateVariable(JToken param);
    }
}
