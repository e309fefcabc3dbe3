/*
 * Defines the Siemens single-variable and variable-list add waiting forms; they use the same
 * translation keys as the Mitsubishi add pages, so both vendors show identical prompts.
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
    #region AddSiemensPLCVariableAyncTaskPage
    public class AddSiemensPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public AddSiemensPLCVariableAyncTaskPage() : base()
        {
            SuspendLayout();
            // The ${...} key is resolved by LanguageHelper.Translate, and the result is assigned
            // to Prompt with no further check.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.AddVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion AddSiemensPLCVariableAyncTaskPage

    #region AddSiemensPLCVariableListAyncTaskPage
    public class AddSiemensPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public AddSiemensPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            // Differs from the single-variable page only in this key.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.AddVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion AddSiemensPLCVariableListAyncTaskPage
}
