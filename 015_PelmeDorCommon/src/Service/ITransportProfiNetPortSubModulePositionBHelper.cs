/*
 * Declares one void method that releases a position named by a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModulePositionBHelper
    {
        void FreePosition(string param);
    }
}
