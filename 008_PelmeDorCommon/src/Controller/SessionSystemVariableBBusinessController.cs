using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 会话系统变量B业务控制器
    /// </summary>
    [AppController("/Business/System")]
    public class SessionSystemVariableBBusinessController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 会话系统变量B业务服务
        /// </summary>
        [AppResource("SessionSystemVariableBBusinessService")]
        public ISessionSystemVariableBBusinessService VariableService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter] JToken param)
        {
            //根据业务流程执行
            return VariableService.AddVariable(param);
        }

        /// <summary>
        /// 根据名称删除变量
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteVariableByName")]
        public void DeleteVariableByName([AppParameter] JToken param)
        {
            //根据业务流程执行
            VariableService.DeleteVariableByName(param);
        }

        #endregion
    }
}
