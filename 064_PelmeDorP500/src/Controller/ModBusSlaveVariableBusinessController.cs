/*
 * Renames ModBus slave variables and their mteam names in bulk under "/Business/Slave/ModBus". The
 * whole request token is handed to the service bound to VariableService.
 */
namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P500.Service;

    /// <summary>
    /// 批量修改ModBus从站变量的名称、mteam名称
    /// </summary>
    [AppController("/Business/Slave/ModBus")]
    public class ModBusSlaveVariableBusinessController
    {
        /// <summary>
        /// ModBus类型的从站设备变量的业务服务
        /// </summary>
        [AppResource("ModBusSlaveVariableBusinessService")]
        public IModBusSlaveVariableBusinessService VariableService;

        /// <summary>
        /// 修改从站变量的名称、mteam名称
        /// </summary>
        /// <param name="param">请求参数{"NameArray": ["varName1", "varName2"], "MteamArray":["Mteam1", "Mteam2"]}</param>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter] JToken param)
        {
            // The token is not checked here, so how the two arrays are paired, and what happens
            // when their lengths differ, is decided by the service.
            this.VariableService.UpdateVariableList(param);
        }
    }
}
