/*
 * Relays output records between routed calls and the output service. It returns the service's
 * results unchanged and adds no validation or state.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// Other controllers in this document use this same path, and all their URI names differ from
    /// the output routes.
    /// </summary>
    [AppController("/Project/GSD")]
    public class GSDOutputController
    {
        [AppResource("Project.GSDOutputService")]
        public Service.IGSDOutputService OutputService;

        [AppUri("AddOutput")]
        public String AddOutput([AppParameter] JToken param)
        {
            return OutputService.AddOutput(param);
        }

        [AppUri("GetOutput")]
        public JToken GetOutput([AppParameter] string param)
        {
            return OutputService.GetOutput(param);
        }

        /// <summary>
        /// This route takes a string like GetOutput but returns a JToken rather than a JArray, so
        /// any JSON shape the service returns reaches the caller.
        /// </summary>
        [AppUri("GetOutputByParentId")]
        public JToken GetOutputByParentId([AppParameter] string param)
        {
            return OutputService.GetOutputByParentId(param);
        }

        [AppUri("DeleteOutput")]
        public void DeleteOutput([AppParameter] string param)
        {
            OutputService.DeleteOutput(param);
        }

    }
}
