/*
 * Extends ITDSource with settable ProductFamily and DeviceType strings.
 */
using System;

namespace ValriNia
{
    public interface ITDI : ITDSource
    {
        String ProductFamily
        {
            get;
            set;
        }

        String DeviceType
        {
            get;
            set;
        }
    }
}
