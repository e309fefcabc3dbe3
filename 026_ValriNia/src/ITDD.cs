/*
 * Combines ITDI and ITDSource with identity and descriptive strings. Id, Name, Position and two
 * version strings can be set, while IPAddress, TDDCFactory and TDNFactory are read-only. IsHost is
 * nullable, so it also has an unset state.
 */
using System;

namespace ValriNia
{
    public interface ITDD : ITDI, ITDSource
    {
        String Id
        {
            get;
            set;
        }

        String Name
        {
            get;
            set;
        }

        String IPAddress
        {
            get;
        }

        Boolean? IsHost
        {
            get;
            set;
        }

        String Position
        {
            get;
            set;
        }

        String HardwareVersion
        {
            get;
            set;
        }

        String SoftwareVersion
        {
            get;
            set;
        }

        String TDDCFactory
        {
            get;
        }

        String TDNFactory
        {
            get;
        }
    }
}
