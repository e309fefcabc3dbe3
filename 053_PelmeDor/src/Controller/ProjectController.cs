/*
 * Maps /Project/Add and /Project/Get onto the injected ProjectService. Add passes the request's
 * JSON through unchanged and returns the new id; Get returns the stored project.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Service;

namespace PelmeDor.Controller
{
    [AppController("/Project")]
    public class ProjectController
    {
        [AppResource("ProjectService")]
        public IProjectService ProjectService;

        [AppUri("Add")]
        public string AddProject([AppParameter] JToken param)
        {
            return ProjectService.AddProject(param);
        }

        [AppUri("Get")]
        public JToken GetProject()
        {
            return ProjectService.GetProject();
        }
    }
}
