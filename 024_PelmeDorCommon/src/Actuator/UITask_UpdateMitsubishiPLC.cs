/*
 * Defines waiting-box forms for updating one Mitsubishi PLC variable and a list of them; each
 * constructor sets Prompt from a translated key, with layout suspended until the assignment is
 * done.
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
    #region UpdateMitsubishiPLCVariableAyncTaskPage
    public class UpdateMitsubishiPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public UpdateMitsubishiPLCVariableAyncTaskPage() : base()
        {
            SuspendLayout();
            // Translate resolves the ${...} key through the language helper held by
            // TATKConfiguration; the single and list pages use different keys.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.UpdateVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion UpdateMitsubishiPLCVariableAyncTaskPage

    #region UpdateMitsubishiPLCVariableListAyncTaskPage
    public class UpdateMitsubishiPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public UpdateMitsubishiPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            // Shared with the Siemens list-update page.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.UpdateVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion UpdateMitsubishiPLCVariableListAyncTaskPage
}
