/*
 * Waiting dialog shown while an upgrade file is analyzed. The constructor sets its prompt from a
 * translated text key, and each ITTUI member forwards to the matching WaitingBoxForm member.
 */
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Actuator
{
    public class UpgradeFirmwareFileTaskRunPage : TorvoLin.Common.TATK.WaitingBoxForm, ITTUI
    {
        public UpgradeFirmwareFileTaskRunPage()
        {
            // Layout is suspended while the prompt changes and resumed with an immediate layout
            // pass.
            this.SuspendLayout();
            var title = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.Firmware.Upgrade.AnalyzingFile}");
            this.Prompt = title;
            this.ResumeLayout(true);
        }

        object ITTUI.Task
        {
            get
            {
                return base.Task;
            }
            set
            {
                base.Task = value;
            }
        }
        bool ITTUI.CanCancle { get => CanCancel; set => CanCancel = value; }
        void ITTUI.OnTimeout(object param) => OnTimeout(param);
        void ITTUI.OnError(object param) => OnError(param);
    }
}
