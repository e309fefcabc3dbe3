/*
 * Declares two variable list queries that return JArrays; one filters by area id, the other by
 * group id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModBusVariableViewService
    {
        /// <summary>
        /// 查询变量列表
        /// </summary>
        JArray GetVariableListByAreaId(string param);

        /// <summary>
        /// 查询变量列表
        /// </summary>
        JArray GetVariableListByGroupId(string param);
    }
}
