/*
 * Pairs an AddCPU entry, which hands its JSON parameter straight to the CPU remoter, with a wait
 * form whose prompt is the translated text for getting the CPU.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remote/CPU")]
    public class CPURemoteController
    {
        [AppResource("CPURemoter")]
        public ICPURemoter CPURemoter;

        [AppUri("AddCPU")]
        public void AddCPU(
                [AppParameter] JToken param)
        {
            CPURemoter.AddCPU(param);
        }
    }

    public class CPURemoteTaskPage : WaitTaskForm
    {
        public CPURemoteTaskPage()
            : base()
        {
            // The prompt is assigned while layout is suspended, so ResumeLayout(true) lays the
            // form out once with the final text.
            SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Remote.CPU.GettingCPU}");
            Prompt = prompt;

            ResumeLayout(true);
        }
    }
}
