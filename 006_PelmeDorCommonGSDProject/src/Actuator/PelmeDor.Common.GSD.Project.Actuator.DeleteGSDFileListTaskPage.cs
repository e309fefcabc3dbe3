/*
 * Waiting box shown during GSD file deletion: its prompt is the translated delete text, and
 * ITTReporter.Task reads and writes the base form's Task.
 */
using TorvoLin.Common.TATK;

namespace PelmeDor.Common.GSD.Project.Actuator
{
    public class DeleteGSDFileListTaskPage : WaitingBoxForm, ITTReporter
    {
        public DeleteGSDFileListTaskPage() : base()
        {
            SuspendLayout();
            var tip = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${Project.GSD.Actuator.DeleteFileList}");
            Prompt = tip;
            ResumeLayout(true);
        }
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}
