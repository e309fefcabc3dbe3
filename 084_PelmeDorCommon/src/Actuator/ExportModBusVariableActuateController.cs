/*
 * Routes ExportVariableList under "/Actuator/ModBus" to the export actuator service that is
 * injected by name, and returns nothing to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导出ModBus变量的执行器控制器
    /// </summary>
    [AppController("/Actuator/ModBus")]
    public class ExportModBusVariableActuateController
    {
        #region Resource

        /// <summary>
        /// 变量分组管理服务
        /// </summary>
        [AppResource("ExportModBusVariableActuator")]
        public IExportModBusVariableActuator VariableService;

        #endregion

        #region URI

        /// <summary>
        /// 导出变量列表
        /// </summary>
        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter] JToken param)
        {
            // The implementation only logs whether the export succeeded, so this call gives the
            // caller nothing to check.
            VariableService.ExportVariableList(param);
        }

        #endregion //URI
    }
}
