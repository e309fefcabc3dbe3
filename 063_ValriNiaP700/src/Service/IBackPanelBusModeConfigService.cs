/*
 * Looks up bus modes, returning either the whole list as a JSON array or one entry by string
 * value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Service
{
    public interface IBackPanelBusModeConfigService
    {
        JArray GetBusModeList();
        JToken GetBusModeByValue(string param);
    }
}
