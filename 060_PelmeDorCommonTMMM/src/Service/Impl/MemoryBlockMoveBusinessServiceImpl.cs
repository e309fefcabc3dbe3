/*
 * Forwards movability checks and block moves, unchanged, to the IMemoryBlockMoveService held in
 * BlockService. Move does not call IsMovable, so any check before a move is left to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    /// <summary>
    /// 网络内存交互扩展层内存块移动业务逻辑服务实现类
    /// </summary>
    [AppService(Name = "MemoryBlockMoveBusinessService", Type = typeof(IMemoryBlockMoveBusinessService))]
    public class MemoryBlockMoveBusinessServiceImpl : IMemoryBlockMoveBusinessService
    {
        /// <summary>
        /// 内存块移动服务
        /// </summary>
        [AppResource("MemoryBlockMoveService")]
        public IMemoryBlockMoveService BlockService;
        
        /// <summary>
        /// 判断是否可以移动
        /// </summary>
        /// <param name="param">移动信息</param>
        /// <returns>是否可以进行移动</returns>
        public bool IsMovable(JToken param)
        {
            return BlockService.IsMovable(param);
        }

        /// <summary>
        /// 移动内存块
        /// </summary>
        /// <param name="param">移动信息</param>
        public void Move(JToken param)
        {
            // No result or error is returned here; everything depends on the underlying service.
            BlockService.Move(param);
        }
    }
}
