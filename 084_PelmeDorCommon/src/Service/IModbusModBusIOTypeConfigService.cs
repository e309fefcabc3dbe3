/*
 * Declares IO type lookups: the full list, or one entry found by its name or its value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModbusModBusIOTypeConfigService
    {
        /// <summary>
        /// 查询IO类型列表
        /// </summary>
        /// <returns>JArray[{Name:"..",Value:"R"},..]</returns>
        JArray GetIOTypeList();

        /// <summary>
        /// Matches against the Name field of the list entries.
        /// </summary>
        JToken GetIOTypeByName(string param);

        /// <summary>
        /// Matches against the Value field, such as "R".
        /// </summary>
        JToken GetIOTypeByValue(string param);
    }
}
