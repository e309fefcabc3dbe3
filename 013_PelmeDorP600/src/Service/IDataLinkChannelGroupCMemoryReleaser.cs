/*
 * Declares freeing a pointer identified by a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupCMemoryReleaser
    {
        void FreePointer(string param);
    }
}
