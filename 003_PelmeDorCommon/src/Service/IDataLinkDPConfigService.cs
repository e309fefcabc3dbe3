/*
 * DataLink config contract. AddConfig pairs a parameter token with a template token and returns a
 * string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPConfigService
    {
        //添加DP配置
        string AddConfig(JToken addConfigParam, JToken configTemplateJToken);
        
        //删除DP配置
        void DeleteConfig(string param);

        //刷新DP配置
        void FlushConfig(JToken param);
    }
}
