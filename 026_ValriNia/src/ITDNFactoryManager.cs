/*
 * Accepts ITDNFactory instances and exposes TryGenerate, which returns an ITDN for a JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDNFactoryManager
    {
        void AddFactory(ITDNFactory param);

        ITDN TryGenerate(JToken param);
    }
}
