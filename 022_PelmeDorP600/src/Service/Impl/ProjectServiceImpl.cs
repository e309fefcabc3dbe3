/*
 * Reads and updates the project record through ProjectDbContext and IProjectMapper. Each getter
 * fetches a row with the always-true clause 1 = 1 and takes whatever row SelectOneByWhere returns.
 * When there is no row, each falls back to a fixed default: null for the project and the hardware
 * version, 200 for the splitter distance and false for simulation.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;
using System;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "ProjectService", Type = typeof(IProjectService))]
    public class ProjectServiceImpl : IProjectService
    {

        [AppResource("ProjectDbContext")]
        public ProjectDbContext ProjectDbContext;

        [AppResource("ProjectMapper")]
        public IProjectMapper ProjectMapper;

        /// <summary>
        /// The new row gets a fresh GUID as Id, overriding any Id sent in the JSON, and that GUID
        /// is returned.
        /// </summary>
        public string AddProject(JToken param)
        {
            string projectId = null;
            ProjectEntity entity = param.ToObject<ProjectEntity>();
            projectId = Guid.NewGuid().ToString();
            entity.Id = projectId;
            ProjectDbContext.Add(entity);
            return projectId;
        }

        public JToken GetProject()
        {
            JToken jProject = null;
            ProjectEntity project = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (project != null)
            {
                jProject = JObject.FromObject(project);
            }
            return jProject;
        }

        public void UpdateSplitterDistance(int param)
        {
            ProjectMapper.UpdateSplitterDistance(param);
        }

        public int GetSplitterDistance()
        {
            // 200 is returned when no project row exists yet.
            int distance = 200;
            ProjectEntity project = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (project != null)
            {
                distance = project.SplitterDistance;
            }
            return distance;
        }

        public bool IsSimulation()
        {
            bool simulation = false;
            ProjectEntity project = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (project != null)
            {
                simulation = project.IsSimulation;
            }
            return simulation;
        }

        /// <summary>
        /// The string is passed on as it is; GetHardwareVersion later returns whatever was stored.
        /// </summary>
        public void UpdateHardwareVersion(string param)
        {
            ProjectMapper.UpdateHardwareVersion(param);
        }

        public string GetHardwareVersion()
        {
            string version = null;
            ProjectEntity project = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (project != null)
            {
                version = project.HardwareVersion;
            }
            return version;
        }

    }

}
