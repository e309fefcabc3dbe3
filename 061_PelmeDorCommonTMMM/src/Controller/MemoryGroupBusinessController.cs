/*
 * Exposes four read-only memory-group lookups under the /TMMM controller prefix. They look a group
 * up by data ID or by key, or list groups by parent ID or by data ID. Each method forwards its
 * parameter to BlockService and returns the result unchanged. Single lookups return a JToken and
 * list lookups return a JArray, so callers must expect different reply shapes for routes that take
 * the same kind of ID.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller {
    /// <summary>
    /// 内存组控制器
    /// </summary>
    [AppController("/TMMM")]
    public class MemoryGroupBusinessController {
        /// <summary>
        /// 内存组服务
        /// </summary>
        [AppResource("MemoryGroupBusinessService")]
        public IMemoryGroupBusinessService BlockService;

        /// <summary>
        /// 根据数据ID获取内存组
        /// </summary>
        /// <param name="param">目标内存组的数据ID</param>
        /// <returns>内存组</returns>
        [AppUri("GetGroupByDataId")]
        public JToken GetGroupByDataId([AppParameter] string param) {
            return BlockService.GetGroupByDataId(param);
        }

        /// <summary>
        /// 根据键获取内存组
        /// </summary>
        /// <param name="param">目标内存组的键</param>
        /// <returns>内存组</returns>
        [AppUri("GetGroupByKey")]
        public JToken GetGroupByKey([AppParameter] JToken param) {
            // The key is a JToken, not a string, so callers send a structured object and the
            // service reads its fields.
            return BlockService.GetGroupByKey(param);
        }

        /// <summary>
        /// 根据父ID获取内存组列表
        /// </summary>
        /// <param name="param">父内存块的ID</param>
        /// <returns>内存组列表</returns>
        [AppUri("GetGroupListByParentId")]
        public JArray GetGroupListByParentId([AppParameter] string param) {
            return BlockService.GetGroupListByParentId(param);
        }

        /// <summary>
        /// 根据数据ID获取内存组列表
        /// </summary>
        /// <param name="param">目标内存组的数据ID</param>
        /// <returns>内存组列表</returns>
        [AppUri("GetGroupListByDataId")]
        public JArray GetGroupListByDataId([AppParameter] string param) {
            return BlockService.GetGroupListByDataId(param);
        }
    }
}
