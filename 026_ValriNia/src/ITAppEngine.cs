/*
 * Declares a single AddTDD operation that takes its input as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITAppEngine
    {
        void AddTDD(JToken param);
    }
}
