/*
 * Declares group lookup by name, returning either a single group token or an array of groups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface ITransportCALVOMEXGlobalGroup2Service
    {
        JToken GetGroupByName(string param);

        /// <summary>
        /// 根据名称获取全局变量分组列表
        /// </summary>
        JArray GetGroupListByName(string param);
    }
}
