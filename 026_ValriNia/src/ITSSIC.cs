/*
 * UpdateDSI takes scan type and interface strings, and GetDSI returns a string for a string.
 */
using System;

namespace ValriNia
{
    public interface ITSSIC : IDisposable
    {
        void UpdateDSI(String scanType, String scanInterface);
        String GetDSI(String param);
    }
}
