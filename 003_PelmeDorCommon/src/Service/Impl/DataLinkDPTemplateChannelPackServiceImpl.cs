/*
 * Creates and deletes DP extension-module pack templates together with their channel groups. It
 * talks to the data service through ServerClient requests and hands child records to
 * ChannelGroupService. Adding goes from the list to each pack: one /DP/Template/AddPack request
 * stores the pack, and the id it returns becomes the parent of the output and input channel
 * entries passed to the group service. Deleting goes the other way: the pack list is fetched for a
 * key, and for each pack its channel groups are removed before the pack record itself. Values set
 * inside Success callbacks are read right after Request() returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "DataLinkDPTemplateChannelPackService" }, Types = new Type[] { typeof(IDataLinkDPTemplateChannelPackService) })]
    public class DataLinkDPTemplateChannelPackServiceImpl : IDataLinkDPTemplateChannelPackService
    {
        static private Logger log = LogManager.GetCurrentClassLogger();

        // Injected by the app container; every data-service request in this class goes through it.
        [AppResource]
        public IEventServerClient ServerClient;
        // Resolved by name; it receives the renumbered channel list in AddPack and the pack id in
        // DeletePack.
        [AppResource("DataLinkDPTemplateChannelGroupService")]
        public IDataLinkDPTemplateChannelGroupService ChannelGroupService;

        // Every element of packJArray is added with the same addPackListParam, so all packs share
        // one parent and the same parent naming; the pack ids AddPack returns are discarded here.
        public void AddPackList(JToken addPackListParam, JArray packJArray)
        {
            log.Debug("添加DP扩展模块分组模板列表...");

            foreach (JToken packJToken in packJArray)
            {
                AddPack(addPackListParam, packJToken);
            }

            log.Debug("添加完成");
        }

        // Returns the new pack id, or null when the AddPack request fails or its reply is not a
        // string; in that case no channel groups are created.
        public string AddPack(JToken addPackParam, JToken packJToken)
        {
            log.Debug("添加DP扩展模块分组模板...");

            string parentId = addPackParam.Value<string>("ParentId");

            // 从数据库组模板表里查询到的对象不会含有网络从站和DP扩展模块从站的信息
            // 所以这里需要把DeviceType从参数传过来
            string deviceType = addPackParam.Value<string>("DeviceType");
            string parentGGroupName = addPackParam.Value<string>("ParentGGroupName");
            string parentGVariableName = addPackParam.Value<string>("ParentGVariableName");
            string parentDescription = addPackParam.Value<string>("ParentDescription");

            string moduleType = packJToken.Value<string>("ModuleType");
            string moduleTypeName = packJToken.Value<string>("ModuleTypeName");
            string position = packJToken.Value<string>("Position");
            string ioType = packJToken.Value<string>("IOType");
            UInt64 outputAddress = packJToken.Value<UInt64>("OutputAddress");
            UInt64 inputAddress = packJToken.Value<UInt64>("InputAddress");
            int orderNumber = packJToken.Value<int>("OrderNumber");

            JArray outputModuleList = packJToken["OutputModuleList"] as JArray;
            JArray inputModuleList = packJToken["InputModuleList"] as JArray;

            // Example: ModuleTypeName "AI" and Position "3" give the name "AI_3" and the
            // description parentDescription + " IO(3)".
            string name = moduleTypeName + "_" + position;
            string pack_description = parentDescription + " IO(" + position + ")";

            // 将输出通道放在输入通道之前：先遍历输出列表，再遍历输入列表。
            // 通道模板排序时从0开始编号。
            JArray outputInputModuleList = new JArray();
            // Example: two outputs and three inputs get OrderNumber 0 and 1 for the outputs and 2,
            // 3 and 4 for the inputs, whatever order numbers they carried before.
            int channelOrder = 0;
            if (outputModuleList != null && outputModuleList.Count > 0)
            {
                foreach (JToken outputModuleToken in outputModuleList)
                {
                    // Cloning leaves the caller's OutputModuleList and InputModuleList untouched
                    // while OrderNumber is overwritten on the copies.
                    JToken cloneToken = outputModuleToken.DeepClone();
                    cloneToken["OrderNumber"] = channelOrder;
                    channelOrder++;
                    outputInputModuleList.Add(cloneToken);
                }
            }
            if (inputModuleList != null && inputModuleList.Count > 0)
            {
                foreach (JToken inputModuleToken in inputModuleList)
                {
                    JToken cloneToken = inputModuleToken.DeepClone();
                    cloneToken["OrderNumber"] = channelOrder;
                    channelOrder++;
                    outputInputModuleList.Add(cloneToken);
                }
            }

            log.Debug("调用数据库模块添加DP扩展模块分组模板");
            string packId = null;
            JToken param = new JObject();
            param["ParentId"] = parentId;
            param["Name"] = name;
            param["ModuleType"] = moduleType;
            param["ModuleTypeName"] = moduleTypeName;
            // Position is sent as a number; int.Parse throws on a null or non-numeric Position
            // before any request is sent.
            param["Position"] = int.Parse(position);
            param["IOType"] = ioType;
            param["OutputAddress"] = outputAddress;
            param["InputAddress"] = inputAddress;
            param["OrderNumber"] = orderNumber;
            param["Description"] = pack_description;
            ServerClient.CreateRequest("/DP/Template/AddPack", param).Success((object groupIdObject) =>
            {
                log.Debug("数据库模块成功添加DP扩展模块分组模板");
                // A reply that is not a string leaves packId null, and the check below then treats
                // it like a failed insert.
                packId = groupIdObject as string;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加DP扩展模块分组模板");
            }
            ).Request();

            // Channel groups are created only when the pack was added and packId is set.
            if (packId != null && outputInputModuleList.Count > 0)
            {
                JToken addChannelListParam = new JObject();
                addChannelListParam["ParentId"] = packId;
                addChannelListParam["DeviceType"] = deviceType; // 继续传递下去
                addChannelListParam["ParentGVariableName"] = parentGVariableName;
                addChannelListParam["ParentDescription"] = parentDescription;
                // The group service gets the renumbered clones, so outputs always precede inputs
                // in the stored channel groups.
                ChannelGroupService.AddGroupList(addChannelListParam, outputInputModuleList);
            }

            log.Debug("添加完成");

            return packId;
        }

        // param goes unchanged to /DP/Template/GetPackList; a failed request, a reply that is not
        // an array, or an empty array means nothing is deleted.
        public void DeletePackList(string param)
        {
            log.Debug("删除DP扩展模块分组模板列表...");

            log.Debug("调用数据库模块获取需要删除的DP扩展模块分组模板列表");
            JArray packJArray = null;
            ServerClient.CreateRequest("/DP/Template/GetPackList", param).Success((object groupListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的DP扩展模块分组模板列表");
                packJArray = groupListObject as JArray;
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的DP扩展模块分组模板列表");
            }
            ).Request();

            if (packJArray != null && packJArray.Count > 0)
            {
                foreach (JToken packJToken in packJArray)
                {
                    DeletePack(packJToken);
                }
            }

            log.Debug("删除完成");
        }

        // param must carry an "Id". The channel groups under that id are deleted first and the
        // pack record after them, so the children are gone before their parent.
        public void DeletePack(JToken param)
        {
            log.Debug("删除DP扩展模块分组模板...");

            string id = param.Value<string>("Id");

            ChannelGroupService.DeleteGroupList(id);

            log.Debug("调用数据模块删除DP扩展模块模板");
            ServerClient.CreateRequest("/DP/Template/DeletePack", id).Success((object _) =>
            {
                log.Debug("数据模块成功删除DP扩展模块模板");
            }
            ).Error((Exception ex) =>
            {
                log.Error(ex, "数据模块未能成功删除DP扩展模块模板");
            }
            ).Request();

            log.Debug("删除完成");
        }
    }
}
