/*
 * Maps /Project/Add and /Project/Get onto IProjectService; these are the same paths
 * DataLinkProjectServiceImpl requests. Add passes its JToken through and returns the service's id
 * string, and Get returns the service's JToken as is.
 */
using System;
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using ValriNia.Service;

namespace ValriNia.Controller
{
    [AppController("/Project")]
    public class ProjectController
    {
        [AppResource("ProjectService")]
        public IProjectService ProjectService = null;

        [AppUri("Add")]
        public String AddProject([AppParameter]JToken param)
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
