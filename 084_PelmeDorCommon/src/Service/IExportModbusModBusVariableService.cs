using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Export in the Modbus format, which needs only the groups and a file path.
    /// </summary>
    public interface IExportModbusModBusVariableService
    {
        /// <summary>
        /// 导出变量组
        /// </summary>
        /// <param name="param">param["Children"] 变量组信息 param["Path"] 文件路径</param>
        void ExportVariableList(JToken param);
    }
}
