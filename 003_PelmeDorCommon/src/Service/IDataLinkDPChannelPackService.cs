/*
 * DataLink pack contract built like the module one: list methods take a parameter token and an
 * array, the single add returns a string, and the list delete takes a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPChannelPackService
    {
        //添加扩展模块分组列表
        void AddPackList(JToken addPackListParam, JArray packJArray);

        //添加扩展模块分组
        string AddPack(JToken addPackParam, JToken packJToken);
        
        //删除扩展模块分组列表
        void DeletePackList(string param);
        
        //删除扩展模块分组
        void DeletePack(JToken param);

        //刷新扩展模块分组列表
        void FlushPackList(JToken flushPackListParam, JArray packJArray);
        
        //刷新扩展模块分组
        void FlushPack(JToken flushPackParam,JToken packJToken);

    }
}
