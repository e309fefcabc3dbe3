/*
 * Disposable contract with settable Id, Name and Value strings; unlike the other interfaces here,
 * it has no public modifier.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    interface ITDSI : IDisposable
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

        String Value
        {
            get;
            set;
        }
    }
}
