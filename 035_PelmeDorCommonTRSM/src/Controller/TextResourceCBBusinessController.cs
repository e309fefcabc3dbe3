/*
 * Exposes deleting a list of text resources as an endpoint. The string argument is forwarded
 * unchanged to the injected ITextResourceCBBusinessService, and the endpoint returns nothing.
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
    public class TextResourceCBBusinessController
    {
        /// <summary>
        /// 文本资源服务
        /// </summary>
        [AppResource("TextResourceCBBusinessService")]
        public ITextResourceCBBusinessService ResourceService;

        /// <summary>
        /// 删除文本资源列表
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("DeleteResourceList")]
        public void DeleteResourceList([AppParameter] string param)
        {
            // An empty or null string is not filtered here; the service decides what happens with
            // it.
            ResourceService.DeleteResourceList(param);
        }
    }
}
