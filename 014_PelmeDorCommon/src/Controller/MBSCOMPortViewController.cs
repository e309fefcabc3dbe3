/*
 * Provides COM port lookups for views by forwarding each request to PortService. It can return a
 * list selected by a string, a list selected by port type name, or a single port found by path.
 * The last two take a JToken, so their input is structured rather than a plain string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSCOMPortViewController
    /// </summary>
    [AppController("/View/MBS/COM")]
    public class MBSCOMPortViewController
    {
        /// <summary>
        /// PortService
        /// </summary>
        [AppResource("MBSCOMPortViewService")]
        public IMBSCOMPortViewService PortService;

        /// <summary>
        /// GetPortList
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JArray</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            // Same method name as the config controller's GetPortList, but it sits under
            // "/View/MBS/COM" and is backed by IMBSCOMPortViewService instead.
            return PortService.GetPortList(param);
        }

        /// <summary>
        /// GetPortListByPortTypeName
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JArray</returns>
        [AppUri("GetPortListByPortTypeName")]
        public JArray GetPortListByPortTypeName([AppParameter]JToken param)
        {
            return PortService.GetPortListByPortTypeName(param);
        }

        /// <summary>
        /// GetPortByPath
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetPortByPath")]
        public JToken GetPortByPath([AppParameter]JToken param)
        {
            // Returns one JToken rather than a JArray; what comes back for an unknown path is
            // decided by the service.
            return PortService.GetPortByPath(param);
        }
    }
}
