using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Sytavik-CFM通用全局变量传输控制器
    /// </summary>
    [AppController("/CALVOMEX")]
    public class TransportCALVOMEXGlobalVariable4Controller
    {
        /// <summary>
        /// Sytavik-CFM通用全局变量传输服务
        /// </summary>
        [AppResource("TransportCALVOMEXGlobalVariable4Service")]
        public ITransportCALVOMEXGlobalVariable4Service VariableService;

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        [AppUri("RefreshVariableList")]
        public void RefreshVariableList()
        {
            // Runs the same refresh as /Business/CALVOMEX, with no waiting dialog.
            VariableService.RefreshVariableList();
        }

        /// <summary>
        /// 根据数据ID刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupId")]
        public void RefreshVariableListByGroupId([AppParameter]string param)
        {
            // Refreshes only the group whose DataId is given.
            VariableService.RefreshVariableListByGroupId(param);
        }

        /// <summary>
        /// 根据数据ID列表刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupIdList")]
        public void RefreshVariableListByGroupIdList([AppParameter]JArray param)
        {
            // Groups that cannot be found are skipped rather than failing the request.
            VariableService.RefreshVariableListByGroupIdList(param);
        }
    }
}
