/*
 * Manages protocol data tied to a parent id under "/MBS" by delegating to ProtocolService. Adding
 * takes a JToken and returns a string. Update takes a JToken, while delete and get take the parent
 * id as a string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSProtocolController
    /// </summary>
    [AppController("/MBS")]
    public class MBSProtocolController
    {
        /// <summary>
        /// ProtocolService
        /// </summary>
        [AppResource("MBSProtocolService")]
        public IMBSProtocolService ProtocolService;

        /// <summary>
        /// AddProtocol
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>protocol id</returns>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            // The service's string is returned unchanged, and the controller does not check for
            // duplicates.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// UpdateProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateProtocolByParentId")]
        public void UpdateProtocolByParentId([AppParameter]JToken param)
        {
            // With a single JToken parameter, the parent id and the new values both have to be
            // carried inside that token.
            ProtocolService.UpdateProtocolByParentId(param);
        }

        /// <summary>
        /// DeleteProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter]string param)
        {
            // The id string reaches the service unchecked, so empty or unknown ids are left to it.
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
            // Returns the service's JToken for that parent id as is.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
