/*
 * Declares one export operation; the target path and all content arrive in a single JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IExportModBusVariableBusinessService
    {
        /// <summary>
        /// 导出变量组
        /// </summary>
        /// <param name="param">param["Path"] param["VariableGroups"]变量组Csv文本列表</param>
        void ExportVariableList(JToken param);
    }
}
