/*
 * Stores and reads the application's single project record. Adds go through ProjectDbContext and
 * the splitter distance update goes through ProjectMapper. Every read uses the always-true filter
 * "1 = 1" and returns a fallback value when no project is found.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;

using Newtonsoft.Json.Linq;

using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl {
    /// <summary>
    /// <para>项目服务</para>
    /// </summary>
    [AppService(
        Name = "ProjectService",
        Type = typeof(IProjectService)
    )]
    public class ProjectServiceImpl : IProjectService
    {
        [AppResource("ProjectDbContext")]
        public ProjectDbContext ProjectDbContext;

        [AppResource("ProjectMapper")]
        public IProjectMapper ProjectMapper;

        /// <summary>
        /// <para>添加项目</para>
        /// </summary>
        /// <param name="param">项目参数</param>
        /// <returns>项目ID</returns>
        public String AddProject(JToken param) { 
            String result = null;

            // Any Id in the incoming JSON is overwritten by a newly generated GUID, and that GUID
            // is what the caller gets back.
            ProjectEntity projectEntity = param.ToObject<ProjectEntity>();

            result = Guid.NewGuid().ToString();
            projectEntity.Id = result;
            ProjectDbContext.Add(projectEntity);

            return result;
        }

        /// <summary>
        /// <para>获取项目</para>
        /// </summary>
        /// <returns>项目</returns>
        public JToken GetProject() {
            JToken result = null;

            // The filter matches every row; the code treats the table as holding one project.
            ProjectEntity projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null) {
                result = JObject.FromObject(projectEntity);
            }

            return result;
        }

        /// <summary>
        /// <para>更新分割器距离</para>
        /// </summary>
        /// <param name="param">分割器距离</param>
        public void UpdateSplitterDistance(int param) { 
            // The mapper's int result is discarded, so callers learn nothing about how many rows
            // changed.
            ProjectMapper.UpdateSplitterDistance(param);
        }

        /// <summary>
        /// <para>获取分割器距离</para>
        /// </summary>
        /// <returns>分割器距离</returns>
        public int GetSplitterDistance() {
            // 200 is returned when no project exists, the same value DataLinkProjectServiceImpl
            // seeds new projects with.
            int result = 200;

            ProjectEntity projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null) {
                result = projectEntity.SplitterDistance;
            }

            return result;
        }

        /// <summary>
        /// <para>是否是仿真</para>
        /// </summary>
        /// <returns>是否是仿真</returns>
        public bool IsSimulation() { 
            // With no stored project this reports false, whatever the IsSimulation configuration
            // value is.
            bool result = false;

            ProjectEntity projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null) {
                result = projectEntity.IsSimulation;
            }

            return result;
        }
    }
}
