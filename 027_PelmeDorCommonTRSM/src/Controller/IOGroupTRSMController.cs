/*
 * Routes requests under /TRSM/IO straight to the injected group service. Each endpoint passes its
 * request parameter through unchanged, and only the lookup endpoint returns a value. The
 * controller keeps no state and adds no checks, so validation, errors and storage all rest with
 * the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace PelmeDor.Common.TRSM.Controller
{
    [AppController("/TRSM/IO")]
    public class IOGroupTRSMController
    {

        [AppResource("TransportTRSMIOGroupService")]
        public PelmeDor.Common.TRSM.Service.ITransportTRSMIOGroupService GroupService;

        [AppUri("AddGroup")]
        public void AddGroup([AppParameter] JToken param)
        {
            GroupService.AddGroup(param);
        }

        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter]JToken param)
        {
            GroupService.UpdateGroup(param);
        }

        [AppUri("DeleteGroup")]
        public void DeleteGroup([AppParameter] string param)
        {
            GroupService.DeleteGroup(param);
        }

        [AppUri("DeleteGroupList")]
        public void DeleteGroupList()
        {
            GroupService.DeleteGroupList();

        }

        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter] string param)
        {
            return GroupService.GetGroup(param);
        }

    }


}
