/*
 * Stores and reads projects through ProjectDbContext, converting between JToken and ProjectEntity
 * in both directions.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.Dao;
using ValriNia.Entity;

namespace ValriNia.Service.Impl
{
    [AppServiceAttribute(Name = "ProjectService", Type = typeof(IProjectService))]
    public class ProjectServiceImpl : IProjectService
    {
        [AppResource("ProjectDbContext")]
        public ProjectDbContext ProjectDbContext = null;

        public string AddProject(JToken param)
        {
            String id = null;

            ProjectEntity entity = param.ToObject<ProjectEntity>();
            // Any Id in the incoming JToken is overwritten with a new GUID string, which is also
            // the return value.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            ProjectDbContext.Add(entity);

            return id;
        }

        public JToken GetProject()
        {
            JToken result = null;

            // The where clause "1 = 1" matches every row, so any stored project may come back;
            // with no rows, the result stays null.
            ProjectEntity entity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }
    }
}
