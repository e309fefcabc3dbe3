/*
 * Declares FlushAreaList and FlushArea; each takes a JToken and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationMitsubishiPLCStorageAreaService
    {
        void FlushAreaList(JToken param);
        void FlushArea(JToken param);
    }
}
