/*
 * Declares adding, updating and deleting a CPU and reading one CPU back; adding returns a string,
 * and deleting and reading take string keys.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CPU服务
    /// </summary>
    public interface ICPUService
    {
        string AddCPU(JToken param);
        void UpdateCPU(JToken param);
        void UpdateIPAddress(JToken param);
        void DeleteCPU(string param);

        JToken GetCPU(string param);

    }
}
