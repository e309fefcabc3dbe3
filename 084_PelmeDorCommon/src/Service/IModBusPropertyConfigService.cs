/*
 * Declares a single query that takes no arguments and returns property entries as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModBusPropertyConfigService
    {
        /// <summary>
        /// 查询属性
        /// </summary>
        /// <returns>JArray[{Text:"",Value:0},..]</returns>
        JArray GetPropertyList();
    }
}
