/*
 * Exposes updating a text reference by key as an endpoint. The JSON argument is handed unchanged
 * to the injected ITextReferenceBBBusinessService, and the endpoint has no return value.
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
    [AppController("/Business/Text")]
    public class TextReferenceBBBusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceBBBusinessService")]
        public ITextReferenceBBBusinessService ReferenceService;

        /// <summary>
        /// 根据键更新文本引用
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateReferenceByKey")]
        public void UpdateReferenceByKey([AppParameter] JToken param)
        {
            // The token is not inspected here, so a null or incomplete key reaches the service. If
            // the service field was never set, this line throws NullReferenceException.
            ReferenceService.UpdateReferenceByKey(param);
        }
    }
}
