/*
 * Updates an interface submodule. UpdateModule reads ModuleId, Name and Description from a JSON
 * object and passes them to the injected IProfiNetInterfaceSubModuleRefreshMapper, which performs
 * the database update. No result is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET接口子模块刷新接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetInterfaceSubModuleRefreshService",
        Type = typeof(IProfiNetInterfaceSubModuleRefreshService)
    )]
    public class ProfiNetInterfaceSubModuleRefreshServiceImpl : IProfiNetInterfaceSubModuleRefreshService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET接口子模块刷新数据库映射文件
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleRefreshMapper")]
        public IProfiNetInterfaceSubModuleRefreshMapper ModuleMapper;

        #endregion

        /// <summary>
        /// 刷新模块
        /// </summary>
        /// <param name="param">传入参数为模块ID、名称和描述</param>
        public void UpdateModule(JToken param)
        {
            // Keys are read by exact name. An absent key gives null, which the mapper receives as
            // is, so the caller should send all three.
            string moduleId = param.Value<string>("ModuleId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            ModuleMapper.UpdateModule(moduleId, name, description);
        }
    }
}
