/*
 * Declares a disposable holder of a ScanType string that can be read and written.
 */
using System;

namespace ValriNia
{
    public interface ITSSTC : IDisposable
    {
        String ScanType { get; set; }
    }
}
