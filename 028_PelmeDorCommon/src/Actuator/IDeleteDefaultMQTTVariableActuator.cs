using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    //删除默认MQTT变量
    public interface IDeleteDefaultMQTTVariableActuator
    {
        //删除
        void DeleteVariable(string param);
    }
}
