/*
 * Holds ITMSI items, fetches one by string, and lists them through an optional string that
 * defaults to null.
 */
using System;
using System.Collections.Generic;

namespace ValriNia
{
    public interface ITMSIManager : IDisposable
    {
        void AddMSI(ITMSI param);
        ITMSI GetMSI(String param);
        List<ITMSI> GetMSIList(String param = null);
    }
}
