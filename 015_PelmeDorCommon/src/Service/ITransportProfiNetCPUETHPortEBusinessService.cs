/*
 * Declares one void method that takes a plain string rather than JSON.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortEBusinessService
    {
        void UpdateIPAddress(string param);
    }
}
