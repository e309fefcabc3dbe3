/*
 * Contract that adds a variable from a default MQTT variable token. It returns nothing to the
 * caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableCALVOMEXHelper接口定义了添加变量的服务契约，包括：
     * 1. AddVariable(JToken param) - 通过MQTT变量添加变量
     */
    public interface IDataLinkDefaultMQTTVariableCALVOMEXHelper
    {
        void AddVariable(JToken param);
    }
}
