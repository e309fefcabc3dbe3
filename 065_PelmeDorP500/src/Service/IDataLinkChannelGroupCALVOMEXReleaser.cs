/*
 * Declares DeleteGroup, which takes a string parameter and has no return value.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupCALVOMEXReleaser
    {
        void DeleteGroup(string param);
    }
}
