/*
 * Exposes a name lookup by key under the "/Business/Text/Reference" controller path. The JSON key
 * goes to the injected ITextReferenceBDBusinessService, and its string result is returned
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TRSM.Service;

namespace PelmeDor.Common.TRSM.Controller
{
    /// <summary>
    /// 文本引用业务控制器
    /// </summary>
    [AppController("/Business/Text/Reference")]
    public class TextReferenceBDBusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceBDBusinessService")]
        public ITextReferenceBDBusinessService ReferenceService;

        /// <summary>
        /// 根据键获取名称元素对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>名称元素对象</returns>
        [AppUri("GetNameByKey")]
        public string GetNameByKey([AppParameter] JToken param)
        {
            // The key token is passed through without checks, and the service's string, including
            // null, is returned as it is.
            return ReferenceService.GetNameByKey(param);
        }
    }
}
