/*
 * Service contract with one method that takes a Json.NET JArray and returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service {
    public interface INetworkCardCABService {
        JToken GetCardId(JArray param);
    }
}
