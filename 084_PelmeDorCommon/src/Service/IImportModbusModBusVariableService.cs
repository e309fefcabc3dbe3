/*
 * Declares one list import operation that takes a JSON token and yields a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportModbusModBusVariableService
    {
        /// <summary>
        /// 导入变量组列表
        /// </summary>
        /// <param name="param">param["Path"]</param>
        JArray ImportVariableList(JToken param);
    }
}
