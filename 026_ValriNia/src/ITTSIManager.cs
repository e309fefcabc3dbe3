/*
 * Holds ITTSI items, fetches one by string, and lists them through an optional string that
 * defaults to null.
 */
using System;
using System.Collections.Generic;

namespace ValriNia
{
    public interface ITTSIManager : IDisposable
    {
        void AddTSI(ITTSI param);
        ITTSI GetMSI(string param);
        List<ITTSI> GetTSIList(string param = null);
    }
}
