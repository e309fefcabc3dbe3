/*
 * Service contract for CPUs with add, update, address update, delete and a single read.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface ICPUService
    {
        /// <summary>
        /// Only the add returns a value, a String; the other writes are void.
        /// </summary>
        String AddCPU(JToken param);
        void UpdateCPU(JToken param);
        void UpdateIPAddress(JToken param);
        /// <summary>
        /// Delete and read are keyed by string, while writes take JTokens.
        /// </summary>
        void DeleteCPU(string param);
        JToken GetCPU(string param);
    }
}
