using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //新增默认MQTT变量
    public interface IAddDefaultMQTTVariableActuator
    {
        //新增
        string AddVariable(JToken param);
    }
}
