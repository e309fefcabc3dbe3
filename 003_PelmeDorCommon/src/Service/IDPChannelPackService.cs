/*
 * Pack record service with the same shape as the module service: add returns a string, update
 * takes a token, and the other methods take a string.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPChannelPackService
    {
         //添加DP扩展模块分组
        string AddPack(JToken param);
        
        //更新DP扩展模块分组
        void UpdatePack(JToken param);

        //删除DP扩展模块分组
        void DeletePack(string param);

        //获取DP扩展模块分组
        JToken GetPack(string param);

        //获取DP扩展模块分组列表
        JArray GetPackList(string param);

    }
}
