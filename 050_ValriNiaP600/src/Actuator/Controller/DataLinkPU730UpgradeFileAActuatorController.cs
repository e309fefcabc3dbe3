/*
 * Exposes GetFile under the PU730 upgrade route, passing the string parameter to FileService and
 * returning its JSON token unchanged.
 */
namespace ValriNia.P600.Actuator.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppController("/Actuator/Upgrade/PU730")]
    public class DataLinkPU730UpgradeFileAActuatorController
    {
        #region 变量

        /// <summary>
        /// Nothing in this class assigns this field, so it must hold an instance before GetFile
        /// runs.
        /// </summary>
        [AppResource("DataLinkPU730UpgradeFileAActuator")]
        public IDataLinkPU730UpgradeFileAActuator FileService;

        #endregion

        #region 方法

        [AppUri("GetFile")]
        public JToken GetFile([AppParameter] string param) => this.FileService.GetFile(param);

        #endregion
    }
}
