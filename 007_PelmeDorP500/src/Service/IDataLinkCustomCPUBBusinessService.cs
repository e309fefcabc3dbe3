/*
 * Declares the CPU delete call, taking a string and returning nothing.
 */
namespace PelmeDor.P500.Service
{
    public interface IDataLinkCustomCPUBBusinessService
    {
        void DeleteCPU(string param);
    }
}
