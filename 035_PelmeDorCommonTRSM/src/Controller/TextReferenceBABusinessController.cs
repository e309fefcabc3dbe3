/*
 * Exposes updating text references by parent as an endpoint. The JSON argument is handed unchanged
 * to the injected ITextReferenceBABusinessService, and the endpoint has no return value.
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
    public class TextReferenceBABusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceBABusinessService")]
        public ITextReferenceBABusinessService ReferenceService;

        /// <summary>
        /// 根据父项更新文本引用
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("UpdateReferenceByParentId")]
        public void UpdateReferenceByParentId([AppParameter] JToken param)
        {
            // Validation of the JSON, including a null token, is left to the service. If the
            // service field was never set, this line throws NullReferenceException.
            ReferenceService.UpdateReferenceByParentId(param);
        }
    }
}
