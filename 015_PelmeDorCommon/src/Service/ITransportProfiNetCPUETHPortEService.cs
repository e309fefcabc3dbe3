/*
 * Exposes a single void method whose only argument is a string.
 */
namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetCPUETHPortEService
    {
        void UpdateIPAddress(string param);
    }
}
