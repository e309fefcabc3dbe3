/*
 * Contract for creating and reading the project record and for saving or reading its splitter
 * distance.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Simulation.Service {
	/// <summary>
	/// 项目管理服务
	/// </summary>
	public interface IProjectService {

		string AddProject(JToken param);

		JToken GetProject();

		void UpdateSplitterDistance(int param);

		int GetSplitterDistance();
	}
}
