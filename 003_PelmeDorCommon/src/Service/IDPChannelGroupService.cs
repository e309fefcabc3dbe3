/*
 * Module record service: add returns a string and update takes a token. Delete and the three reads
 * take a string; the reads return either a token or an array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDPChannelGroupService
    {
        //添加DP扩展模块
        string AddGroup(JToken param);

        //更新DP扩展模块
        void UpdateGroup(JToken param);

        //删除DP扩展模块
        void DeleteGroup(string param);

        //获取DP扩展模块
        JToken GetGroup(string param);

        //获取DP扩展模块列表
        JArray GetGroupList(string param);

        //根据设备ID获取DP扩展模块列表
        JArray GetGroupListByDeviceId(string param);
    }
}
