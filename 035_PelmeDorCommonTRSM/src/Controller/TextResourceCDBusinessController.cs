/*
 * Exposes fetching a text resource by key as an endpoint. The JSON key goes to the injected
 * ITextResourceCDBusinessService, and its string result is returned unchanged.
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
    public class TextResourceCDBusinessController
    {
        /// <summary>
        /// 文本资源服务
        /// </summary>
        [AppResource("TextResourceCDBusinessService")]
        public ITextResourceCDBusinessService ResourceService;

        /// <summary>
        /// 根据键获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("GetResourceByKey")]
        public string GetResourceByKey([AppParameter] JToken param)
        {
            // The key token is not checked here, and the service's string, including null, is
            // returned as it is.
            return ResourceService.GetResourceByKey(param);
        }
    }
}
