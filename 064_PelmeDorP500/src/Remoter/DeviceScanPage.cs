/*
 * A waiting box that, when constructed, looks up the translated scanning-devices text and sets it
 * as its prompt while layout is suspended, then resumes without forcing an immediate layout pass.
 */
using System.Windows.Forms;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Remoter
{
    public class DeviceScanPage : WaitingBoxForm
    {
        public DeviceScanPage() : base()
        {
            this.SuspendLayout();

            /***
             初始化提示语句
             **/
            string prompt = TorvoLin.Common.TATK.TATKConfiguration.LanguageHelper.Translate("${P500.Remote.DeviceScan.ScanningDevices}");
            this.Prompt = prompt;

            this.ResumeLayout(false);
        }
    }
}
