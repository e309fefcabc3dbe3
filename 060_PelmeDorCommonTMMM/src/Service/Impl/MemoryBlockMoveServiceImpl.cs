/*
 * Exposes block moving as a service by forwarding both calls to the IMemoryBlockMover injected
 * under the resource name "MemoryBlockMover", which is the name the dispatching
 * MemoryBlockMoverImpl registers with; the class keeps no state of its own.
 */
namespace PelmeDor.Common.TMMM.Service.Impl
{
    using NLog;
    using Newtonsoft.Json.Linq;
    using Mimevan.Tools.App.Local;
    using PelmeDor.Common.TMMM.Dao;
    using PelmeDor.Common.TMMM.Service;
    using PelmeDor.Common.TMMM.Entity;
    using PelmeDor.Common.TMMM.Service.Impl;
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.CSS.Local;

    /// <summary>
    /// 表示内存块移动
    /// </summary>
    [AppService(Name = "MemoryBlockMoveService", Type = typeof(IMemoryBlockMoveService))]
    public class MemoryBlockMoveServiceImpl : IMemoryBlockMoveService
    {
        /// <summary>
        /// 获取或设置移动服务模块
        /// </summary>
        [AppResource("MemoryBlockMover")]
        public IMemoryBlockMover BlockService;
        /// <summary>
        /// 判断指定的内存块是否可以移动
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        /// <returns>如果可以移动则返回true，否则返回false</returns>
        public bool IsMovable(JToken param)
        {
            return BlockService.IsMovable(param);
        }
        /// <summary>
        /// 尝试移动指定的内存块
        /// </summary>
        /// <param name="param">要移动的内存块的参数</param>
        public void Move(JToken param)
        {
            // The boolean returned by TryMove is dropped, so a caller of Move cannot tell whether
            // any block was actually moved.
            BlockService.TryMove(param);
        }
    }
}
