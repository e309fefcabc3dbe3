/*
 * Exposes GetTextByReference under /Business/Project/GSD/Language/Primary. It hands its string
 * argument to the TextService field and returns the text as a plain string.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// 模块参数传输GSD文本(D端)业务主控制器
    /// </summary>
    [AppController("/Business/Project/GSD/Language/Primary", Description ="模块参数传输GSD文本(D端)业务主控制器")]
    public class TransportGSDTextDBusinessController
    {
        /// <summary>
        /// 文本值业务对象
        /// </summary>
        [AppResource("Project.TransportGSDTextDBusinessService", Description ="文本值业务对象")]
        public ITransportGSDTextDBusinessService TextService;

        /// <summary>
        /// 获取数据文本表中对应id的文本内容
        /// </summary>
        /// <param name="param">通用参数</param>
        /// <returns>文本值对象</returns>
        [AppUri("GetTextByReference", Description = "获取数据文本表中对应id的文本内容")]
        public string GetTextByReference([AppParameter()] string param)
        {
            // Unlike most of these controllers it returns a string rather than a JToken, and it
            // does not import Newtonsoft.Json.Linq.
            return TextService.GetTextByReference(param);
        }
    }
}
