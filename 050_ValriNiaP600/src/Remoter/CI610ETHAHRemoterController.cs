/*
 * Routes a GetETH request for a CI610 device to the injected remoter.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/CI610")]
    public class CI610ETHAHRemoterController
    {
        [AppResource("CI610ETHAHRemoter")]
        public ICI610ETHAHRemoter ETHService;

        /// <summary>
        /// Passes the string parameter on unchanged and returns the remoter's JSON as it is;
        /// ETHService must be assigned first.
        /// </summary>
        [AppUri("GetETH")]
        public JToken GetETH([AppParameter]string param)
        {
            return ETHService.GetETH(param);
        }
    }
}
