/*
 * Declares one void method that frees a position identified by a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModulePositionBHelper
    {
        void FreePosition(string param);
    }
}
