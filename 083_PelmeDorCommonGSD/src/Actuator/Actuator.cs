/*
 * Exposes three GSD file-list operations under the /Actuator/GSD route and defines the waiting
 * pages shown while they run. Each controller forwards its parameter unchanged to an injected
 * actuator service and returns that service's JToken result. The controllers hold no logic of
 * their own. Each actuator implementation builds the matching task page through its task's UI
 * worker, and the page's constructor sets a translated prompt.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin;
using TorvoLin.Common.TATK;
using Newtonsoft.Json;

namespace PelmeDor.Common.GSD.Actuator
{
    [AppController("/Actuator/GSD")]
    public class AddGSDFileListActuatorController
    {
        /// <summary>
        /// The resource name must equal the Name in the implementation's AppService attribute. The
        /// field stays null until the framework injects it, so calling AddFileList before injection
        /// dereferences null.
        /// </summary>
        [AppResource("AddGSDFileListActuator")]
        public IAddGSDFileListActuator FileService = null;

        [AppUri("AddFileList")]
        public Newtonsoft.Json.Linq.JToken AddFileList([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            return this.FileService.AddFileList(param);
        }
    }
}

namespace PelmeDor.Common.GSD.Actuator
{
    [AppController("/Actuator/GSD")]
    public class DeleteGSDFileListActuatorController
    {
        [AppResource("DeleteGSDFileListActuator")]
        public IDeleteGSDFileListActuator FileService = null;

        [AppUri("DeleteFileList")]
        public Newtonsoft.Json.Linq.JToken DeleteFileList([AppParameter] Newtonsoft.Json.Linq.JToken param)
        {
            return this.FileService.DeleteFileList(param);
        }
    }
}

namespace PelmeDor.Common.GSD.Actuator
{
    [AppController("/Actuator/GSD")]
    public class GetGSDFileListActuatorController
    {
        [AppResource("GetGSDFileListActuator")]
        public IGetGSDFileListActuator FileService = null;

        /// <summary>
        /// Unlike add and delete, this endpoint takes its parameter as a plain string, which is
        /// passed on to the hardware scanner request.
        /// </summary>
        [AppUri("GetFileList")]
        public Newtonsoft.Json.Linq.JToken GetFileList([AppParameter] string param)
        {
            return this.FileService.GetFileList(param);
        }
    }
}

namespace PelmeDor.Common.GSD.Actuator
{
    public class AddGSDFileListTaskPage : WaitingBoxForm
    {
        public AddGSDFileListTaskPage()
        {
            // Layout is suspended while Prompt is assigned, so the form lays out once, on
            // ResumeLayout(true), with the translated text.
            this.SuspendLayout();
            var content = TATKConfiguration.LanguageHelper.Translate("${GSD.Actuator.AddFileList}");
            this.Prompt = content;
            this.ResumeLayout(true);
        }
    }
}

namespace PelmeDor.Common.GSD.Actuator
{
    public class DeleteGSDFileListTaskPage : WaitingBoxForm
    {
        public DeleteGSDFileListTaskPage()
        {
            this.SuspendLayout();
            var content = TATKConfiguration.LanguageHelper.Translate("${GSD.Actuator.DeleteFileList}");
            this.Prompt = content;
            this.ResumeLayout(true);
        }
    }
}

namespace PelmeDor.Common.GSD.Actuator
{
    public class GetGSDFileListTaskPage : WaitingBoxForm
    {
        public GetGSDFileListTaskPage()
        {
            this.SuspendLayout();
            var content = TATKConfiguration.LanguageHelper.Translate("${GSD.Actuator.GetFileList}");
            this.Prompt = content;
            this.ResumeLayout(true);
        }
    }
}
