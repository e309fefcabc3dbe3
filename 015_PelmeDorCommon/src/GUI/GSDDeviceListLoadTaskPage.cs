/*
 * Waiting dialog shown while the device list loads. It sets its prompt from a translated language
 * key and exposes the base form's task through the ITTReporter interface.
 */
using Mimevan.Tools.UI.Local;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using Newtonsoft.Json;

namespace PelmeDor.Common.GUI
{
    public class GSDDeviceListLoadTaskPage : TorvoLin.Common.TATK.WaitingBoxForm, TorvoLin.Common.TATK.ITTReporter
    {


        public GSDDeviceListLoadTaskPage() : base()
        {
            string _waiting_prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${ProfiNet.GUI.Slave.Device.GSD.GetDeviceList}");
            // Layout is suspended around the prompt change so the form lays itself out once, with
            // the final text.
            this.SuspendLayout();
            this.Prompt = _waiting_prompt;
            this.ResumeLayout(true);
        }
        /// <summary>
        /// The explicit interface property forwards to base.Task, so callers that see the form as
        /// ITTReporter read and write the same task object.
        /// </summary>
        object TorvoLin.Common.TATK.ITTReporter.Task { get => base.Task; set => base.Task = value; }


    }
}
