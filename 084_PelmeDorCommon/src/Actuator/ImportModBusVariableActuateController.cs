/*
 * Routes ImportVariableList under "/Actuator/ModBus" to the import actuator service that is
 * injected by name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Actuator
{
    /// <summary>
    /// 导入ModBus变量的执行器控制器
    /// </summary>
    [AppController("/Actuator/ModBus")]
    public class ImportModBusVariableActuateController
    {
        #region Resource

        /// <summary>
        /// 变量分组管理服务
        /// </summary>
        [AppResource("ImportModBusVariableActuator")]
        public IImportModBusVariableActuator VariableService;

        #endregion

        #region URI

        /// <summary>
        /// 导入变量列表
        /// </summary>
        [AppUri("ImportVariableList")]
        public JArray ImportVariableList([AppParameter] JToken param)
        {
            // Returns the service's JArray unchanged, which can be null when the task or the
            // business module request fails.
            return VariableService.ImportVariableList(param);
        }

        #endregion //URI
    } //class
}
