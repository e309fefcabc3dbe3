using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// The separate "/CALVOMEX/Observer" prefix keeps this UpdateGroup apart from the group UpdateGroup
    /// under "/CALVOMEX".
    /// </summary>
    [AppController("/CALVOMEX/Observer")]
    public class PresentationGlobalGroupObserverController
    {
        /// <summary>
        /// Resolved by name, which has to match the observer service registration.
        /// </summary>
        [AppResource("PresentationGlobalGroupObserverService")]
        public IPresentationGlobalGroupObserverService GroupService;

        [AppUri("UpdateGroup")]
        public void UpdateGroup([AppParameter] JToken param)
        {
            GroupService.UpdateGroup(param);
        }
    }
}
