/*
 * Declares a free position list lookup by token whose signature matches the C contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetPortSubModulePositionDConfigService
    {
        JArray GetFreePositionList(JToken param);
    }
}
