/*
 * Declares a host switch call that takes a JSON token parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;
namespace ValriNia.P700.Remoter
{
    public interface ISwitchHostRemoter
    {
        void SwitchHost(JToken param);
    }
}
