using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //删除默认MQTT变量列表
    public interface IDeleteDefaultMQTTVariableListActuator
    {
        //批量删除
        void DeleteVariableList(JArray param);
    }
}
