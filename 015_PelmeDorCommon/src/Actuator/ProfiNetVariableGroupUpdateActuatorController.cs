/*
 * Routes UpdateGroup under /Actuator/ProfiNet/Variable to the injected group service and returns
 * its boolean result. It also defines the waiting form that
 * ProfiNetVariableGroupUpdateActuatorImpl creates only when no logger GUI is present.
 */
using System;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;


namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/ProfiNet/Variable")]
    public class ProfiNetVariableGroupUpdateActuatorController
    {
        [AppResource("ProfiNetVariableGroupUpdateActuator")]
        public IProfiNetVariableGroupUpdateActuator GroupService;

        [AppUri("UpdateGroup")]
        public bool UpdateGroup([AppParameter] JToken param)
        {
            return GroupService.UpdateGroup(param);
        }

    }
    public class ProfiNetVariableGroupUpdateTaskPage : WaitingBoxForm
    {
        /// <summary>
        /// Translates ${ProfiNet.Actuator.Variable.UpdateGroup} into the prompt between
        /// SuspendLayout and ResumeLayout(true), so layout is applied once.
        /// </summary>
        public ProfiNetVariableGroupUpdateTaskPage()
        {
            String text = TATKConfiguration.LanguageHelper.Translate("${ProfiNet.Actuator.Variable.UpdateGroup}");
            this.SuspendLayout();
            this.Prompt = text;
            this.ResumeLayout(true);
        }
    }
}
