/*
 * Maps the /Project URIs Add, Get, UpdateSplitterDistance and GetSplitterDistance one-to-one onto
 * ProjectService and returns its results unchanged. These are a new id, the stored project as
 * JSON, and the saved splitter width, which is 200 when no project exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Service;

namespace PelmeDor.Simulation.Controller {
	/// <summary>
	/// 项目控制器
	/// </summary>
	[AppController("/Project")]
	public class ProjectController {

		[AppResource("ProjectService")]
		public IProjectService ProjectService;



		[AppUri("Add")]
		public string AddProject([AppParameter]JToken param) {

			return ProjectService.AddProject(param);
		}

		[AppUri("Get")]
		public JToken GetProject() {

			return ProjectService.GetProject();
		}

		[AppUri("UpdateSplitterDistance")]
		public void UpdateSplitterDistance([AppParameter]int param) {

			ProjectService.UpdateSplitterDistance(param);
		}

		[AppUri("GetSplitterDistance")]
		public int GetSplitterDistance() {

			return ProjectService.GetSplitterDistance();
		}
	}
}
