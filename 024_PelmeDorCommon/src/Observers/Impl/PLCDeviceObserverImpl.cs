/*
 * Vetoes every variable-group change: BeforeChange ignores the old group JSON and the proposed
 * group, shows a translated error box and sets Cancel.
 */
using System;

using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

using NLog;
using SYRITIALib;

using Newtonsoft.Json.Linq;

using TorvoLin;


using PelmeDor.Common;

namespace PelmeDor.Common.Observers.Impl {
    [AppService(Name = "PLCDeviceObserver", Type = typeof(IPLCDeviceObserver))]
    public class PLCDeviceObserverImpl : IPLCDeviceObserver {
        [AppResource("LanguageHelper")]
        public ILanguageHelper LanguageHelper;

        public void BeforeChange(JToken oldGroupJToken, ref VariableGroup NewVariableGroup, ref bool Cancel) {
            String message = LanguageHelper.Translate("${PLC.Observer.Group.NameError}");
            String error = LanguageHelper.Translate("${PLC.MessageType.Error}");
            System.Windows.Forms.MessageBox.Show(message, error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            // Cancel is set only after the modal box is dismissed, and NewVariableGroup is left as
            // it came in.
            Cancel = true;

        }

    }
}
