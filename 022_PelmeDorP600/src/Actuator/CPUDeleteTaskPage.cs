/*
 * A waiting-box form whose prompt is the translated "delete controller" text, exposing the
 * inherited Task through the reporter interface.
 */
using TorvoLin;
using TorvoLin.Common.TATK;

namespace PelmeDor.P600.Actuator
{
    public class CPUDeleteTaskPage : WaitingBoxForm, ITTUI
    {
        public CPUDeleteTaskPage()
        {
            SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Actuator.CPU.Delete}");
            Prompt = prompt;
            ResumeLayout(true);
        }

        /// <summary>
        /// Reads and writes go to the inherited Task, so both views of the page share one value.
        /// </summary>
        object ITTReporter.Task { get => Task; set => Task = value; }
    }
}
