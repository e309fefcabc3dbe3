/*
 * UpdateDSIList takes a scan type string and a JArray; GetDSIList returns a JArray, and GetDSI and
 * GetVSI return strings, each for a JToken.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDSIC
    {
        void UpdateDSIList(String scanType, JArray vsiJArray);

        JArray GetDSIList(JToken param);

        String GetDSI(JToken param);

        String GetVSI(JToken param);
    }
}
