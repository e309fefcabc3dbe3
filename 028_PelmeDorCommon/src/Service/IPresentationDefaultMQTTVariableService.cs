/*
 * Contract that returns, as an int, how many variables are free for a given string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IPresentationDefaultMQTTVariableService接口定义了有关默认MQTT变量
     * 的服务契约，包括：
     * 1. GetFreeVariableCount(string param) - 获取空闲变量个数
     */
    public interface IPresentationDefaultMQTTVariableService
    {
        int GetFreeVariableCount(string param);
    }
}
