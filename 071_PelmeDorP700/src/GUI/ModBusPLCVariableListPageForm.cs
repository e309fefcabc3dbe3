using Mimevan.Tools.UI.Local;

namespace PelmeDor.P700.GUI
{
    /// <summary>
    /// Variable list of a ModBus PLC device (Tag holds the device's JSON): 064's ModBus variable list
    /// form, whose list is saved through the PLC actuator.
    /// </summary>
    [AppUI(Name = "ModBusPLCVariableListPageForm", Type = typeof(ModBusPLCVariableListPageForm))]
    public class ModBusPLCVariableListPageForm : PelmeDor.P500.GUI.ModBusSlaveVariableListPageForm
    {
        public ModBusPLCVariableListPageForm()
        {
            UpdateVariableListUri = "/Actuator/PLC/Modbus/UpdateVariableList";
        }
    }
}
