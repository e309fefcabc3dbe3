/*
 * Contract with one AddCPU that takes a JToken and returns a String.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUAService
    {
        String AddCPU(JToken param);
    }
}
