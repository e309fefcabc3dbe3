/*
 * Declares storage area operations, each driven by a JSON token parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkModBusStorageAreaService
    {
        /// <summary>
        /// AddArea is the only member here that returns a value, a string.
        /// </summary>
        string AddArea(JToken param);

        void AddAreaList(JToken param);

        void ClearArea(JToken param);

        void AllocArea(JToken param);

        void FlushArea(JToken param);
    }
}
