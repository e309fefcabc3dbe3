/*
 * Declares adding, updating, deleting and flushing CM720 DP configuration given as JSON; adding
 * returns a string and updating returns a bool.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// CM720从站设备DP配置服务
    /// </summary>
    public interface ICM720DPConfigService
    {
        string AddConfig(JToken param);
        bool UpdateConfig(JToken param);
        void DeleteConfig(JToken param);
        void FlushConfig(JToken param);

    }
}
