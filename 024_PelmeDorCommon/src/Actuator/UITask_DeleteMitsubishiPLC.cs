/*
 * Defines three waiting-box forms for Mitsubishi PLC deletes: device, single variable and variable
 * list. Each constructor only translates one key and assigns it to Prompt inside a
 * SuspendLayout/ResumeLayout pair, so the classes differ solely in that key.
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
    #region DeleteMitsubishiPLCDeviceAyncTaskPage
    public class DeleteMitsubishiPLCDeviceAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteMitsubishiPLCDeviceAyncTaskPage() : base()
        {
            SuspendLayout();
            // Shares this key with the Siemens and vendor-neutral delete-device pages, so changing
            // its translation changes all three prompts.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteDevice}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteMitsubishiPLCDeviceAyncTaskPage

    #region DeleteMitsubishiPLCVariableAyncTaskPage
    public class DeleteMitsubishiPLCVariableAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteMitsubishiPLCVariableAyncTaskPage() : base()
        {
            SuspendLayout();
            // Also shared with the Siemens single-variable delete page.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteVariable}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteMitsubishiPLCVariableAyncTaskPage

    #region DeleteMitsubishiPLCVariableListAyncTaskPage
    public class DeleteMitsubishiPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public DeleteMitsubishiPLCVariableListAyncTaskPage() : base()
        {
            SuspendLayout();
            // The list variant uses its own key, which is also shared with the Siemens list-delete
            // page.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteVariableList}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeleteMitsubishiPLCVariableListAyncTaskPage
}
