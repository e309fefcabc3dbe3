/*
 * Exposes LOC add, delete, get, list and count under '/LOC', passing each parameter unchanged to
 * LOCService. AddLOC returns the service's string result. LOCParentController also uses '/LOC' for
 * its hub operations, with different URI names.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/LOC")]
    public class LOCController
    {
        [AppResource("LOCService")]
        public ILOCService LOCService;

        [AppUri("AddLOC")]
        public string AddLOC([AppParameter]JToken param)
        {
            return LOCService.AddLOC(param);
        }

        [AppUri("DeleteLOC")]
        public void DeleteLOC([AppParameter]string param)
        {
            LOCService.DeleteLOC(param);
        }

        [AppUri("GetLOC")]
        public JToken GetLOC([AppParameter]string param)
        {
            return LOCService.GetLOC(param);
        }

        [AppUri("GetLOCList")]
        public JArray GetLOCList([AppParameter]string param)
        {
            return LOCService.GetLOCList(param);
        }
        /// <summary>
        /// The count comes straight from LOCService as an int, with no checks or conversion here.
        /// </summary>
        [AppUri("GetLOCCount")]
        public int GetLOCCount([AppParameter]string param)
        {
            return LOCService.GetLOCCount(param);
        }
    }
}
