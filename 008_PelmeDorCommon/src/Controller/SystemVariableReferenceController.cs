using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// 系统变量引用控制器
    /// </summary>
    [AppController("/System/Variable")]
    public class SystemVariableReferenceController
    {
        #region 定义业务逻辑资源

        /// <summary>
        /// 系统变量引用服务
        /// </summary>
        [AppResource("SystemVariableReferenceService")]
        public ISystemVariableReferenceService ReferenceService;

        #endregion

        #region 定义控制器方法

        /// <summary>
        /// 添加引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>Id</returns>
        [AppUri("AddReference")]
        public string AddReference([AppParameter] JToken param)
        {
            //根据业务流程执行
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// 删除引用
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteReference")]
        public void DeleteReference([AppParameter] string param)
        {
            //根据业务流程执行
            ReferenceService.DeleteReference(param);
        }

        /// <summary>
        /// 根据父级Id和数据Id删除引用
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteReferenceByDataId")]
        public void DeleteReferenceByDataId([AppParameter] JToken param)
        {
            //根据业务流程执行
            ReferenceService.DeleteReferenceByDataId(param);
        }

        /// <summary>
        /// 删除引用列表
        /// </summary>
        /// <param name="param">参数</param>  
        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter] string param)
        {
            //根据业务流程执行
            ReferenceService.DeleteReferenceList(param);
        }

        /// <summary>
        /// 获取引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用</returns>
        [AppUri("GetReference")]
        public JToken GetReference([AppParameter] string param)
        {
            //根据业务流程执行
            return ReferenceService.GetReference(param);
        }

        /// <summary>
        /// 根据父级Id和数据Id获取引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用</returns>
        [AppUri("GetReferenceByDataId")]
        public JToken GetReferenceByDataId([AppParameter] JToken param)
        {
            //根据业务流程执行
            return ReferenceService.GetReferenceByDataId(param);
        }

        /// <summary>
        /// 获取引用列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用列表</returns>
        [AppUri("GetReferenceList")]
        public JArray GetReferenceList([AppParameter] string param)
        {
            //根据业务流程执行
            return ReferenceService.GetReferenceList(param);
        }

        /// <summary>
        /// 获取引用数量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>引用数量</returns>
        [AppUri("GetReferenceCount")]
        public int GetReferenceCount([AppParameter] string param)
        {
            //根据业务流程执行
            return ReferenceService.GetReferenceCount(param);
        }

        #endregion
    }
}
