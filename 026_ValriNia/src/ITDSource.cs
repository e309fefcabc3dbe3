/*
 * Base contract of three settable strings (ScanType, ScanInterface and ScanProtocol), which ITDI
 * and ITDD build on.
 */
using System;

namespace ValriNia
{
    public interface ITDSource
    {
        String ScanType
        {
            get;
            set;
        }

        String ScanInterface
        {
            get;
            set;
        }

        String ScanProtocol
        {
            get;
            set;
        }
    }
}
