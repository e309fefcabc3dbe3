/*
 * Contract with one void method that takes a single JSON token.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.P600.Service
{
    public interface IDataLinkLOCEMemoryReleaser
    {
        void FreeGroup(JToken param);
    }
}
