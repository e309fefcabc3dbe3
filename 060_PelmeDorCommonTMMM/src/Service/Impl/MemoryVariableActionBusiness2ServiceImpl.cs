/*
 * Exposes appending and deleting of memory variables at the business-service level by passing each
 * call straight to the IMemoryVariableAction2Service held in VariableService. Nothing is checked
 * or changed here, so the parameter rules and results are those of that service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 网络内存交互扩展层变量相关操作业务逻辑服务实现类
    /// </summary>
    [AppService(Name = "MemoryVariable" +
                       "ActionBusiness2Service", 
        Type = typeof(IMemoryVariableActionBusiness2Service))]
    public class MemoryVariableActionBusiness2ServiceImpl : IMemoryVariableActionBusiness2Service
    {
        /// <summary>
        /// 变量之后操作服务
        /// </summary>
        [AppResource("MemoryVariable" +
                     "Action2Service")]
        public IMemoryVariableAction2Service VariableService;
        
        /// <summary>
        /// 追加变量
        /// </summary>
        /// <param name="param">追加变量信息（父内存块ID，追加面积，描述信息）</param>
        /// <returns>新变量ID</returns>
        public string AppendVariable(JToken param)
        {
            // The JToken is passed on as received, and the new ID is returned unchanged.
            return VariableService.AppendVariable(param);
        }

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">变量ID</param>
        public void DeleteVariable(string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}
