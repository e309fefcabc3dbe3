/*
 * Routes AddModule under /Actuator/ProfiNet/Sub to the injected sub-module service and returns its
 * string result. It also defines the matching waiting form, which is kept apart from the top-level
 * AddModule only by the /Sub path.
 */
using System;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/ProfiNet/Sub")]
    public class ProfiNetSubModuleAddActuatorController
    {
        [AppResource("ProfiNetSubModuleAddActuator")]
        public IProfiNetSubModuleAddActuator ModuleService;

        [AppUri("AddModule")]
        public string AddModule([AppParameter] JToken param)
        {
            return ModuleService.AddModule(param);
        }
    }

    public class ProfiNetSubModuleAddTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// Translates ${ProfiNet.Actuator.Sub.AddModule} into the prompt while layout is suspended,
        /// so ResumeLayout(true) lays the form out once.
        /// </summary>
        public ProfiNetSubModuleAddTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Sub.AddModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
