/*
 * Returns a GSD file's JSON content for a name string, taken unchanged from
 * IGSDFileHardwareService. It sits under the same controller path as GSDFileAHardwareController.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Hardware/Project/GSD")]
    public class GSDFileHardwareController
    {

        [AppResource("Project.GSDFileHardwareService")]
        public IGSDFileHardwareService FileSerivce;

        [AppUri("GetFileByName")]
        public JToken GetFileByName([AppParameter]string param)
        {
            return this.FileSerivce.GetFileByName(param);
        }
    }
}
