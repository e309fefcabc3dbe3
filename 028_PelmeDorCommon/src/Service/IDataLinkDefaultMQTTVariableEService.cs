/*
 * Contract that clears a variable described by a JToken. It returns nothing to the caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableEService接口定义了清空变量的服务契约，包括：
     * 1. ClearVariable(JToken param) - 清空变量，没有返回结果
     */
    public interface IDataLinkDefaultMQTTVariableEService
    {
        void ClearVariable(JToken param);
    }
}
