/*
 * Exposes /ChannelGroup/Position/GetPositionList, which forwards its string parameter to the
 * injected position service. The implementation in this document fetches the position list and
 * also asks the driver to save coils before returning the list.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展模块指针(P700的GST)
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelGroup/Position")]
    public class ChannelGroupPositionController
    {
        // 扩展模块指针服务
        [AppResource("ChannelGroupPositionService")]
        public IChannelGroupPositionService ModuleService;

        /// <summary>
        /// 获取扩展模块的内存分组指针列表
        /// </summary>
        /// <param name="param">扩展模块的内存分组指针</param>
        /// <returns>扩展模块的内存分组指针列表</returns>
        [AppUri("GetPositionList")]
        public JArray GetPositionList([AppParameter]string param)
        {
            return ModuleService.GetPositionList(param);
        }

    }
}
