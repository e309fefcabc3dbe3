/*
 * Contract for the one refresh operation the actuator controller forwards to.
 */
using TorvoLin;

namespace PelmeDor.P700.Actuator
{
    public interface ICPUDecompileActuator
    {
        void RefreshGlobalVariableList();
    }
}
