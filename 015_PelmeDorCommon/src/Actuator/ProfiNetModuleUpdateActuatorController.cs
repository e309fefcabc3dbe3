/*
 * Routes UpdateModule under /Actuator/ProfiNet to the injected module service without returning a
 * value. It also defines a waiting form whose prompt comes from the
 * ${ProfiNet.Actuator.UpdateModule} language key.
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
    [AppController("/Actuator/ProfiNet")]
    public class ProfiNetModuleUpdateActuatorController
    {
        [AppResource("ProfiNetModuleUpdateActuator")]
        public IProfiNetModuleUpdateActuator ModuleService;

        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter] JToken param)
        {
            ModuleService.UpdateModule(param);
        }
    }

    public class ProfiNetModuleUpdateTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// Layout is suspended while Prompt changes, and ResumeLayout(true) then performs the
        /// pending layout in a single pass.
        /// </summary>
        public ProfiNetModuleUpdateTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.UpdateModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
