/*
 * Exposes allocation and release of memory groups at the business-service level by handing each
 * call, unchanged, to the IMemoryGroupAction2Service held in GroupService. No checks are made
 * here, so validation, errors and return values all come from that service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 网络内存交互扩展层批量化内存分组操作业务逻辑服务实现类
    /// </summary>
    [AppService(Name = "MemoryGroup" +
                       "ActionBusiness2Service", 
        Type = typeof(IMemoryGroupActionBusiness2Service))]
    public class MemoryGroupActionBusiness2ServiceImpl : IMemoryGroupActionBusiness2Service
    {
        /// <summary>
        /// 批量化内存分组操作服务
        /// </summary>
        [AppResource("MemoryGroup" +
                     "Action2Service")]
        public IMemoryGroupAction2Service GroupService;
        
        /// <summary>
        /// 分配新的内存分组
        /// </summary>
        /// <param name="param">分配信息（储存区，内存分组类型，描述信息）</param>
        /// <returns>（内存分组ID）</returns>
        public string AllocGroup(JToken param)
        {
            // The group ID comes back exactly as the underlying service returns it.
            return GroupService.AllocGroup(param);
        }

        /// <summary>
        /// 释放指定内存分组
        /// </summary>
        /// <param name="param">内存分组ID</param>
        public void FreeGroup(string param)
        {
            GroupService.FreeGroup(param);
        }
    }
}
