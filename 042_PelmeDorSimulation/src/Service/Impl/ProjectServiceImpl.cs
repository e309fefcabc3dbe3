/*
 * Stores and reads the project record through ProjectDbContext and updates the splitter distance
 * through ProjectMapper. Both reads take whatever single row comes back for an always-true
 * condition.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Entity;
using PelmeDor.Simulation.Dao;

namespace PelmeDor.Simulation.Service.Impl {
	/// <summary>
	/// 项目管理服务实现
	/// </summary>
	[AppService(Name = "ProjectService", Type = typeof(IProjectService))]
	public class ProjectServiceImpl : IProjectService {


		[AppResource("ProjectDbContext")]
		public ProjectDbContext ProjectDbContext;

		[AppResource("ProjectMapper")]
		public IProjectMapper ProjectMapper;



		public string AddProject(JToken param) {
			string id = null;

			ProjectEntity entity = param.ToObject<ProjectEntity>();

			// A fresh GUID string replaces any Id in the incoming JSON and is returned to the
			// caller.
			id = Guid.NewGuid().ToString();
			entity.Id = id;

			ProjectDbContext.Add(entity);

			return id;
		}

		public JToken GetProject() {
			JToken result = null;

			ProjectEntity entity = ProjectDbContext.SelectOneByWhere("1 = 1");

			if (entity != null) {
				result = JObject.FromObject(entity);
			}

			return result;
		}

		public void UpdateSplitterDistance(int param) {

			ProjectMapper.UpdateSplitterDistance(param);

		}

		public int GetSplitterDistance() {

			// Default width when no project row exists; a stored SplitterDistance of 350, for
			// example, is returned instead of 200.
			int width = 200;

			ProjectEntity entity = ProjectDbContext.SelectOneByWhere("1 = 1");

			if (entity != null) {
				width = entity.SplitterDistance;
			}

			return width;
		}
	}
}
