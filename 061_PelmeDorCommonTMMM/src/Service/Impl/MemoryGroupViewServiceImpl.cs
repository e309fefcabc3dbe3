/*
 * Answers how much of a storage area is in use by passing the area ID straight to
 * GroupMapper.SelectUsedSize and returning its count.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.TMMM.Dao;

namespace PelmeDor.Common.TMMM.Service.Impl {
    /// <summary>
    /// 内存组视图服务实现
    /// </summary>
    [AppService(Name = "MemoryGroupViewService", Type = typeof(IMemoryGroupViewService))]
    public class MemoryGroupViewServiceImpl : IMemoryGroupViewService {
        /// <summary>
        /// 内存组视图映射器
        /// </summary>
        [AppResource("MemoryGroupViewMapper")]
        public IMemoryGroupViewMapper GroupMapper = null;

        /// <summary>
        /// 获取实际使用的大小
        /// </summary>
        /// <param name="param">存储区域的ID</param>
        /// <returns>存储区域的实际使用的大小</returns>
        public int GetUsedSize(string param) {
            return GroupMapper.SelectUsedSize(param);
        }
    }
}
