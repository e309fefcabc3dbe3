/*
 * Provides an AddDeviceList entry on the slave device hub controller that forwards its JSON
 * parameter to the hub remoter. Alongside it is a wait form whose translated prompt says devices
 * are being queried.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;
using System.Windows.Forms;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remote/SlaveDeviceHub")]
    public class SlaveDeviceHubRemoteController 
    {
        [AppResource("SlaveDeviceHubRemoter")]
        public ISlaveDeviceHubRemoter DeviceHubRemoter;

        [AppUri("AddDeviceList")]
        public void AddDeviceList(
                [AppParameter] JToken param)
        {
            // DeviceHubRemoter is dereferenced with no null check, so it must be set before this
            // call.
            DeviceHubRemoter.AddDeviceList(param);
        }
    }

    public class SlaveDeviceHubRemoteTaskPage : WaitTaskForm
    {
        public SlaveDeviceHubRemoteTaskPage()
            : base()
        {
            // Setting the prompt between SuspendLayout and ResumeLayout(true) means the form runs
            // one layout pass with the translated text already in place.
            SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Remote.QueryingDevices}");
            Prompt = prompt;
            ResumeLayout(true);
        }
    }

}
