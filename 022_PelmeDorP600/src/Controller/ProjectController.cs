/*
 * Exposes project-level operations on the controller registered under "/Project" by forwarding
 * each call to an IProjectService. These cover creating and reading the project, storing and
 * reading an integer splitter distance, a simulation flag, and the hardware version string. The
 * controller adds no logic, so any rules on these values live in the service.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/Project")]
    public class ProjectController
    {
        /// <summary>
        /// This field is never assigned here. It must be supplied under the resource name
        /// "ProjectService" before any call, or each method throws NullReferenceException.
        /// </summary>
        [AppResource("ProjectService")]
        public IProjectService ProjectService;

        [AppUri("AddProject")]
        public string AddProject([AppParameter]JToken param)
        {
            return this.ProjectService.AddProject(param);
        }

        [AppUri("GetProject")]
        public JToken GetProject()
        {
            return this.ProjectService.GetProject();
        }

        /// <summary>
        /// This entry takes a plain int rather than JSON. No range is checked at this point, so
        /// zero or negative values reach the service unchanged.
        /// </summary>
        [AppUri("UpdateSplitterDistance")]
        public void UpdateSplitterDistance([AppParameter]int param)
        {
            this.ProjectService.UpdateSplitterDistance(param);
        }

        [AppUri("GetSplitterDistance")]
        public int GetSplitterDistance()
        {
            return this.ProjectService.GetSplitterDistance();
        }

        /// <summary>
        /// Reports the flag as the service gives it. This controller has no way to set it.
        /// </summary>
        [AppUri("IsSimulation")]
        public bool IsSimulation()
        {
            return this.ProjectService.IsSimulation();
        }

        [AppUri("UpdateHardwareVersion")]
        public void UpdateHardwareVersion([AppParameter] string param)
        {
            this.ProjectService.UpdateHardwareVersion(param);
        }

        [AppUri("GetHardwareVersion")]
        public string GetHardwareVersion()
        {
            return this.ProjectService.GetHardwareVersion();
        }
    }
}
