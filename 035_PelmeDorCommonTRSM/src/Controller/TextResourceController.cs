/*
 * Maps five text-resource operations under the "/Text" controller path onto the injected
 * ITextResourceService, passing each argument through unchanged and returning the service's result
 * as it is. Add and key lookup take a JSON token, while delete, list and parent lookup take a
 * string id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller
{
    /// <summary>
    /// 文本资源控制器
    /// </summary>
    [AppController("/Text")]
    public class TextResourceController
    {
        /// <summary>
        /// 文本资源服务
        /// </summary>
        [AppResource("TextResourceService")]
        public ITextResourceService ResourceService;

        /// <summary>
        /// 添加文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本资源Id</returns>
        [AppUri("AddResource")]
        public string AddResource([AppParameter] JToken param)
        {
            // With TextResourceServiceImpl, which is registered under the same
            // "TextResourceService" name, this is a freshly generated GUID rather than any id
            // carried in the JSON.
            return ResourceService.AddResource(param);
        }

        /// <summary>
        /// 删除文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteResource")]
        public void DeleteResource([AppParameter] string param)
        {
            // No result is reported back, so a caller cannot tell whether a row was removed.
            ResourceService.DeleteResource(param);
        }

        /// <summary>
        /// 获取文本资源列表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("GetResourceList")]
        public JArray GetResourceList([AppParameter] string param)
        {
            // With TextResourceServiceImpl, no matching rows come back as null rather than an
            // empty array, so callers must check for null.
            return ResourceService.GetResourceList(param);
        }

        /// <summary>
        /// 根据父项获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("GetResourceByParentId")]
        public JToken GetResourceByParentId([AppParameter] string param)
        {
            return ResourceService.GetResourceByParentId(param);
        }

        /// <summary>
        /// 根据键获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("GetResourceByKey")]
        public JToken GetResourceByKey([AppParameter] JToken param)
        {
            // With TextResourceServiceImpl, the token supplies ParentId and an optional Category.
            return ResourceService.GetResourceByKey(param);
        }
    }
}
