using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量观察者控制器
    /// </summary>
    [AppController("/Observer/System")]
    public class SystemVariableObserverController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量观察者服务
        /// </summary>
        [AppResource("SystemVariableObserverService")]
        public ISystemVariableObserverService VariableService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 更新变量
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            //根据业务流程执行
            VariableService.UpdateVariable(param);
        }

        #endregion
    }
}
