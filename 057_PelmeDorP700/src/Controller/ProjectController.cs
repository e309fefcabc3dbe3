/*
 * Exposes project operations under the /Project route: adding and reading the project, storing and
 * reading the splitter distance, and querying simulation mode. Each operation passes its parameter
 * and result unchanged to the injected ProjectService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Project")]
    public class ProjectController
    {
        [AppResource("ProjectService")]
        public IProjectService ProjectService;

        [AppUri("AddProject")]
        public string AddProject([AppParameter]JToken param)
        {
            return ProjectService.AddProject(param);
        }

        [AppUri("GetProject")]
        public JToken GetProject()
        {
            return ProjectService.GetProject();
        }

        [AppUri("UpdateSplitterDistance")]
        public void UpdateSplitterDistance([AppParameter] int param)
        {
            this.ProjectService.UpdateSplitterDistance(param);
        }
        [AppUri("GetSplitterDistance")]
        public int GetSplitterDistance()
        {
            return this.ProjectService.GetSplitterDistance();
        }

        [AppUri( "IsSimulation")]
        public bool IsSimulation()
        {
            return ProjectService.IsSimulation();
        }
    }
}
