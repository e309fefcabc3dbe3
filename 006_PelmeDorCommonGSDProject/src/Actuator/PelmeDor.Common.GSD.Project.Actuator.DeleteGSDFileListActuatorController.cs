/*
 * Maps DeleteFileList under the /Actuator/Project/GSD controller route, passing the bound JSON
 * array to the delete actuator and returning its result, which may be null.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    [AppController("/Actuator/Project/GSD")]
    public class DeleteGSDFileListActuatorController
    {
        [AppResource("Project.DeleteGSDFileListActuator")]
        public IDeleteGSDFileListActuator FileService;
        
        [AppUri("DeleteFileList")]
        public JArray DeleteFileList([AppParameter] JArray param)
        {
            return FileService.DeleteFileList(param);
        }
    }
}
