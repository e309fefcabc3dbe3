/*
 * Exposes a name lookup by parent id under the "/Business/Text/Reference" controller path. The
 * string argument goes to the injected ITextReferenceBCBusinessService, and its string result is
 * returned unchanged.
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
    public class TextReferenceBCBusinessController
    {
        /// <summary>
        /// 文本引用服务
        /// </summary>
        [AppResource("TextReferenceBCBusinessService")]
        public ITextReferenceBCBusinessService ReferenceService;

        /// <summary>
        /// 根据父项获取名称元素对象
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>名称元素对象</returns>
        [AppUri("GetNameByParentId")]
        public string GetNameByParentId([AppParameter] string param)
        {
            // Whatever the service returns, including null, goes straight back to the caller
            // without conversion. An empty or null id is not filtered out here.
            return ReferenceService.GetNameByParentId(param);
        }
    }
}
