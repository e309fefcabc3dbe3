/*
 * Exposes read-only routes under /Hardware/ChannelGroup that return extension modules from the
 * hardware configuration through the injected ChannelGroupHardwareReader. One route returns the
 * whole list and the other returns a single module looked up by name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 扩展模块硬件配置读取
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/Hardware/ChannelGroup")]
    public class ChannelGroupHardwareReaderController
    {
        // 扩展模块硬件配置读取器
        [AppResource("ChannelGroupHardwareReader")]
        public IChannelGroupHardwareReader HardwareReader;

        /// <summary>
        /// 获取硬件配置中的扩展模块列表
        /// </summary>
        /// <returns>扩展模块列表</returns>
        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            // Takes no request parameter, so which configuration is read is left to the reader.
            return HardwareReader.GetGroupList();
        }

        /// <summary>
        /// 按名称获取硬件配置中的扩展模块
        /// </summary>
        /// <param name="param">扩展模块名称</param>
        /// <returns>扩展模块</returns>
        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter]string param)
        {
            return HardwareReader.GetGroupByName(param);
        }

    }
}
