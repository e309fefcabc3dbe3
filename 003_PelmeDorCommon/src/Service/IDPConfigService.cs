/*
 * Configuration record service. Its GetConfigByParentId takes a plain string, while the method of
 * the same name in IDPConfigBuilder takes a token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPConfigService
    {
        //添加DP配置
        string AddConfig(JToken param);

        //更新DP配置
        void UpdateConfig(JToken param);

        //删除DP配置
        void DeleteConfig(string param);

        //获取DP配置
        JToken GetConfig(string param);

        //根据父级ID获取DP配置
        JToken GetConfigByParentId(string param);

        //获取DP配置列表
        JArray GetConfigList(string param);
    }
}
