/*
 * Exposes adding a text reference as an endpoint. The JSON argument goes unchanged to the injected
 * ITextReferenceAABusinessService, and nothing is returned to the caller.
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
    public class TextReferenceAABusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceAABusinessService")]
        public ITextReferenceAABusinessService ReferenceService;

        /// <summary>
        /// 添加文本引用
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddReference")]
        public void AddReference([AppParameter] JToken param)
        {
            // No null or shape check happens here, so validation and any failure come from the
            // service. If the field was never set, this line throws NullReferenceException.
            ReferenceService.AddReference(param);
        }
    }
}
