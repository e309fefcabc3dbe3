/*
 * Contract for slave COM protocols with add, timeout update and list read.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface ISlaveCOMProtocolService
    {
        /// <summary>
        /// The add returns a String; the timeout update is void.
        /// </summary>
        String AddProtocol(JToken param);
        void UpdateTimeout(JToken param);
        /// <summary>
        /// The list read takes a string argument.
        /// </summary>
        JArray GetProtocolList(string param);
    }
}
