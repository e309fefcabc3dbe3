/*
 * Builds the group entries for one PLC device, each with its computed address, size and variables.
 * GetGroupList fetches the device's raw groups from "/PLC/GetGroupList" and passes each one to
 * GetGroup. GetGroup chains four requests: a key made of the group Id, a fixed storage area and a
 * category finds a block record, and that record's Id yields an absolute address. The address and
 * the block's UsedSize each then go through "/CALVOMEX/GenerateAddress", whose AddrOffset becomes
 * the group's AddrOffset and ByteCount. It then nests the group's variables from
 * PLCVariableBuilder, and any failed step throws out of the whole build.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PLC分组构建器服务实现
    /// </summary>
    [AppServiceAttribute(Name = "PLCVariableGroupBuilder", Type = typeof(IPLCVariableGroupBuilder))]
    public class PLCVariableGroupBuilderImpl : IPLCVariableGroupBuilder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// PLC变量构建器
        /// </summary>
        [AppResource("PLCVariableBuilder")]
        public IPLCVariableBuilder VariableService;
        /// <summary>
        /// 获取PLC分组列表
        /// </summary>
        /// <param name="param">设备Id</param>
        /// <returns>PLC分组列表</returns>
        public JArray GetGroupList(string param)
        {
            log.Debug("获取PLC变量分组列表...");
            JArray groupJArray = null;
            log.Debug("调用数据库模块获取PLC变量分组列表");
            JArray groupListJArray = null;
            ServerClient.CreateRequest("/PLC/GetGroupList", param).Success(delegate (Object groupListObject)
            {
                log.Debug("数据库模块成功获取PLC变量分组列表");
                groupListJArray = groupListObject as JArray;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "数据库模块未能成功获取PLC变量分组列表");
            }).Request();
            if (groupListJArray != null && groupListJArray.Count > 0)
            {
                groupJArray = new JArray();
                // Unlike the device and variable lists, no OrderNumber is assigned here, so each
                // group keeps whatever OrderNumber its record carries.
                foreach (JToken groupJson in groupListJArray)
                {
                    JToken group = GetGroup(groupJson);
                    if (group != null)
                    {
                        groupJArray.Add(group);
                    }
                }
            }
            log.Debug("获取完成");
            // Null stands for "no groups", which the device builder turns into Count 0 with no
            // VariableGroupList.
            return groupJArray != null && groupJArray.Count > 0 ? groupJArray : null;
        }

        /// <summary>
        /// 获取PLC分组
        /// </summary>
        /// <param name="param">PLC分组Json</param>
        /// <returns>PLC分组</returns>
        public JToken GetGroup(JToken param)
        {
            log.Debug("获取PLC变量分组...");
            string id = param.Value<string>("Id");
            string storageArea = param.Value<string>("StorageArea");
            // This AddrOffset is the stored value and is output as PLCAddrOffset; the output
            // AddrOffset comes from the address service instead.
            int addrOffset = param.Value<int>("AddrOffset");
            int orderNumber = param.Value<int>("OrderNumber");

            log.Debug("调用内存管理模块获取PLC变量分组的内存分组");
            JToken mBlockJToken = null;

            // StorageArea in the key is the fixed value, not the storageArea read from the group.
            // Every lookup therefore uses the same area and category, with only DataId varying.
            JToken keyJson = new JObject();
            //key.DataId
            keyJson["DataId"] = id;
            //key.StorageArea
            keyJson["StorageArea"] = "M3";
            //key.Category
            keyJson["Category"] = "PLC";
            ServerClient.CreateRequest("/TMMM/GetGroupByKey", keyJson).Success(delegate (Object mBlockObject)
            {
                log.Debug("内存管理模块成功获取PLC变量分组的内存分组");
                mBlockJToken = mBlockObject as JToken;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "内存管理模块未能成功获取PLC变量分组的内存分组");
            }).Request();
            if (mBlockJToken == null)
            {
                throw new System.NullReferenceException("无法获取PLC变量分组的内存分组");
            }
            // The block record supplies both this Id, used for the absolute address request, and
            // UsedSize, used for the byte count below.
            string mId = mBlockJToken.Value<string>("Id");

            log.Debug("调用内存管理模块获取PLC变量分组的地址");
            int address = 0;
            // An int cannot be null, so this flag, not the value, tells whether Success ran. A
            // genuine address of 0 is still accepted.
            bool addressFound = false;
            // When this call fails, the exception below ends the build.
            ServerClient.CreateRequest("/TMMM/Group/GetAbsoluteAddress", mId).Success(delegate (Object addressObject)
            {
                log.Debug("内存管理模块成功获取PLC变量分组的地址");
                address = (int)addressObject;
                addressFound = true;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "内存管理模块未能成功获取PLC变量分组的地址");
            }).Request();
            if (!addressFound)
            {
                throw new System.NullReferenceException("无法获取PLC变量分组的地址");
            }
            log.Debug("调用全局变量管理模块获取PLC变量分组的地址");
            JToken addressJToken = null;
            // The same endpoint converts both the absolute address here and UsedSize below, and
            // only AddrOffset is kept from each response.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address).Success(delegate (Object addressObject)
            {
                log.Debug("全局变量管理模块成功获取PLC变量分组的地址");
                addressJToken = addressObject as JToken;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "全局变量管理模块未能成功获取PLC变量分组的地址");
            }).Request();
            if (addressJToken == null)
            {
                throw new System.NullReferenceException("无法获取PLC变量分组的地址");
            }
            int startAddr = addressJToken.Value<int>("AddrOffset");
            int usedSize = mBlockJToken.Value<int>("UsedSize");
            int byteCount = 0;
            log.Debug("调用全局变量管理模块获取PLC变量分组的字节数");
            JToken byteCountJToken = null;
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", usedSize).Success(delegate (Object byteCountObject)
            {
                log.Debug("全局变量管理模块成功获取PLC变量分组的字节数");
                byteCountJToken = byteCountObject as JToken;
            }).Error(delegate (System.Exception ex)
            {
                log.Error(ex, "全局变量管理模块未能成功获取PLC变量分组的字节数");
            }).Request();
            if (byteCountJToken == null)
            {
                throw new System.NullReferenceException("无法获取PLC变量分组的字节数");
            }
            // ByteCount is taken from that AddrOffset. For example, if the service answers
            // UsedSize with AddrOffset 8, the group reports ByteCount 8.
            byteCount = byteCountJToken.Value<int>("AddrOffset");
            int count = 0;
            //调用PLC变量构建器中接口获取PLC变量列表
            JArray variableList = VariableService.GetVariableList(id);
            if (variableList != null && variableList.Count > 0)
            {
                count = variableList.Count;
            }
            JToken group = new JObject();
            group["StorageArea"] = storageArea;
            group["AddrOffset"] = startAddr;
            group["PLCAddrOffset"] = addrOffset;
            group["ByteCount"] = byteCount;
            group["Count"] = count;
            group["OrderNumber"] = orderNumber;
            if (variableList != null && variableList.Count > 0)
            {
                group["VariableList"] = variableList;
            }
            log.Debug("获取完成");
            return group;
        }
    }
}
