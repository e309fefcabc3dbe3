/*
 * Maps the "/LOC" routes AddLOC, DeleteLOC, GetLOC and GetLOCByParentId onto the controller
 * service without extra logic. AddLOC returns the service's string result and DeleteLOC returns
 * nothing. Both getters take a string parameter and return the service's token as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/LOC")]
    public class LOCController
    {
        [AppResource("LOCService")]
        public ILOCService LOCService;

        [AppUri("AddLOC")]
        public string AddLOC([AppParameter] JToken param)
        {
            return LOCService.AddLOC(param);
        }


        [AppUri("DeleteLOC")]
        public void DeleteLOC([AppParameter] string param)
        {
            LOCService.DeleteLOC(param);
        }


        [AppUri("GetLOC")]
        public JToken GetLOC([AppParameter] string param)
        {
            return LOCService.GetLOC(param);
        }


        [AppUri("GetLOCByParentId")]
        public JToken GetLOCByParentId([AppParameter] string param)
        {
            return LOCService.GetLOCByParentId(param);
        }
    }

}
