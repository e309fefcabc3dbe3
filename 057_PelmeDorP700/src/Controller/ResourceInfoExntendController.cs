/*
 * Exposes create, read, update and delete operations for resource extension info under
 * /Resource/Extend, plus a hardware version update. Each request's parameter goes straight to
 * ResourceInfoExtendService and its result comes straight back.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Resource/Extend")]
    public class ResourceInfoExntendController 
    {
        [AppResource("ResourceInfoExtendService")]
        public IResourceInfoExtendService ExtendService;


        [AppUri("AddInfo")]
        public string AddInfo([AppParameter] JToken param)
        {
            return ExtendService.AddInfo(param);
        }

        [AppUri("UpdateInfo")]
        public void UpdateInfo([AppParameter] JToken param)
        {
            ExtendService.UpdateInfo(param);
        }
        [AppUri("DeleteInfo")]
        public void DeleteInfo([AppParameter] string param)
        {
            ExtendService.DeleteInfo(param);
        }
        [AppUri("UpdateHardwareVersion")]
        public void UpdateHardwareVersion([AppParameter] JToken param)
        {
            ExtendService.UpdateHardwareVersion(param);
        }

        [AppUri("GetInfo")]
        public JToken GetInfo()
        {
            return ExtendService.GetInfo();
        }
    }
}
