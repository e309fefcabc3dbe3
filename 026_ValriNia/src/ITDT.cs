/*
 * Read-only contract of five strings: Name, Value, ProductFamily, DeviceType and TFBUFactory.
 * ITDDF holds an array of these.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDT
    {
        String Name
        {
            get;
        }

        String Value
        {
            get;
        }

        String ProductFamily
        {
            get;
        }

        String DeviceType
        {
            get;
        }

        String TFBUFactory
        {
            get;
        }
    }
}
