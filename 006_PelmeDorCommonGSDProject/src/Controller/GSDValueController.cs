/*
 * Forwards GSD value requests to IGSDValueService and returns its results unchanged. Adding
 * returns the service's string. Reads by id and deletion take a string, and lookup by GSD id takes
 * a JSON token.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    [AppController("/Project/GSD")]
    public class GSDValueController
    {

        /// <summary>
        /// Injected from the "Project.GSDValueService" resource. This controller shares the
        /// "/Project/GSD" controller path with GSDAssignController, whose AppUri names differ.
        /// </summary>
        [AppResource("Project.GSDValueService")]
        public IGSDValueService ValueService;

        [AppUri("AddValue")]
        public string AddValue([AppParameter]JToken param)
        {
            return this.ValueService.AddValue(param);
        }

        [AppUri("GetValueList")]
        public JArray GetValueList([AppParameter]string param)
        {
            return this.ValueService.GetValueList(param);
        }

        [AppUri("GetValue")]
        public JToken GetValue([AppParameter]string param)
        {
            return this.ValueService.GetValue(param);
        }

        [AppUri("GetValueByGSDId")]
        public JToken GetValueByGSDId([AppParameter]JToken param)
        {
            return this.ValueService.GetValueByGSDId(param);
        }

        [AppUri("DeleteValue")]
        public void DeleteValue([AppParameter]string param)
        {
            this.ValueService.DeleteValue(param);
        }
    }
}
