/*
 * Maps create, read, update and delete routes for channel fault status variables under
 * /ChannelStatusVariable onto the injected VariableService. Each parameter is passed through
 * unchanged. A variable can be addressed by its own identifier or by the identifier of its owning
 * channel. ChannelBuilderImpl requests GetVariableByParentId with a channel Id to attach the
 * variable to AI channels.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// 通道故障标志变量
    /// </summary>
    /// <remarks>数据库直接访问消息控制器</remarks>
    [AppController("/ChannelStatusVariable")]
    public class ChannelStatusVariableController
    {
        // 通道故障标志变量服务
        [AppResource("ChannelStatusVariableService")]
        public IChannelStatusVariableService VariableService;

        /// <summary>
        /// 添加通道故障标志变量
        /// </summary>
        /// <param name="param">通道故障标志变量</param>
        /// <returns>通道故障标志变量标识</returns>
        [AppUri("AddVariable")]
        public string AddVariable([AppParameter]JToken param)
        {
            return VariableService.AddVariable(param);
        }

        /// <summary>
        /// 修改通道故障标志变量
        /// </summary>
        /// <param name="param">通道故障标志变量</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// 删除通道故障标志变量
        /// </summary>
        /// <param name="param">通道故障标志变量标识</param>
        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            VariableService.DeleteVariable(param);
        }

        /// <summary>
        /// 按通道标识删除通道故障标志变量
        /// </summary>
        /// <param name="param">通道标识</param>
        [AppUri("DeleteVariableByParentId")]
        public void DeleteVariableByParentId([AppParameter]string param)
        {
            // Deletes by the owning channel's Id, not by the variable's Id; the DeleteVariable
            // route above takes the variable's own Id.
            VariableService.DeleteVariableByParentId(param);
        }

        /// <summary>
        /// 获取通道故障标志变量
        /// </summary>
        /// <param name="param">通道故障标志变量标识</param>
        /// <returns>通道故障标志变量</returns>
        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]string param)
        {
            return VariableService.GetVariable(param);
        }

        /// <summary>
        /// 按通道标识获取通道故障标志变量
        /// </summary>
        /// <param name="param">通道标识</param>
        /// <returns>通道故障标志变量</returns>
        [AppUri("GetVariableByParentId")]
        public JToken GetVariableByParentId([AppParameter]string param)
        {
            // ChannelBuilderImpl adds a StatusVariable field to a channel only when this route
            // yields a non-null JToken. Returning null therefore means the channel carries no
            // status variable.
            return VariableService.GetVariableByParentId(param);
        }

    }
}
