/*
 * Manages TCP protocol data under "/MBS/TCP" through IMBSTCPProtocolService. It mirrors the RTU
 * protocol controller method for method, but under its own path and with its own service. Every
 * call is forwarded unchanged.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSTCPProtocolController
    /// </summary>
    [AppController("/MBS/TCP")]
    public class MBSTCPProtocolController
    {
        /// <summary>
        /// ProtocolService
        /// </summary>
        [AppResource("MBSTCPProtocolService")]
        public IMBSTCPProtocolService ProtocolService;

        /// <summary>
        /// AddProtocol
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>protocol id</returns>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            // The JToken goes to the service, and its string is returned without change.
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// UpdateProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateProtocolByParentId")]
        public void UpdateProtocolByParentId([AppParameter]JToken param)
        {
            // With one JToken parameter, the parent id and the new values must both travel inside
            // the token.
            ProtocolService.UpdateProtocolByParentId(param);
        }

        /// <summary>
        /// DeleteProtocolByParentId
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter]string param)
        {
            // The parent id string is forwarded unchecked, so empty or unknown ids are left to the
            // service.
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
            // Returns the service's JToken unchanged.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
