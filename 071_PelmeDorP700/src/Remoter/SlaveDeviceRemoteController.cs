/*
 * Provides an AddDevice entry on the slave remote controller that forwards its JSON parameter to
 * the slave device remoter. Alongside it is a wait form whose translated prompt says a slave
 * device is being fetched.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remote/Slave")]
    public class SlaveDeviceRemoteController
    {
        [AppResource("SlaveDeviceRemoter")]
        public ISlaveDeviceRemoter DeviceRemoter;

        [AppUri("AddDevice")]
        public void AddDevice(
                [AppParameter] JToken param)
        {
            // The call dereferences DeviceRemoter directly, so it must be set before AddDevice is
            // invoked.
            DeviceRemoter.AddDevice(param);
        }
    }

    public class SlaveDeviceRemoteTaskPage : WaitTaskForm
    {
        public SlaveDeviceRemoteTaskPage()
            : base()
        {
            // Layout is suspended while the prompt is set, so the form is laid out once with the
            // final translated text.
            SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P700.Remote.Slave.GettingSlaveDevice}");
            Prompt = prompt;

            ResumeLayout(true);
        }
    }
}
