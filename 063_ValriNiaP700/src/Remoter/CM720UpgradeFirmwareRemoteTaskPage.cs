/*
 * Shows the progress of a single firmware upgrade on the inherited ProgressTaskForm, with a
 * translated prompt. The explicit ITTUI members forward Task and CanCancle to the base Task and
 * CanCancel, and send timeout and error to the inherited handlers.
 */
using System;

using ValriNia.Common.TATK;

using Mimevan.Tools.UI.Local;

namespace ValriNia.P700.Remoter
{
    /// <summary>
    /// To show FirmwareUpgrade Progress TaskPage.
    /// </summary>
    public class CM720UpgradeFirmwareRemoteTaskPage : ProgressTaskForm, ITTUI, IAppUI, ILoggerGUI
    {
        #region >>> Constructors <<<

        /// <summary>
        /// Initializes a new instance of the CM720UpgradeFirmwareRemoteTaskPage class.
        /// </summary>
        public CM720UpgradeFirmwareRemoteTaskPage()
            :base()
        {
            // The prompt is set while layout is suspended, and ResumeLayout(true) then lays out
            // the form once with the new text.
            base.SuspendLayout();

            String prompt = TorvoLin.TAppManager.TApp.GetService<TorvoLin.ILanguageHelper>("LanguageHelper").Translate("${P700.UpgradeFirmware}");
            base.Prompt = prompt;
            
            base.ResumeLayout(true);
        }

        #endregion

        #region ITTUI Interface Members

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

        /// <summary>
        /// This maps the interface's CanCancle spelling onto the base CanCancel property.
        /// </summary>
        bool ITTUI.CanCancle
        {
            get
            {
                return base.CanCancel;
            }
            set
            {
                base.CanCancel = value;
            }
        }

        /// <summary>
        /// The class defines no OnTimeout or OnError of its own, so these calls go to the members
        /// inherited from ProgressTaskForm.
        /// </summary>
        void ITTUI.OnTimeout(object param) => OnTimeout(param);
        void ITTUI.OnError(object param) => OnError(param);
        #endregion
    }
}
