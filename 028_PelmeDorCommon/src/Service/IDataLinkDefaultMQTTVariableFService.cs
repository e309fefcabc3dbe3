/*
 * Contract that deletes a variable described by a JToken rather than by an id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableFService接口定义了删除变量的服务契约，包括：
     * 1. DeleteVariable(JToken param) - 删除变量，没有返回结果
     */
    public interface IDataLinkDefaultMQTTVariableFService
    {
        void DeleteVariable(JToken param);
    }
}
