/*
 * Defines a waiting-box form whose constructor sets its prompt to the translated text for the key
 * ${PLC.Actuator.DeleteDevice}, the same key the Siemens and Mitsubishi delete-device pages use.
 */
using System.Windows.Forms;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.UI;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using TorvoLin;
using TorvoLin.Common;
using TorvoLin.Common.TATK;


using PelmeDor.Common;

namespace PelmeDor.Common.Actuator
{
    #region DeletePLCDeviceAyncTaskPage
    public class DeletePLCDeviceAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeletePLCDeviceAyncTaskPage() : base()
        {
            // Layout stays suspended while the prompt changes, and ResumeLayout(true) lays the
            // form out once afterwards.
            SuspendLayout();
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteDevice}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeletePLCDeviceAyncTaskPage
}
