using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Unlike the business export, this one takes group data and device info rather than CSV text.
    /// </summary>
    public interface IExportModBusVariableService
    {
        /// <summary>
        /// 导出变量组
        /// </summary>
        /// <param name="param">param["Path"] param["Children"]变量组列表 param["Device"]设备信息</param>
        void ExportVariableList(JToken param);
    }
}
