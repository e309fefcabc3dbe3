using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //修改默认MQTT变量
    public interface IUpdateDefaultMQTTVariableActuator
    {
        //修改
        void UpdateVariable(JToken param);
    }
}
