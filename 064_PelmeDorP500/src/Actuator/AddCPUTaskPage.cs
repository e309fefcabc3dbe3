/*
 * Waiting-box form for the add-CPU task. Its constructor sets a localized prompt, and it exposes
 * the base form's task object through the reporter interface so the task framework and the form
 * share one value.
 */
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using System.Threading.Tasks;
using TorvoLin;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

namespace PelmeDor.P500.Actuator
{
    public class AddCPUTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ILoggerGUI,
        ITTALLReporter, ITTReporter, ITTCancelReporter, ITTTimeReporter, ITTProgressReporter, ITTErrorReporter,
        ITTFailedReporter, ITTTimeoutReporter, ITTSucceedReporter, ITTShutdownReporter, ITTStatusReporter
    {
        public AddCPUTaskPage()
        {
            // Layout is suspended while the prompt is set and resumed with an immediate relayout.
            SuspendLayout();
            string message = TATKConfiguration.LanguageHelper.Translate("${P500.CPU.Actuator.Add}");
            this.Prompt = message;
            ResumeLayout(true);
        }
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}
