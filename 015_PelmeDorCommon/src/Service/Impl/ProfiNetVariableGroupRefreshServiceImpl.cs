/*
 * Updates a variable group. UpdateGroup takes GroupId, Name and Description from a JSON object and
 * hands them to the injected IProfiNetVariableGroupRefreshMapper, which writes the new values to
 * the database.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet变量组刷新接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetVariableGroupRefreshService",
        Type = typeof(IProfiNetVariableGroupRefreshService)
    )]
    public class ProfiNetVariableGroupRefreshServiceImpl : IProfiNetVariableGroupRefreshService
    {
        #region Spring托管

        /// <summary>
        /// ProfiNet变量组刷新数据库映射文件
        /// </summary>
        [AppResource("ProfiNetVariableGroupRefreshMapper")]
        public IProfiNetVariableGroupRefreshMapper GroupMapper;

        #endregion

        /// <summary>
        /// 刷新变量组
        /// </summary>
        /// <param name="param">传入参数为groupId、名称和描述</param>
        public void UpdateGroup(JToken param)
        {
            // Values are read by exact key name. An absent key yields null, and nothing is checked
            // before the mapper call.
            string groupId = param.Value<string>("GroupId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            GroupMapper.UpdateGroup(groupId, name, description);
        }
    }
}
