/*
 * Declares adding a setting, which returns a string, and fetching and deleting a setting by parent
 * id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetCPURealTimeSettingService
    {
        string AddSetting(JToken param);
        JToken GetSettingByParentId(string param);
        void DeleteSettingByParentId(string param);
    }
}
