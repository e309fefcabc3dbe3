using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量控制器
    /// </summary>
    [AppController("/System")]
    public class SystemVariableController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量服务
        /// </summary>
        [AppResource("SystemVariableService")]
        public ISystemVariableService VariableService;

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
        /// 更新OPC
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("Variable/UpdateOPC")]
        public void UpdateOPC([AppParameter] JToken param)
        {
            //根据业务流程执行
            VariableService.UpdateOPC(param);
        }

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param)
        {
            //根据业务流程执行
            VariableService.DeleteVariable(param);
        }

        /// <summary>
        /// 删除变量列表
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteVariableList")]
        public void DeleteVariableList([AppParameter] string param)
        {
            //根据业务流程执行
            VariableService.DeleteVariableList(param);
        }

        /// <summary>
        /// 获取变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量</returns>
        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter] string param)
        {
            //根据业务流程执行
            return VariableService.GetVariable(param);
        }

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

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>变量列表</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter] string param)
        {
            //根据业务流程执行
            return VariableService.GetVariableList(param);
        }

        #endregion
    }
}
