/*
 * Defines three waiting-box forms for Siemens PLC deletes, covering a device, one variable and a
 * variable list. Each constructor translates a single key through TATKConfiguration.LanguageHelper
 * and stores it in Prompt while layout is suspended.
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
    #region DeleteSiemensPLCDeviceAyncTaskPage
    public class DeleteSiemensPLCDeviceAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteSiemensPLCDeviceAyncTaskPage() : base()
        {
            // ResumeLayout(true) after the assignment applies any layout request the new prompt
            // queued, in one pass.
            SuspendLayout();
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteDevice}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteSiemensPLCDeviceAyncTaskPage

    #region DeleteSiemensPLCVariableAyncTaskPage
    public class DeleteSiemensPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteSiemensPLCVariableAyncTaskPage() : base()
        {
            SuspendLayout();
            // Same key as the Mitsubishi single-variable delete page.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteSiemensPLCVariableAyncTaskPage

    #region DeleteSiemensPLCVariableListAyncTaskPage
    public class DeleteSiemensPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteSiemensPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            // Same key as the Mitsubishi list-delete page; only the key separates this class from
            // the two above.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteSiemensPLCVariableListAyncTaskPage
}
