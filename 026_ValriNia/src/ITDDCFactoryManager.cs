/*
 * Accepts ITDDCFactory instances through AddFactory and exposes GenerateTDDC, which yields an
 * ITDDC for a JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDDCFactoryManager
    {
        void AddFactory(ITDDCFactory param);

        ITDDC GenerateTDDC(JToken param);
    }
}
