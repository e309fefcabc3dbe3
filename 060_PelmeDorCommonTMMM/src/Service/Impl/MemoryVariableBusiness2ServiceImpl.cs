/*
 * Exposes variable queries at the business-service level by handing each call, unchanged, to the
 * IMemoryVariable2Service held in VariableService. It adds no checks or caching, so empty or
 * unknown IDs get whatever that service returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 网络内存交互扩展层内存变量查询相关业务逻辑服务实现类
    /// </summary>
    [AppService(Name = "MemoryVariable" +
                       "Business2Service", 
        Type = typeof(IMemoryVariableBusiness2Service))]
    public class MemoryVariableBusiness2ServiceImpl : IMemoryVariableBusiness2Service
    {
        /// <summary>
        /// 变量之后查询服务
        /// </summary>
        [AppResource("MemoryVariable2" +
                     "Service")]
        public IMemoryVariable2Service VariableService;
        
        
        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="param">父内存块ID</param>
        /// <returns>变量列表</returns>
        public JArray GetVariableList(string param)
        {
            // The list is returned as the service builds it.
            return VariableService.GetVariableList(param);
        }
        
        /// <summary>
        /// 根据数据对象ID查询变量
        /// </summary>
        /// <param name="param">数据对象ID</param>
        /// <returns>变量信息</returns>
        public JToken GetVariableByDataId(string param)
        {
            // Lookup is by data object ID rather than block ID.
            return VariableService.GetVariableByDataId(param);
        }
    }
}
