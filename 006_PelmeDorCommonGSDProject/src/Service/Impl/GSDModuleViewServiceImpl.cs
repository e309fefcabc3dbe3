/*
 * Fetches the module rows for a view through the injected mapper and returns them as a JArray. The
 * rows are filtered by the ParentId and GSDFileId values read from the JSON parameter.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 展示视图中的模块的信息的业务层接口实现
    /// </summary>
    [AppService(Name = "Project.GSDModuleViewService", Type = typeof(IGSDModuleViewService))]
    public class GSDModuleViewServiceImpl : IGSDModuleViewService
    {
        /// <summary>
        /// 展示视图中的模块的信息的Mybatis数据映射接口
        /// </summary>
        [AppResource("Project.GSDModuleViewMapper")]
        public Dao.IGSDModuleViewMapper ModuleMapper;

        /// <summary>
        /// 获取模块集合的方法
        /// </summary>
        public JArray GetModuleList(JToken param)
        {
            var retObject = default(JArray);

            var typeId = param.Value<string>("ParentId");
            var fileId = param.Value<string>("GSDFileId");

            // Both keys are passed as they were read, so a missing key reaches the mapper as null.
            // No matching rows yields null, not an empty array.
            var entityArray = ModuleMapper.SelectModuleList(typeId, fileId);
            if (entityArray != null && entityArray.Count > 0)
            {
                retObject = JArray.FromObject(entityArray);
            }

            return retObject;
        }
    }
}
