/*
 * Exposes fetching a text resource by parent id as an endpoint. The string argument goes to the
 * injected ITextResourceCCBusinessService, and its string result is returned unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller
{
    /// <summary>
    /// 文本资源业务控制器
    /// </summary>
    [AppController("/Business/Text")]
    public class TextResourceCCBusinessController
    {
        /// <summary>
        /// 文本资源服务
        /// </summary>
        [AppResource("TextResourceCCBusinessService")]
        public ITextResourceCCBusinessService ResourceService;

        /// <summary>
        /// 根据父项获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("GetResourceByParentId")]
        public string GetResourceByParentId([AppParameter] string param)
        {
            // The service's string, including null, goes straight back to the caller. No check on
            // the id is made at this layer.
            return ResourceService.GetResourceByParentId(param);
        }
    }
}
