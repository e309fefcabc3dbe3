/*
 * Accepts ITDS instances through AddTDS and has Startup and Shutdown operations that take a
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia
{
    public interface ITDSManager
    {
        void AddTDS(ITDS param);

        void Startup(JToken param);

        void Shutdown(JToken param);
    }
}
