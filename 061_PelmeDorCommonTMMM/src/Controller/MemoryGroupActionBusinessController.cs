/*
 * Exposes four memory-group actions, create, append, clear and delete, under the /TMMM controller
 * prefix, each tagged with its own AppUri name. Every method hands its parameter unchanged to the
 * service held in BlockService and returns that service's result as is. Validation, storage and
 * error handling therefore happen in the service, and a change to a parameter's shape must be made
 * there as well.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller {
    /// <summary>
    /// 内存组操作控制器
    /// </summary>
    [AppController("/TMMM")]
    public class MemoryGroupActionBusinessController {
        /// <summary>
        /// 内存组操作服务
        /// </summary>
        [AppResource("MemoryGroupActionBusinessService")]
        public IMemoryGroupActionBusinessService BlockService;

        /// <summary>
        /// 创建内存组
        /// </summary>
        /// <param name="param">内存组的相关信息</param>
        /// <returns>内存组的ID</returns>
        [AppUri("CreateGroup")]
        public string CreateGroup([AppParameter] JToken param) {
            return BlockService.CreateGroup(param);
        }

        /// <summary>
        /// 追加内存组
        /// </summary>
        /// <param name="param">存储区域的ID和内存组的相关信息</param>
        /// <returns>内存组的ID</returns>
        [AppUri("AppendGroup")]
        public string AppendGroup([AppParameter] JToken param) {
            // Unlike CreateGroup, the parameter here also carries the ID of the storage area the
            // group is added to, according to the parameter docs.
            return BlockService.AppendGroup(param);
        }

        /// <summary>
        /// 清空内存组
        /// </summary>
        /// <param name="param">内存组的ID</param>
        [AppUri("ClearGroup")]
        public void ClearGroup([AppParameter] string param) {
            BlockService.ClearGroup(param);
        }

        /// <summary>
        /// 删除内存组
        /// </summary>
        /// <param name="param">内存组的ID</param>
        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter] string param) {
            BlockService.DeleteGroup(param);
        }
    }
}
