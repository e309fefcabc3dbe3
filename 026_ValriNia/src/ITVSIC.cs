/*
 * Sits in ValriNia.Framework, takes a JArray for each scan type, and returns a string or a JArray
 * from a JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework
{
    public interface ITVSIC : IDisposable
    {
        void UpdateVSIList(string scanType, JArray vsiJArray);
        string GetRSI(JToken param);
        JArray GetRSIList(JToken param);
    }
}
