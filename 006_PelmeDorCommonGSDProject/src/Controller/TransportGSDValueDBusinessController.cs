/*
 * Exposes GetValueByReference under /Business/Project/GSD. It passes its string argument to the
 * ValueService field and returns the value object as a JToken.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD值(D端)业务控制器
    /// </summary>
    [AppController("/Business/Project/GSD", Description = "模块参数传输GSD值(D端)业务控制器")]
    public class TransportGSDValueDBusinessController
    {
        /// <summary>
        /// 值(D端)业务
        /// </summary>
        [AppResource("Project.TransportGSDValueDBusinessService", Description ="值(D端)业务")]
        public ITransportGSDValueDBusinessService ValueService;

        /// <summary>
        /// 获取GSD值
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>值对象</returns>
        [AppUri("GetValueByReference", Description = "获取GSD值")]
        public JToken GetValueByReference([AppParameter()] string param)
        {
            // The text counterpart returns a plain string from GetTextByReference; this one keeps
            // the JToken, so values of any JSON shape pass through.
            return ValueService.GetValueByReference(param);
        }
    }
}
