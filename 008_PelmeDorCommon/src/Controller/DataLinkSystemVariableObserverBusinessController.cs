using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据链接系统变量观察者业务控制器
    /// </summary>
    [AppController("/Business/Observer/System")]
    public class DataLinkSystemVariableObserverBusinessController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 数据链接系统变量观察者业务服务
        /// </summary>
        [AppResource("DataLinkSystemVariableObserverBusinessService")]
        public IDataLinkSystemVariableObserverBusinessService VariableService;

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
