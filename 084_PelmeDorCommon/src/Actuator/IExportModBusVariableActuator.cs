using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导出变量的执行器
    /// </summary>
    public interface IExportModBusVariableActuator
    {
        #region Method

        /// <summary>
        /// 导出变量列表
        /// </summary>
        void ExportVariableList(JToken param);

        #endregion
    }
}
