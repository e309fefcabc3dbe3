/*
 * Manages RTU protocol data under "/MBS/RTU" through IMBSRTUProtocolService. It uses the same four
 * method names as the general protocol controller, but under a different path and backed by a
 * different service.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSRTUProtocolController
    /// </summary>
    [AppController("/MBS/RTU")]
    public class MBSRTUProtocolController
    {
        /// <summary>
        /// ProtocolService
        /// </summary>
        [AppResource("MBSRTUProtocolService")]
        public IMBSRTUProtocolService ProtocolService;

        /// <summary>
        /// AddProtocol
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>protocol id</returns>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            // Adding passes the JToken on and returns the service's string unchanged.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// UpdateProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateProtocolByParentId")]
        public void UpdateProtocolByParentId([AppParameter]JToken param)
        {
            // The update has no separate id parameter, so the parent id has to be inside the
            // JToken.
            ProtocolService.UpdateProtocolByParentId(param);
        }

        /// <summary>
        /// DeleteProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter]string param)
        {
            // The parent id string goes to the service untouched; there is no check for empty or
            // unknown values here.
            ProtocolService.DeleteProtocolByParentId(param);
        }

        /// <summary>
        /// GetProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter]string param)
        {
            // The service's JToken is returned as is.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
