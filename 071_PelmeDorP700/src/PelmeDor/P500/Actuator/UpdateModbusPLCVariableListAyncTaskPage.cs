/*
 * Waiting dialog shown while the Modbus variable-list update runs. The constructor sets its prompt
 * from a translated text key.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelmeDor.Common;
using PelmeDor.Common.UI;
using TorvoLin;
using TorvoLin.Common;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    public class UpdateModbusPLCVariableListAyncTaskPage : WaitingBoxForm, ITTUI
    {
        public UpdateModbusPLCVariableListAyncTaskPage():base()
        {
            base.SuspendLayout();

            // The prompt text is looked up by key, so it follows the configured language.
            var prompt = TATKConfiguration.LanguageHelper.Translate(@"${P700.Actuator.PLC.UpdateModbusRTUVariableList}");
            this.Prompt = prompt;
            base.ResumeLayout(true);
        }

        #region ITTReporter
        /// <summary>
        /// The explicit interface member forwards Task to the base form's Task property.
        /// </summary>
        Object ITTReporter.Task { get => base.Task; set => base.Task = value; }
        #endregion
    }
}
