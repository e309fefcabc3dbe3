/*
 * Exposes the DP template channel group service under /DP/Template with add, delete, fetch and
 * list actions; there is no update action. Each action passes its parameter unchanged to the
 * injected IDPTemplateChannelGroupService and returns the result, so the service decides what
 * happens with unknown IDs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
	/// CFM管理器DP模板通道组数据控制器
	/// </summary>
    [AppController("/DP/Template")]
    public class DPTemplateChannelGroupController
    {
        #region 系统资源

        /// <summary>
        /// 绑定DP模板通道分组数据服务
        /// </summary>
        [AppResource("DPTemplateChannelGroupService")]
        public IDPTemplateChannelGroupService GroupService;

        #endregion

        #region Web服务

        #region IDPTemplateChannelGroupService

        /// <summary>
        /// 增加模板组
        /// </summary>
        /// <param name="param">组JSON对象</param>
        /// <returns>模板组ID</returns>
        [AppUri("AddGroup")]
        public string AddGroup([AppParameter]JToken param)
        {
            // The new group ID is the value the service returns.
            return this.GroupService.AddGroup(param);
        }

        /// <summary>
        /// 删除模板组
        /// </summary>
        /// <param name="param">组ID</param>
        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter]string param)
        {
            this.GroupService.DeleteGroup(param);
        }

        /// <summary>
        /// 获取模板组
        /// </summary>
        /// <param name="param">组ID</param>
        /// <returns>组JSON对象</returns>
        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter]string param)
        {
            return this.GroupService.GetGroup(param);
        }

        /// <summary>
        /// 获取模板组列表
        /// </summary>
        /// <param name="param">设备ID</param>
        /// <returns>组JSON列表</returns>
        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            // The list is filtered by the ID given, described as a device ID.
            return this.GroupService.GetGroupList(param);
        }


        #endregion

        #endregion
    }
}
