/*
 * Declares one void method that frees a position named by a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetSubModulePositionBHelper
    {
        void FreePosition(string param);
    }
}
