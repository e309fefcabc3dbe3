using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量分组控制器
    /// </summary>
    [AppController("/System/Variable")]
    public class SystemVariableGroupController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量分组服务
        /// </summary>
        [AppResource("SystemVariableGroupService")]
        public ISystemVariableGroupService GroupService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 添加分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        [AppUri("AddGroup")]
        public string AddGroup([AppParameter] JToken param)
        {
            //根据业务流程执行
            return GroupService.AddGroup(param);
        }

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

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter] string param)
        {
            //根据业务流程执行
            GroupService.DeleteGroup(param);
        }

        /// <summary>
        /// 根据父Id删除分组
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteGroupByParentId")]
        public void DeleteGroupByParentId([AppParameter] string param)
        {
            //根据业务流程执行
            GroupService.DeleteGroupByParentId(param);
        }

        /// <summary>
        /// 获取分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>分组</returns>
        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter] string param)
        {
            //根据业务流程执行
            return GroupService.GetGroup(param);
        }

        /// <summary>
        /// 根据父Id获取分组
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>分组</returns>  
        [AppUri("GetGroupByParentId")]
        public JToken GetGroupByParentId([AppParameter] string param)
        {
            //根据业务流程执行
            return GroupService.GetGroupByParentId(param);
        }

        #endregion
    }
}
