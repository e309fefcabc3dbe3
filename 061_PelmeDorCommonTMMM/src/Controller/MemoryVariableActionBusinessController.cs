/*
 * Exposes variable-changing actions, append, insert and delete, under the /TMMM prefix. Each
 * method forwards its parameter unchanged to VariableService. Append and insert take a JToken
 * holding the storage-area ID and the variable data and return the new variable's ID. Delete takes
 * only the ID and returns nothing.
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
    public class MemoryVariableActionBusinessController {
        /// <summary>
        /// 内存变量服务
        /// </summary>
        [AppResource("MemoryVariableActionBusinessService")]
        public IMemoryVariableActionBusinessService VariableService;

        /// <summary>
        /// 追加内存变量
        /// </summary>
        /// <param name="param">存储区域的ID和内存变量的相关信息</param>
        /// <returns>内存变量的ID</returns>
        [AppUri("AppendVariable")]
        public string AppendVariable([AppParameter] JToken param) {
            return VariableService.AppendVariable(param);
        }

        /// <summary>
        /// 插入内存变量
        /// </summary>
        /// <param name="param">存储区域的ID和内存变量的相关信息</param>
        /// <returns>内存变量的ID</returns>
        [AppUri("InsertVariable")]
        public string InsertVariable([AppParameter] JToken param) {
            // Takes the same parameter shape as AppendVariable; the two differ only in which
            // service method places the variable.
            return VariableService.InsertVariable(param);
        }

        /// <summary>
        /// 删除内存变量
        /// </summary>
        /// <param name="param">内存变量的ID</param>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter] string param) {
            VariableService.DeleteVariable(param);
        }
    }
}
