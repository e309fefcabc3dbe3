/*
 * Exposes one statistics route, GetAbsoluteAddress, under the /TMMM/Group prefix and forwards the
 * group ID to the counting service. The separate prefix keeps this route apart from the variable
 * route with the same name under /TMMM/Variable.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller {
    /// <summary>
    /// 内存组统计控制器
    /// </summary>
    [AppController("/TMMM/Group")]
    public class MemoryGroupCountBusinessController {
        /// <summary>
        /// 内存组统计服务
        /// </summary>
        [AppResource("MemoryGroupCountBusinessService")]
        public IMemoryGroupCountBusinessService BlockService = null;

        /// <summary>
        /// 获取内存组的绝对地址
        /// </summary>
        /// <param name="param">内存组的ID</param>
        /// <returns>内存组的绝对地址</returns>
        [AppUri("GetAbsoluteAddress")]
        public int GetAbsoluteAddress([AppParameter] string param) {
            return BlockService.GetAbsoluteAddress(param);
        }
    }
}
