/*
 * Exposes one statistics route, GetAbsoluteAddress, under the /TMMM/Variable prefix and forwards
 * the variable ID to the counting service. The prefix separates it from the group route with the
 * same name under /TMMM/Group.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller {
    /// <summary>
    /// 内存变量统计控制器
    /// </summary>
    [AppController("/TMMM/Variable")]
    public class MemoryVariableCountBusinessController {
        /// <summary>
        /// 内存变量统计服务
        /// </summary>
        [AppResource("MemoryVariableCountBusinessService")]
        public IMemoryVariableCountBusinessService BlockService = null;

        /// <summary>
        /// 获取内存变量的绝对地址
        /// </summary>
        /// <param name="param">内存变量的ID</param>
        /// <returns>内存变量的绝对地址</returns>
        [AppUri("GetAbsoluteAddress")]
        public int GetAbsoluteAddress([AppParameter] string param) {
            return BlockService.GetAbsoluteAddress(param);
        }
    }
}
