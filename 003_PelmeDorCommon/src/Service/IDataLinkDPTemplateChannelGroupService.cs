/*
 * Template DataLink module contract: the add and delete pairs of IDataLinkDPChannelGroupService,
 * without the flush methods.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkDPTemplateChannelGroupService
    {
        //添加扩展模块列表
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);

        //添加扩展模块
        string AddGroup(JToken addGroupParam, JToken groupJToken);

        //删除扩展模块列表
        void DeleteGroupList(string param);

        //删除扩展模块
        void DeleteGroup(JToken param);

    }
}
