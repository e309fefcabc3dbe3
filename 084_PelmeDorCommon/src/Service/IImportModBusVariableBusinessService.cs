/*
 * Declares a single import operation: a JSON parameter goes in and a JArray comes out.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IImportModBusVariableBusinessService
    {
        /// <summary>
        /// 导入变量组列表
        /// </summary>
        /// <param name="param">param["Path"]</param>
        JArray ImportVariableList(JToken param);
    }
}
