/*
 * Waiting dialog for loading the module list. Its prompt is a translated language key, and the
 * ITTReporter Task maps straight onto the base form's Task.
 */
using Mimevan.Tools.UI.Local;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Newtonsoft.Json;

namespace PelmeDor.Common.GUI
{
    public class GSDModuleListLoadTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {


        public GSDModuleListLoadTaskPage() : base()
        {
            string _waiting_prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${ProfiNet.GUI.Module.GSD.GetModuleList}");
            // Suspend and resume layout together, so the new prompt causes a single layout pass.
            this.SuspendLayout();
            this.Prompt = _waiting_prompt;
            this.ResumeLayout(true);
        }
        /// <summary>
        /// Forwarding to base.Task keeps the interface property and the base form's task the same
        /// object.
        /// </summary>
        object TorvoLin.Common.TATK.ITTReporter.Task { get => base.Task; set => base.Task = value; }

    }

}
