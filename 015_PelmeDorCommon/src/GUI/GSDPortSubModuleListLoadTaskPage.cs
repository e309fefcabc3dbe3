/*
 * Waiting dialog for loading the port submodule list. It sets a translated prompt and exposes
 * base.Task as the ITTReporter Task.
 */
using Mimevan.Tools.UI.Local;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PelmeDor.Common.GUI
{
    public class GSDPortSubModuleListLoadTaskPage :TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {
        public GSDPortSubModuleListLoadTaskPage() : base()
        {
            string _waiting_prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${ProfiNet.GUI.Port.Sub.Module.GSD.GetModuleList}");
            // Layout is paused while the prompt changes, then ResumeLayout(true) applies one full
            // layout pass.
            this.SuspendLayout();
            this.Prompt = _waiting_prompt;
            this.ResumeLayout(true);
        }
        /// <summary>
        /// Interface reads and writes of Task reach the base form's task.
        /// </summary>
        object TorvoLin.Common.TATK.ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }

}
