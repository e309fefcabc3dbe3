/*
 * Routes assignment requests to the injected IGSDAssignService. Each AppUri method passes its
 * AppParameter argument straight through and returns the service result unchanged. Nothing is
 * validated, converted or caught here, so null input reaches the service and service exceptions
 * reach the caller as they are.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD")]
    public class GSDAssignController
    {

        [AppResource("Project.GSDAssignService")]
        public IGSDAssignService AssignService;

        [AppUri("AddAssign")]
        public string AddAssign([AppParameter]JToken param)
        {
            return this.AssignService.AddAssign(param);
        }

        [AppUri("GetAssignList")]
        public JArray GetAssignList([AppParameter]string param)
        {
            return this.AssignService.GetAssignList(param);
        }

        [AppUri("GetAssignByContent")]
        public JToken GetAssignByContent([AppParameter]JToken param)
        {
            return this.AssignService.GetAssignByContent(param);
        }

        /// <summary>
        /// Both deletions take a string and return nothing, so the caller gets no count or
        /// confirmation back.
        /// </summary>
        [AppUri("DeleteAssignList")]
        public void DeleteAssignList([AppParameter]string param)
        {
            this.AssignService.DeleteAssignList(param);
        }

        [AppUri("DeleteAssign")]
        public void DeleteAssign([AppParameter]string param)
        {
            this.AssignService.DeleteAssign(param);
        }
    }
}
