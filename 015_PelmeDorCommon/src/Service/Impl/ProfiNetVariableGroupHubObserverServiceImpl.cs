/*
 * Renames entries by parent node. UpdateNameByParentId reads ParentId and Name from the JSON and
 * passes them to the injected IProfiNetVariableGroupHubObserverMapper, which updates the stored
 * name of the rows under that parent.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量组数组对象变化通知接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetVariableGroupHubObserverService",
        Type = typeof(IProfiNetVariableGroupHubObserverService)
    )]
    public class ProfiNetVariableGroupHubObserverServiceImpl : IProfiNetVariableGroupHubObserverService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET变量组数组对象变化通知数据库映射文件
        /// </summary>
        [AppResource("ProfiNetVariableGroupHubObserverMapper")]
        public IProfiNetVariableGroupHubObserverMapper HubMapper;

        #endregion

        /// <summary>
        /// 根据父节点ID更新活动名称
        /// </summary>
        /// <param name="param">传入参数为父节点ID和活动名称</param>
        public void UpdateNameByParentId(JToken param)
        {
            // Keys are matched exactly. A missing key becomes null and goes to the mapper
            // unchanged.
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            HubMapper.UpdateNameByParentId(parentId, name);
        }
    }
}
