/*
 * Offers a list lookup from a string and a single-item lookup from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// PROFINET-CPU-子接口构造器
    /// </summary>
    public interface IProfiNetCPUInterfaceBuilder
    {
        JArray GetInterfaceList(string param);
        JToken GetInterface(JToken param);
    }
}
