using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量硬件控制器
    /// </summary>
    [AppController("/Hardware/System")]
    public class SystemVariableHardwareController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量硬件服务
        /// </summary>
        [AppResource("SystemVariableHardwareService")]
        public ISystemVariableHardwareService VariableService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <returns>变量列表</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList()
        {
            //根据业务流程执行
            return VariableService.GetVariableList();
        }

        #endregion
    }
}
