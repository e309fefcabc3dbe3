/*
 * Reads submodule rows for a view from the injected mapper and hands them back as a JArray. The
 * rows are filtered by ParentId and GSDFileId from the JSON parameter.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 展示视图中的子模块的信息的业务层接口实现
    /// </summary>
    [AppService(Name = "Project.GSDSubModuleViewService", Type = typeof(IGSDSubModuleViewService))]
    public class GSDSubModuleViewServiceImpl : IGSDSubModuleViewService
    {
        /// <summary>
        /// 展示视图中的子模块的信息的Mybatis数据映射接口
        /// </summary>
        [AppResource("Project.GSDSubModuleViewMapper")]
        public Dao.IGSDSubModuleViewMapper ModuleMapper;

        /// <summary>
        /// 获取子模块集合的方法
        /// </summary>
        public JArray GetModuleList(JToken param)
        {
            var retObject = default(JArray);

            var typeId = param.Value<string>("ParentId");
            var fileId = param.Value<string>("GSDFileId");

            // The mapper receives the raw values with no quote doubling, and ParentId is passed
            // first as typeId. An empty or null result is returned as null.
            var entityArray = ModuleMapper.SelectModuleList(typeId, fileId);
            if (entityArray != null && entityArray.Count > 0)
            {
                retObject = JArray.FromObject(entityArray);
            }

            return retObject;
        }
    }
}
