/*
 * Template DataLink pack contract: the add and delete pairs of IDataLinkDPChannelPackService,
 * without its flush methods.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPTemplateChannelPackService
    {
        //添加扩展模块分组列表
        void AddPackList(JToken addPackListParam, JArray packJArray);

        //添加扩展模块分组
        string AddPack(JToken addPackParam, JToken packJToken);
        
        //删除扩展模块分组列表
        void DeletePackList(string param);
        
        //删除扩展模块分组
        void DeletePack(JToken param);

    }
}
