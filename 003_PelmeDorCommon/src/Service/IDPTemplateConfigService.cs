/*
 * Template config record service. Besides lookup by id it can find a template by file name, and
 * that lookup takes a token rather than a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPTemplateConfigService
    {
        //添加DP配置模板
        string AddConfig(JToken param);

        //更新DP配置模板
        void UpdateConfig(JToken param);

        //删除DP配置模板
        void DeleteConfig(string param);

        //获取DP配置模板
        JToken GetConfig(string param);

        //根据文件名获取DP配置模板
        JToken GetConfigByFileName(JToken param);

        //获取DP配置模板列表
        JArray GetConfigList(string param);
    }
}
