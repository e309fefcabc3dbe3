/*
 * Declares register type lookups: the full list, or a single entry found by name or value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IModbusModBusRegisterTypeConfigService
    {
        /// <summary>
        /// 查询寄存器类型列表
        /// </summary>
        /// <returns>JArray[{Name:"..",Value:0},..]</returns>
        JArray GetRegisterTypeList();

        /// <summary>
        /// Matches the Name field; the argument is a string.
        /// </summary>
        JToken GetRegisterTypeByName(string param);

        /// <summary>
        /// Takes a string, although the list shows Value as a number.
        /// </summary>
        JToken GetRegisterTypeByValue(string param);
    }
}
