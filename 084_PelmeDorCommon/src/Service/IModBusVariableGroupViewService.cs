/*
 * Declares one group list query that takes a string argument and returns a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModBusVariableGroupViewService
    {
        /// <summary>
        /// 查询变量组 带泛型子类
        /// </summary>
        JArray GetGroupList(string param);
    }
}
