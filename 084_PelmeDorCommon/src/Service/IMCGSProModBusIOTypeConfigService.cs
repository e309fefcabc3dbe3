/*
 * Declares IO type lookups: the full list, or one entry matched by name or by value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IMCGSProModBusIOTypeConfigService
    {
        /// <summary>
        /// 查询IO类型列表
        /// </summary>
        /// <returns>JArray[{Name:"..",Value:"0x.."},..]</returns>
        JArray GetIOTypeList();

        /// <summary>
        /// Matches against the Name field shown in the list entries.
        /// </summary>
        JToken GetIOTypeByName(string param);

        /// <summary>
        /// Matches against the Value field, such as "0x..".
        /// </summary>
        JToken GetIOTypeByValue(string param);
    }
}
