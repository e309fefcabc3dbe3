/*
 * Exposes adding a text resource as an endpoint. The JSON argument goes unchanged to the injected
 * ITextResourceCABusinessService, and no id or result is returned to the caller.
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
    public class TextResourceCABusinessController
    {
        /// <summary>
        /// 文本资源服务
        /// </summary>
        [AppResource("TextResourceCABusinessService")]
        public ITextResourceCABusinessService ResourceService;

        /// <summary>
        /// 添加文本资源
        /// </summary>
        /// <param name="param">参数</param>
        [AppUri("AddResource")]
        public void AddResource([AppParameter] JToken param)
        {
            // Any validation or failure handling belongs to the service. If the service field was
            // never set, this line throws NullReferenceException.
            ResourceService.AddResource(param);
        }
    }
}
