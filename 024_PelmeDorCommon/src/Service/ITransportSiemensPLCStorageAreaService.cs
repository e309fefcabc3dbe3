/*
 * Declares one member, ClearArea, which takes a JToken and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSiemensPLCStorageAreaService
    {
        void ClearArea(JToken param);
    }
}
