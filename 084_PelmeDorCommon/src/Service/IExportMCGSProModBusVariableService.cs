using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Exports in the HMI format from CSV text that has already been built.
    /// </summary>
    public interface IExportMCGSProModBusVariableService
    {
        /// <summary>
        /// 导出变量组
        /// </summary>
        /// <param name="param">param["Path"] param["Csv"] 变量组Csv文本</param>
        void ExportVariableList(JToken param);
    }
}
