using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //修改默认MQTT变量列表
    public interface IUpdateDefaultMQTTVariableListActuator
    {
        //批量修改
        void UpdateVariableList(JArray param);
    }
}
