using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量分组观察者控制器
    /// </summary>
    [AppController("/Observer/System/Variable/Group")]
    public class SystemVariableGroupObserverController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量分组观察者服务
        /// </summary>
        [AppResource("SystemVariableGroupObserverService")]
        public ISystemVariableGroupObserverService GroupService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 更新名称
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateName")]
        public void UpdateName([AppParameter] JToken param)
        {
            //根据业务流程执行
            GroupService.UpdateName(param);
        }

        #endregion
    }
}
