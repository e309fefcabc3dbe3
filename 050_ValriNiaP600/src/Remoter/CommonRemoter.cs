/*
 * Routes remote ETH and device-log requests to device service interfaces, and defines the forms
 * that report on those tasks. Each controller holds one service field, and its single method
 * passes the incoming JToken straight to that service and returns nothing. Each waiting form sets
 * a translated prompt in its constructor. Each outcome override shows a modal, translated message
 * box owned by the form.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using TorvoLin.P600.DCP;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Shares the /Remoter/CI610 prefix with CI610DeviceLogRemoterController and
    /// CI610FBURemoterController; they are told apart by their AppUri names.
    /// </summary>
    [AppController("/Remoter/CI610")]
    public class CI610ETHBHRemoterController
    {
        /// <summary>
        /// Nothing in this class assigns the field, so it must be set from outside before UpdateETH
        /// runs, or the call throws NullReferenceException.
        /// </summary>
        [AppResource("CI610ETHBHRemoter")]
        public ICI610ETHBHRemoter ETHService;

        [AppUri("UpdateETH")]
        public void UpdateETH([AppParameter] JToken param)
        {
            this.ETHService.UpdateETH(param);
        }
    }
    /// <summary>
    /// Waiting form for reading ETH settings; it has no OnSucceed override, so success handling is
    /// left to WaitingBoxForm.
    /// </summary>
    public class ETHATaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ITTReporter
    {
        /// <summary>
        /// Explicit implementation that forwards to base.Task, so code holding the form as
        /// ITTReporter and the base form read and write the same task object.
        /// </summary>
        object ITTReporter.Task
        {
            get => base.Task;
            set => base.Task = value;
        }

        /// <summary>
        /// The message box is modal with the form as owner, so the call blocks until the user
        /// presses OK, and only then returns true.
        /// </summary>
        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string msg = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetETHError}");
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        public override bool OnFailed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string msg = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetETHFailed}");
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        /// <summary>
        /// Layout is suspended while Prompt is set; ResumeLayout(true) then runs the pending layout
        /// at once.
        /// </summary>
        public ETHATaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetETH}");
            this.Prompt = prompt;
            this.ResumeLayout(true);
        }
    }

    /// <summary>
    /// Same shape as ETHATaskPage but for the update, with UpdateETH message keys and an OnSucceed
    /// that shows an information box instead of an error box.
    /// </summary>
    public class ETHBTaskPage : WaitingBoxForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ITTReporter
    {
        object ITTReporter.Task
        {
            get => base.Task;
            set => base.Task = value;
        }

        public override bool OnError(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string msg = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateETHError}");
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        public override bool OnFailed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Error}");
            string msg = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateETHFailed}");
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return true;
        }

        public override bool OnSucceed(object task)
        {
            string title = TATKConfiguration.LanguageHelper.Translate("${P600.MessageType.Info}");
            string msg = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateETHSucceed}");
            MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        public ETHBTaskPage()
        {
            this.SuspendLayout();
            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.UpdateETH}");
            this.Prompt = prompt;
            this.ResumeLayout(true);
        }
    }


    /// <summary>
    /// Forwards GetDeviceLog unchanged and returns nothing to the caller.
    /// </summary>
    [AppController("/Remoter/PU620")]
    public class PU620DeviceLogRemoterController {
        [AppResource("PU620DeviceLogRemoter")]
        public IPU620DeviceLogRemoter DeviceRemoter;

        [AppUri("GetDeviceLog")]
        public void GetDeviceLog([AppParameter] JToken param) {
            DeviceRemoter.GetDeviceLog(param);
        }
    }

    [AppController("/Remoter/CI610")]
    public class CI610DeviceLogRemoterController {
        [AppResource("CI610DeviceLogRemoter")]
        public ICI610DeviceLogRemoter DeviceRemoter;

        [AppUri("GetDeviceLog")]
        public void GetDeviceLog([AppParameter] JToken param) {
            DeviceRemoter.GetDeviceLog(param);
        }
    }

    /// <summary>
    /// Progress form for device log retrieval. Besides Task, it forwards
    /// ITTCancelReporter.CanCancel to the base class's CanCancel. It defines only a prompt, and no
    /// outcome handlers.
    /// </summary>
    public class DeviceLogTaskPage : ProgressTaskForm, ITTUI, IAppUI, IAppUIRender, IAppUICloser, ITTReporter, ITTCancelReporter, ITTALLReporter
    {
        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
        bool ITTCancelReporter.CanCancel { get => base.CanCancel; set => base.CanCancel = value; }

        public DeviceLogTaskPage() : base()
        {
            this.SuspendLayout();

            string prompt = TATKConfiguration.LanguageHelper.Translate("${P600.Remoter.GetDeviceLog}");
            this.Prompt = prompt;

            this.ResumeLayout(true);
        }
    }
    

}
