using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 传输系统变量B业务控制器
    /// </summary>
    [AppController("/Business/System/Variable")]
    public class TransportSystemVariableBBusinessController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 传输系统变量B业务服务
        /// </summary>
        [AppResource("TransportSystemVariableBBusinessService")]
        public ITransportSystemVariableBBusinessService VariableService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 更新OPC
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateOPC")]
        public void UpdateOPC([AppParameter] JToken param)
        {
            //根据业务流程执行
            VariableService.UpdateOPC(param);
        }

        #endregion
    }
}
