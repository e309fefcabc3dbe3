/*
 * Exposes the network card service under /TATK/NetworkCard: GetCardList, GetIPAddress and
 * GetCardId each hand their argument straight to the injected NetworkCardService resource and
 * return its result unchanged, null included.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.Common.TATK.Controller
{
    [AppControllerAttribute("/TATK/NetworkCard")]
    public class NetworkCardController
    {
        [AppResourceAttribute("NetworkCardService")]
        public INetworkCardService CardService;

        [AppUriAttribute("GetCardList")]
        public JArray GetCardList() {
            return CardService.GetCardList();
        }

        [AppUriAttribute("GetIPAddress")]
        public string GetIPAddress(string param)
        {
            return CardService.GetIPAddress(param);
        }

        [AppUriAttribute("GetCardId")]
        public JToken GetCardId([AppParameter]JArray param) {
            return CardService.GetCardId(param);
        }

    }
}
