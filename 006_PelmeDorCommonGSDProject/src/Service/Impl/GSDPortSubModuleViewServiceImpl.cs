/*
 * Returns the port submodule rows for a view as a JArray. It asks the injected mapper using the
 * ParentId and GSDFileId taken from the JSON parameter.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 展示视图中的端口子模块的信息的业务层接口实现
    /// </summary>
    [AppService(Name = "Project.GSDPortSubModuleViewService", Type = typeof(IGSDPortSubModuleViewService))]
    public class GSDPortSubModuleViewServiceImpl : IGSDPortSubModuleViewService
    {
        /// <summary>
        /// 展示视图中的端口子模块的信息的Mybatis数据映射接口
        /// </summary>
        [AppResource("Project.GSDPortSubModuleViewMapper")]
        public Dao.IGSDPortSubModuleViewMapper ModuleMapper;

        /// <summary>
        /// 获取端口子模块集合的方法
        /// </summary>
        public JArray GetModuleList(JToken param)
        {
            var retObject = default(JArray);

            var typeId = param.Value<string>("ParentId");
            var fileId = param.Value<string>("GSDFileId");

            // The ParentId value is held in typeId and passed first. Example: ParentId t with no
            // GSDFileId calls the mapper with t and null, and an empty list gives null.
            var entityArray = ModuleMapper.SelectModuleList(typeId, fileId);
            if (entityArray != null && entityArray.Count > 0)
            {
                retObject = JArray.FromObject(entityArray);
            }

            return retObject;
        }
    }
}
