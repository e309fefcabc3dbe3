/*
 * Contract with one void method that takes a single string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    public interface IDataLinkChannelGroupHubAMemoryReleaser
    {
        void DeletePointerList(string param);
    }
}
