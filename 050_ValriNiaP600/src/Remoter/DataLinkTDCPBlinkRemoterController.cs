/*
 * Routes a blink request to the injected remoter under "/Remoter/TDCP".
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// The route is given through the named Name property, while most other controllers here pass
    /// it positionally.
    /// </summary>
    [AppController(Name = "/Remoter/TDCP")]
    public class DataLinkTDCPBlinkRemoterController
    {
        [AppResource("DataLinkTDCPBlinkRemoter")]
        public IDataLinkTDCPBlinkRemoter BlinkRemoter;
        /// <summary>
        /// Passes the JSON parameter on unchanged and returns nothing; BlinkRemoter must be set
        /// before the call.
        /// </summary>
        [AppUri("Blink")]
        public void Blink([AppParameter]JToken param)
        {
            BlinkRemoter.Blink(param);
        }
    }
    
}
