/*
 * Lists network cards, reads a card's IP, and picks a card for remote addresses.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.Common.TATK
{
    public interface INetworkCardService
    {
        JArray GetCardList();

        string GetIPAddress(string param);

        JToken GetCardId(JArray param);
    }
}
