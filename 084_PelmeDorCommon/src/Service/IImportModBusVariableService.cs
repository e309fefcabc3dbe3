/*
 * Declares one import entry point that returns its results as a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportModBusVariableService
    {
        /// <summary>
        /// 导入变量组
        /// </summary>
        /// <param name="param">param["Path"]</param>
        JArray ImportVariableList(JToken param);
    }
}
