/*
 * Routes AddModule under /Actuator/ProfiNet to the injected module service and returns its string
 * result. It also defines the waiting form that ProfiNetModuleAddActuatorImpl shows while the add
 * request runs.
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
    public class ProfiNetModuleAddActuatorController
    {
        [AppResource("ProfiNetModuleAddActuator")]
        public IProfiNetModuleAddActuator ModuleService;

        [AppUri("AddModule")]
        public string AddModule([AppParameter] JToken param)
        {
            return ModuleService.AddModule(param);
        }
    }
    public class ProfiNetModuleAddTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// Sets the translated prompt between SuspendLayout and ResumeLayout(true), so any pending
        /// layout is carried out once, with the final text.
        /// </summary>
        public ProfiNetModuleAddTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.AddModule}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
