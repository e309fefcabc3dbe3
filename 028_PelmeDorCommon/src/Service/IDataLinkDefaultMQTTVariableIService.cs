/*
 * Contract that deletes variable data selected by one string parameter instead of an array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableIService接口定义了删除变量列表的服务契约，包括：
     * 1. DeleteVariableList(string param) - 删除对应的变量数据
     */
    public interface IDataLinkDefaultMQTTVariableIService
    {
        void DeleteVariableList(string param);
    }
}
