/*
 * Exposes deleting a list of text references as an endpoint. The string argument is forwarded
 * unchanged to the injected ITextReferenceACBusinessService, and the endpoint returns nothing.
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
    public class TextReferenceACBusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceACBusinessService")]
        public ITextReferenceACBusinessService ReferenceService;

        /// <summary>
        /// 删除文本引用列表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteReferenceList")]
        public void DeleteReferenceList([AppParameter] string param)
        {
            // The argument is passed through as it is, so an empty or null string reaches the
            // service, which alone decides how to handle it.
            ReferenceService.DeleteReferenceList(param);
        }
    }
}
