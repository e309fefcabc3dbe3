/*
 * Defines the one Released operation, taking a string, used by the Event2 controller.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IDataLinkMemoryBlockEvent2Service
    {
        void Released(string param);
    }
}
