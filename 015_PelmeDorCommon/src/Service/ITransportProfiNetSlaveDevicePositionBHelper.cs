/*
 * Declares one void method that frees a position given as a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSlaveDevicePositionBHelper
    {
        void FreePosition(string param);
    }
}
