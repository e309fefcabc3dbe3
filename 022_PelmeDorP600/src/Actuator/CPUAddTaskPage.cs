/*
 * A waiting-box form whose prompt is the translated "add controller" text; both add-device
 * actuator services create it as their task page.
 */
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator
{
    public class CPUAddTaskPage : WaitingBoxForm, ITTUI
    {
        public CPUAddTaskPage()
        {
            // Layout is suspended while the prompt is set and resumed with a forced layout pass,
            // so the new text is laid out once.
            SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Actuator.CPU.Add}");
            Prompt = prompt;
            ResumeLayout(true);
        }

        /// <summary>
        /// Explicit reporter Task property that forwards to the inherited Task member.
        /// </summary>
        object ITTReporter.Task { get => Task; set => Task = value; }
    }
}
