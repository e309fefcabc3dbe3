/*
 * Defines waiting-box forms for updating one Siemens PLC variable and a list of them, using the
 * same update keys as the Mitsubishi pages so both vendors show the same prompt text.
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
    #region UpdateSiemensPLCVariableAyncTaskPage
    public class UpdateSiemensPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public UpdateSiemensPLCVariableAyncTaskPage() : base()
        {
            // Layout is suspended so the Prompt assignment causes no intermediate layout;
            // ResumeLayout(true) lays the form out once afterwards.
            SuspendLayout();
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.UpdateVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion UpdateSiemensPLCVariableAyncTaskPage

    #region UpdateSiemensPLCVariableListAyncTaskPage
    public class UpdateSiemensPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public UpdateSiemensPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            // Only the key differs from the single-variable page.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.UpdateVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion UpdateSiemensPLCVariableListAyncTaskPage
}
