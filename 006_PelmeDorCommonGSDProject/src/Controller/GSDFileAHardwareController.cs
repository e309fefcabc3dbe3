/*
 * Answers a file-path lookup by name by delegating to IGSDFileAHardwareService. It shares the
 * "/Hardware/Project/GSD" controller path with GSDFileHardwareController but uses its own AppUri
 * name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Hardware/Project/GSD")]
    public class GSDFileAHardwareController
    {

        [AppResource("Project.GSDFileAHardwareService")]
        public IGSDFileAHardwareService FileSerivce;

        [AppUri("GetFilePathByName")]
        public string GetFilePathByName([AppParameter]string param)
        {
            return this.FileSerivce.GetFilePathByName(param);
        }
    }
}
