/*
 * Accepts ITFBUFactory instances and exposes a Startup that takes a JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITFBUFactoryManager
    {
        void AddFactory(ITFBUFactory param);

        void Startup(JToken param);
    }
}
