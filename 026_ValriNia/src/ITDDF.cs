/*
 * Exposes a settable array of ITDT entries named DeviceTypeList.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDF
    {
        ITDT[] DeviceTypeList
        {
            get;
            set;
        }
    }
}
