/*
 * Takes a JArray for each scan type string and answers GetVSI with a string from a JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITRSIC : IDisposable
    {
        void UpdateRSIList(String scanType, JArray vsiJArray);
        String GetVSI(JToken param);
    }
}
