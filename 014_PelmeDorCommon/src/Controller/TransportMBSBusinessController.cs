/*
 * Maps two URIs under /Business/MBS, Enable and Disable, onto the matching transport service
 * calls, each taking the same string parameter and returning nothing.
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
    public class TransportMBSBusinessController
    {
        [AppResource("TransportMBSBusinessService")]
        public ITransportMBSBusinessService MBSService;
        
        /// <summary>
        /// The URI name, Enable, differs from the method name EnableMBS; the same holds for Disable
        /// below.
        /// </summary>
        [AppUri("Enable")]
        public void EnableMBS([AppParameter()] string param)
        {
            MBSService.EnableMBS(param);
        }
        
        [AppUri("Disable")]
        public void DisableMBS([AppParameter()] string param)
        {
            MBSService.DisableMBS(param);
        }
        
    }
}
