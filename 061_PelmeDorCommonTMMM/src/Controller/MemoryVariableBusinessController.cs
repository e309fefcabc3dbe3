/*
 * Exposes read-only memory-variable queries under the /TMMM prefix. Variables can be listed by
 * parent ID or fetched one at a time by data ID. Every method forwards its string parameter to
 * VariableService and returns the JArray or JToken it gets back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller {
    /// <summary>
    /// 内存变量控制器
    /// </summary>
    [AppController("/TMMM")]
    public class MemoryVariableBusinessController {
        /// <summary>
        /// 内存变量服务
        /// </summary>
        [AppResource("MemoryVariableBusinessService")]
        public IMemoryVariableBusinessService VariableService;

        /// <summary>
        /// 获取内存变量列表
        /// </summary>
        /// <param name="param">父内存组的ID</param>
        /// <returns>内存变量列表</returns>
        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter] string param) {
            return VariableService.GetVariableList(param);
        }

        /// <summary>
        /// 根据数据ID获取内存变量
        /// </summary>
        /// <param name="param">内存变量的数据ID</param>
        /// <returns>内存变量</returns>
        [AppUri("GetVariableByDataId")]
        public JToken GetVariableByDataId([AppParameter] string param) {
            return VariableService.GetVariableByDataId(param);
        }

        /// <summary>
        /// 根据父ID获取内存变量列表
        /// </summary>
        /// <param name="param">目标内存块的ID</param>
        /// <returns>内存变量列表</returns>
        [AppUri("GetVariableListByParentId")]
        public JArray GetVariableListByParentId([AppParameter] string param) {
            // This calls the same service method as GetVariableList. Both routes therefore return
            // the same list for the same ID.
            return VariableService.GetVariableList(param);
        }
    }
}
