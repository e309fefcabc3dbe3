/*
 * Contract that deletes a variable's data identified by a string, with no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableGService接口定义了删除变量的服务契约，包括：
     * 1. DeleteVariable(string param) - 通过变量ID删除对应的变量数据
     */
    public interface IDataLinkDefaultMQTTVariableGService
    {
        void DeleteVariable(string param);
    }
}
