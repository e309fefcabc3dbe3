/*
 * Routes /Business/LOC requests to three separate business services: adding by name goes to the
 * data link service, deletion to the transport service and reading to the presentation service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Business routes of the loop controllers: each runs its service in one transaction.
    /// </summary>
    [AppController("/Business/LOC")]
    public class LOCBusinessController
    {
        [AppResource("DataLinkLOCBusinessService")]
        public IDataLinkLOCBusinessService DataLinkLOCBusinessService;

        [AppResource("TransportLOCBusinessService")]
        public ITransportLOCBusinessService TransportLOCBusinessService;

        [AppResource("PresentationLOCBusinessService")]
        public IPresentationLOCBusinessService PresentationLOCBusinessService;

        /// <summary>
        /// Returns the string AddLOCByName gives back, unchanged.
        /// </summary>
        [AppUri("AddLOCByName")]
        public string AddLOCByName([AppParameter]JToken param)
        {
            return DataLinkLOCBusinessService.AddLOCByName(param);
        }

        /// <summary>
        /// The delete and get routes take a plain string parameter rather than a JSON token.
        /// </summary>
        [AppUri("DeleteLOC")]
        public void DeleteLOC([AppParameter]string param)
        {
            TransportLOCBusinessService.DeleteLOC(param);
        }

        [AppUri("GetLOC")]
        public JToken GetLOC([AppParameter]string param)
        {
            return PresentationLOCBusinessService.GetLOC(param);
        }
    }
}
