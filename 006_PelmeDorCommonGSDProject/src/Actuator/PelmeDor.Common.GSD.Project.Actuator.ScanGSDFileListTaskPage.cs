/*
 * Waiting box shown while GSD files are scanned: the prompt is the translated scan text, and
 * ITTReporter.Task forwards to the base form's Task.
 */
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    public class ScanGSDFileListTaskPage : WaitingBoxForm, ITTReporter
    {
        public ScanGSDFileListTaskPage() : base()
        {
            SuspendLayout();
            var tip = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${Project.GSD.Actuator.ScanGSDFileList}");
            Prompt = tip;
            ResumeLayout(true);
        }
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}
