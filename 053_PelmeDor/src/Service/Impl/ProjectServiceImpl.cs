/*
 * Reads and writes project rows through ProjectDbContext. AddProject turns the JSON into an
 * entity, inserts it and returns its new id. GetProject returns the stored row as a JObject, or
 * null when SelectOneByWhere finds none.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Dao;
using PelmeDor.Entity;

namespace PelmeDor.Service.Impl
{
    [AppService(Name = "ProjectService", Type = typeof(IProjectService))]
    public class ProjectServiceImpl : IProjectService
    {
        [AppResource("ProjectDbContext")]
        public ProjectDbContext ProjectDbContext;

        public string AddProject(JToken param)
        {
            string projectId = null;
            var projectEntity = param.ToObject<ProjectEntity>();
            // Any Id supplied in the JSON is overwritten, so callers cannot choose the key.
            projectId = Guid.NewGuid().ToString();
            projectEntity.Id = projectId;
            ProjectDbContext.Add(projectEntity);
            return projectId;
        }

        public JToken GetProject()
        {
            JToken projectJToken = null;
            // The condition 1 = 1 matches every row, so with several rows the one returned depends
            // on SelectOneByWhere.
            var projectEntity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (projectEntity != null)
            {
                projectJToken = JObject.FromObject(projectEntity);
            }
            return projectJToken;
        }
    }
}
