using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Actuator
{
    /// <summary>
    /// Sytavik-CFM通用全局变量操作控制器
    /// </summary>
    [AppController("/Actuator/CALVOMEX")]
    public class CALVOMEXGlobalVariable4ActuatorController
    {
        /// <summary>
        /// Sytavik-CFM通用全局变量操作服务
        /// </summary>
        [AppResource("CALVOMEXGlobalVariable4Actuator")]
        public ITGVMGlobalVariable4Actuator VariableService;

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        [AppUri("RefreshVariableList")]
        public void RefreshVariableList()
        {
            // Forwards to the actuator service registered as CALVOMEXGlobalVariable4Actuator.
            VariableService.RefreshVariableList();
        }

        /// <summary>
        /// 根据数据ID刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupId")]
        public void RefreshVariableListByGroupId([AppParameter]string param)
        {
            // The group DataId is passed through unchanged.
            VariableService.RefreshVariableListByGroupId(param);
        }

        /// <summary>
        /// 根据数据ID列表刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupIdList")]
        public void RefreshVariableListByGroupIdList([AppParameter]JArray param)
        {
            // The JArray is forwarded as received, with no check for null or empty.
            VariableService.RefreshVariableListByGroupIdList(param);
        }
    }
}
