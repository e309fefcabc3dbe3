using System.Windows.Forms;

using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.UI;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using TorvoLin;
using TorvoLin.API;
using TorvoLin.API.FRP;
using TorvoLin.API.SRP;
using TorvoLin.API.PMS;
using TorvoLin.Common;
using TorvoLin.Common.TaskTool;
using TorvoLin.Common.TaskTool.PredefinedServiceHandler;
using TorvoLin.Common.TATK;


using PelmeDor.API;
using PelmeDor.Common;

namespace PelmeDor.Common.Actuator
{
    #region DeletePLCDeviceAyncTaskPage
    /// <summary>
    /// Waiting dialog for the brand-neutral device delete.
    /// </summary>
    public class DeletePLCDeviceAyncTaskPage : WaitingBoxForm
    {
        public DeletePLCDeviceAyncTaskPage() : base()
        {
            SuspendLayout();
            // Uses the same DeleteDevice key as the brand-specific pages, so all device deletes
            // show identical text.
            string msg = TATKConfiguration.LanguageHelper.Translate("${PLC.Actuator.DeleteDevice}");
            this.Prompt = msg;
            ResumeLayout(true);
        }
    }
    #endregion DeletePLCDeviceAyncTaskPage
}
