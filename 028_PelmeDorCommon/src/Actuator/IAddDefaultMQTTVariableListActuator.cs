using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //新增默认MQTT变量列表
    public interface IAddDefaultMQTTVariableListActuator
    {
        //批量新增
        JArray AddVariableList(JToken param);
    }
}
