/*
 * Accepts ITDDLVFactory instances and exposes Generate, which returns an ITDDLV for a JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus;
using Mimevan.Tools.App;

namespace ValriNia
{
    public interface ITDDLVFactoryManager
    {
        void AddFactory(ITDDLVFactory param);

        ITDDLV Generate(JToken param);
    }
}
