/*
 * Maps GetUnusedFileList under the /Actuator/Project/GSD route with no input, returning the scan
 * actuator's JSON array, which may be null.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    [AppController("/Actuator/Project/GSD")]
    public class ScanGSDFileListActuatorController
    {
        [AppResource("Project.ScanGSDFileListActuator")]
        public IScanGSDFileListActuator FileService;
        
        [AppUri("GetUnusedFileList")]
        public JArray GetUnusedFileList()
        {
            return FileService.GetUnusedFileList();
        }
    }
}
