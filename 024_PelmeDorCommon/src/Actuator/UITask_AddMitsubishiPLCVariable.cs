/*
 * Defines two waiting-box forms for adding Mitsubishi PLC variables, one for a single variable and
 * one for a list; each constructor looks up its prompt text through
 * TATKConfiguration.LanguageHelper and sets Prompt between SuspendLayout and ResumeLayout.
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
    #region AddMitsubishiPLCVariableAyncTaskPage
    public class AddMitsubishiPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public AddMitsubishiPLCVariableAyncTaskPage() : base()
        {
            // Suspending layout first means setting Prompt does not trigger a layout pass of its
            // own; ResumeLayout(true) then runs any pending layout once.
            SuspendLayout();
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.AddVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion AddMitsubishiPLCVariableAyncTaskPage

    #region AddMitsubishiPLCVariableListAyncTaskPage
    public class AddMitsubishiPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public AddMitsubishiPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.AddVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion AddMitsubishiPLCVariableListAyncTaskPage
}
