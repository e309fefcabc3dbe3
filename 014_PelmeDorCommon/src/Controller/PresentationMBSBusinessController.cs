/*
 * Relays the JSON token sent to the UpdateMBS URI under /Business/MBS to the presentation service
 * and returns nothing; the token is not checked before it is passed on.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;
using PelmeDor.Common.XML;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MBS")]
    public class PresentationMBSBusinessController
    {
        [AppResource("PresentationMBSBusinessService")]
        public IPresentationMBSBusinessService MBSService;

        [AppUri("UpdateMBS")]
        public void UpdateMBS([AppParameter()] JToken param)
        {
            MBSService.UpdateMBS(param);
        }
    }
}
