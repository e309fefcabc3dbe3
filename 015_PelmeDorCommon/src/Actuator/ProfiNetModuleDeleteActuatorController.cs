/*
 * Routes DeleteModule under /Actuator/ProfiNet to the injected module service without returning a
 * value. It also defines the waiting form that ProfiNetModuleDeleteActuatorImpl shows while the
 * delete request runs.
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
    public class ProfiNetModuleDeleteActuatorController
    {
        [AppResource("ProfiNetModuleDeleteActuator")]
        public IProfiNetModuleDeleteActuator ModuleService;

        [AppUri("DeleteModule")]
        public void DeleteModule([AppParameter] String param)
        {
            ModuleService.DeleteModule(param);
        }
    }

    public class ProfiNetModuleDeleteTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// Translates the ${ProfiNet.Actuator.DeleteModule} key and sets it as the prompt while
        /// layout is suspended. ResumeLayout(true) then applies the pending layout once.
        /// </summary>
        public ProfiNetModuleDeleteTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.DeleteModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }

}
