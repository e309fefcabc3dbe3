using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Actuator
{
    /// <summary>
    /// Waiting dialog shown while a Modbus RTU device's variable list is updated.
    /// </summary>
    public class UpdateModbusRTUVariableListAyncTaskPage : WaitingBoxForm, ITTReporter
    {
        public UpdateModbusRTUVariableListAyncTaskPage()
        {
            Prompt = TATKConfiguration.LanguageHelper.Translate("${P500.Actuator.ModbusRTU.UpdateVariableList}");
        }

        object ITTReporter.Task { get => base.Task; set => base.Task = value; }
    }
}
