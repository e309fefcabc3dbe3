/*
 * Updates a system submodule hub. UpdateHub reads HubId, Name and Description from the JSON object
 * and forwards them to the injected IProfiNetSystemSubModuleHubRefreshMapper in a single call.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Runtime.Serialization.Json;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Service;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET系统子模块中心刷新接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetSystemSubModuleHubRefreshService",
        Type = typeof(IProfiNetSystemSubModuleHubRefreshService)
    )]
    public class ProfiNetSystemSubModuleHubRefreshServiceImpl : IProfiNetSystemSubModuleHubRefreshService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET系统子模块中心刷新数据库映射文件
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubRefreshMapper")]
        public IProfiNetSystemSubModuleHubRefreshMapper HubMapper;

        #endregion

        /// <summary>
        /// 刷新中心
        /// </summary>
        /// <param name="param">传入参数为中心ID、名称和描述</param>
        public void UpdateHub(JToken param)
        {
            // Each value comes from its exact key name. An absent key gives null, which is passed
            // on unchecked.
            string hubId = param.Value<string>("HubId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            HubMapper.UpdateHub(hubId, name, description);
        }
    }
}
