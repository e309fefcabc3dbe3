/*
 * Exposes three refresh routes under /Business/CALVOMEX and passes each call, with its parameter
 * unchanged, to the service registered as CALVOMEXGlobalVariable4BusinessService. The remoter in
 * this module sends its refresh request to /Business/CALVOMEX/RefreshVariableList, so that route
 * is the one run behind the waiting form.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Sytavik-CFM通用全局变量业务控制器
    /// </summary>
    [AppController("/Business/CALVOMEX")]
    public class CALVOMEXGlobalVariable4BusinessController
    {
        /// <summary>
        /// Sytavik-CFM通用全局变量业务服务
        /// </summary>
        [AppResource("CALVOMEXGlobalVariable4BusinessService")]
        public ITGVMGlobalVariable4BusinessService VariableService;

        /// <summary>
        /// 刷新全局变量表
        /// </summary>
        [AppUri("RefreshVariableList")]
        public void RefreshVariableList()
        {
            VariableService.RefreshVariableList();
        }

        /// <summary>
        /// 根据数据ID刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupId")]
        public void RefreshVariableListByGroupId([AppParameter]string param)
        {
            // param is one group DataId; a null or empty value is logged as an error further down
            // and refreshes nothing.
            VariableService.RefreshVariableListByGroupId(param);
        }

        /// <summary>
        /// 根据数据ID列表刷新全局变量表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("RefreshVariableListByGroupIdList")]
        public void RefreshVariableListByGroupIdList([AppParameter]JArray param)
        {
            VariableService.RefreshVariableListByGroupIdList(param);
        }
    }
}
