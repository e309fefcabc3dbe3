using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 表现系统变量B业务控制器
    /// </summary>
    [AppController("/Business/System")]
    public class PresentationSystemVariableBBusinessController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 表现系统变量B业务服务
        /// </summary>
        [AppResource("PresentationSystemVariableBBusinessService")]
        public IPresentationSystemVariableBBusinessService VariableService;

        #endregion

        #region 定义控制器方法
        
        /// <summary>
        /// 根据名称获取变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量</returns>
        [AppUri("GetVariableByName")]
        public JToken GetVariableByName([AppParameter] JToken param)
        {
            //根据业务流程执行
            return VariableService.GetVariableByName(param);
        }

        #endregion
    }
}
