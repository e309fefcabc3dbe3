using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 数据链接系统变量分组观察者业务控制器
    /// </summary>
    [AppController("/Business/Observer/System/Variable")]
    public class DataLinkSystemVariableGroupObserverBusinessController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 数据链接系统变量分组观察者业务服务
        /// </summary>
        [AppResource("DataLinkSystemVariableGroupObserverBusinessService")]
        public IDataLinkSystemVariableGroupObserverBusinessService GroupService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 更新分组
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter] JToken param)
        {
            //根据业务流程执行
            GroupService.UpdateGroup(param);
        }

        #endregion
    }
}
