/*
 * Routes UpdateModule under /Actuator/ProfiNet/Sub to the injected sub-module service without
 * returning a value. It also defines the waiting form for sub-module updates, which differs from
 * the top-level one only in path and language key.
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
    public class ProfiNetSubModuleUpdateActuatorController
    {
        [AppResource("ProfiNetSubModuleUpdateActuator")]
        public IProfiNetSubModuleUpdateActuator ModuleService;

        [AppUri("UpdateModule")]
        public void UpdateModule([AppParameter] JToken param)
        {
            ModuleService.UpdateModule(param);
        }
    }

    public class ProfiNetSubModuleUpdateTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// The prompt is translated from ${ProfiNet.Actuator.Sub.UpdateModule} and set while layout
        /// is suspended. ResumeLayout(true) then runs the pending layout.
        /// </summary>
        public ProfiNetSubModuleUpdateTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Sub.UpdateModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
