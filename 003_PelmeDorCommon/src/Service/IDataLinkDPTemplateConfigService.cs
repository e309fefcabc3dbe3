/*
 * Template DataLink config contract; unlike IDataLinkDPConfigService, AddConfig takes a single
 * token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPTemplateConfigService
    {
        //添加DP配置
        string AddConfig(JToken param);
        
        //删除DP配置
        void DeleteConfig(string param);

        //扫描配置列表
        void ScanConfigList(string param);
    }
}
