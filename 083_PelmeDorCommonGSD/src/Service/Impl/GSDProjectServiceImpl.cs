/*
 * Adds GSD project records and reads one back through the injected database context; each new
 * record gets a fresh GUID as its Id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDProjectService", Type = typeof(IGSDProjectService))]
    public class GSDProjectServiceImpl : IGSDProjectService
    {
        [AppResource("GSDProjectDbContext")]
        public GSDProjectDbContext ProjectDbContext;

        public string AddProject(JToken param)
        {
            String rollback = null;

            GSDProjectEntity entity = param.ToObject<GSDProjectEntity>();
            rollback = Guid.NewGuid().ToString();
            entity.Id = rollback;
            ProjectDbContext.Add(entity);

            return rollback;
        }

        public JToken GetProject()
        {
            JToken view = null;

            // The always-true clause puts no filter on the query, so whichever single record
            // SelectOneByWhere yields is returned, or null when it yields none.
            GSDProjectEntity entity = ProjectDbContext.SelectOneByWhere("1 = 1");
            if (entity != null)
            {
                view = JObject.FromObject(entity);
            }

            return view;
        }
    }
}
