/*
 * Exposes project records through two routes that hand off to the project service. One adds from a
 * JSON token and returns the service's string, and the other takes no parameter and returns the
 * service's JToken.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD")]
    public class GSDProjectController
    {
        [AppResource("Project.GSDProjectService")]
        public Service.IGSDProjectService ProjectService;

        [AppUri("AddProject")]
        public String AddProject([AppParameter] JToken param)
        {
            return ProjectService.AddProject(param);
        }

        [AppUri("GetProject")]
        public JToken GetProject()
        {
            return ProjectService.GetProject();
        }

    }

}
