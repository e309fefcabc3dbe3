/*
 * Accepts ITDDFactory instances and exposes TryFormat, which takes and returns a JToken.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDDFactoryManager
    {
        void AddFactory(ITDDFactory param);

        JToken TryFormat(JToken param);
    }
}
