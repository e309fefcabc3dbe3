/*
 * Service contract with one method that takes a string argument and returns a bool.
 */
using TorvoLin.Common.TATK.Service;

namespace TorvoLin.Common.TATK.Service {
    public interface INetworkCardCAAService {
        bool Ping(string param);
    }
}
