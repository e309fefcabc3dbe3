/*
 * Routes DeleteModule under /Actuator/ProfiNet/Sub to the injected sub-module service with no
 * return value. It also defines the waiting form for sub-module deletion, and it shares the AppUri
 * name with the top-level delete controller.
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
    public class ProfiNetSubModuleDeleteActuatorController
    {
        [AppResource("ProfiNetSubModuleDeleteActuator")]
        public IProfiNetSubModuleDeleteActuator ModuleService;

        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter] String param)
        {
            ModuleService.DeleteModule(param);
        }
    }

    public class ProfiNetSubModuleDeleteTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// The prompt comes from the ${ProfiNet.Actuator.Sub.DeleteModule} key. Setting it inside
        /// SuspendLayout and ResumeLayout(true) makes the form lay out once.
        /// </summary>
        public ProfiNetSubModuleDeleteTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Sub.DeleteModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }

}
