/*
 * Business-level template contract: add takes one token, while updates come as a whole JSON array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPTemplateConfigBusinessService
    {
        //添加DP配置模板
        string AddConfig(JToken param);

        //更新DP配置模板列表
        void UpdateConfigList(JArray param);

        //删除DP配置模板
        void DeleteConfig(string param);
    }
}
