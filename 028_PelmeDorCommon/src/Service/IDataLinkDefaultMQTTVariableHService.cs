/*
 * Contract that deletes several variables passed in as a JArray, with no value returned to the
 * caller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /*
     * IDataLinkDefaultMQTTVariableHService接口定义了删除变量列表的服务契约，包括：
     * 1. DeleteVariableList(JArray param) - 删除变量列表，没有返回结果
     */
    public interface IDataLinkDefaultMQTTVariableHService
    {
        void DeleteVariableList(JArray param);
    }
}
