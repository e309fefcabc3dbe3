/*
 * Relays input records between routed calls and the input service. It gives back the service's
 * results as they are and holds no state of its own.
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
    /// Several other controllers in this document declare this same path, and their URI names all
    /// differ. A new route here needs a name none of them use.
    /// </summary>
    [AppController("/Project/GSD")]
    public class GSDInputController
    {
        [AppResource("Project.GSDInputService")]
        public Service.IGSDInputService InputService;

        [AppUri("AddInput")]
        public String AddInput([AppParameter] JToken param)
        {
            return InputService.AddInput(param);
        }

        [AppUri("GetInput")]
        public JToken GetInput([AppParameter] string param)
        {
            return InputService.GetInput(param);
        }

        [AppUri("GetInputByParentId")]
        public JToken GetInputByParentId([AppParameter] string param)
        {
            return InputService.GetInputByParentId(param);
        }

        [AppUri("DeleteInput")]
        public void DeleteInput([AppParameter] string param)
        {
            InputService.DeleteInput(param);
        }

    }

}
