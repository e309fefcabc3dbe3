/*
 * Declares one import operation that reads from a JSON parameter and returns a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportMCGSProModBusVariableService
    {
        /// <summary>
        /// 导入变量组
        /// </summary>
        /// <param name="param">param["Path"]</param>
        JArray ImportVariableList(JToken param);
    }
}
