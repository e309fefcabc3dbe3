/*
 * Adds and reads the project record through ProjectDbContext; ProjectMapper is used only for the
 * splitter distance update. Every read passes the always-true condition "1 = 1" to
 * SelectOneByWhere, so no filter narrows which project comes back. Each read also has a fallback
 * for when nothing is stored.
 */
namespace PelmeDor.P700.Service.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P700.Dao;
    using PelmeDor.P700.Entity;

    /// <summary>
    /// 项目服务实现。
    /// </summary>
    [AppService(Name = "ProjectService", Type = typeof(IProjectService))]
    public class ProjectServiceImpl : IProjectService
    {
        /// <summary>
        /// 项目数据库环境。
        /// </summary>
        [AppResource("ProjectDbContext")]
        public ProjectDbContext ProjectDbContext;

        /// <summary>
        /// 项目映射。
        /// </summary>
        [AppResource("ProjectMapper")]
        public IProjectMapper ProjectMapper;

        /// <summary>
        /// 数据库添加项目。
        /// </summary>
        /// <param name="param">数据库添加项目</param>
        /// <returns>项目id</returns>
        public string AddProject(JToken param)
        {
            string result = null;
            // Deserialises the whole token into the entity. Any Id it carries is then replaced by
            // a fresh GUID, which is also returned, in the default 36-character format such as
            // "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx".
            var projectEntity = param.ToObject<ProjectEntity>();
            result = Guid.NewGuid().ToString();
            projectEntity.Id = result;
            ProjectDbContext.Add(projectEntity);
            return result;
        }

        /// <summary>
        /// 数据库获取项目。
        /// </summary>
        /// <returns>项目</returns>
        public JToken GetProject()
        {
            JToken result = null;
            var projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null)
            {
                // Converts the entity's properties into a JObject. With no stored project the
                // method returns null.
                result = JObject.FromObject(projectEntity);
            }
            return result;
        }

        /// <summary>
        /// 数据库修改项目拆分距离。
        /// </summary>
        /// <param name="param">项目拆分距离</param>
        public void UpdateSplitterDistance(int param)
        {
            ProjectMapper.UpdateSplitterDistance(param);
        }

        /// <summary>
        /// 数据库获取项目拆分距离。
        /// </summary>
        /// <returns>项目拆分距离</returns>
        public int GetSplitterDistance()
        {
            // 200 is returned when no project is stored, the same value DataLinkProjectServiceImpl
            // writes into a new project.
            int result = 200;
            var projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null)
            {
                result = projectEntity.SplitterDistance;
            }
            return result;
        }

        /// <summary>
        /// 数据库获取项目是否仿真。
        /// </summary>
        /// <returns>项目是否仿真</returns>
        public bool IsSimulation()
        {
            // Defaults to false when no project is stored.
            bool result = false;

            var projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null)
            {
                result = projectEntity.IsSimulation;
            }

            return result;
        }
    }
}
