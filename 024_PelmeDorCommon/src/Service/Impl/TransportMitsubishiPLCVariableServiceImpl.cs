/*
 * Stores, changes and removes Mitsubishi PLC variables through database requests on the
 * event-server client, and records the storage areas each change touches in the caller's context.
 * Add, update and delete each append storage area names to the StorageAreaList array of the shared
 * context token, so the caller must supply that array and read it afterwards. The list methods
 * simply loop over the single-item methods. AllocVariable places an existing variable in its
 * variable group: it links the variable to the group, creates a memory variable, converts the
 * memory address into a group address and registers a global variable. It then updates the group's
 * EndAddress and VarCount in the context. Every failed request is logged and then raised as a
 * NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered with the application container under this name and interface. The injected
    /// ServerClient is the class's only collaborator.
    /// </summary>
    [AppService(Name = "TransportMitsubishiPLCVariableService", Type = typeof(ITransportMitsubishiPLCVariableService))]
    public class TransportMitsubishiPLCVariableServiceImpl : ITransportMitsubishiPLCVariableService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 构建实例
        /// </summary>
        public TransportMitsubishiPLCVariableServiceImpl()
        {

        }

        /// <summary>
        /// 添加三菱PLC变量列表
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="addVariableListParam"></param>
        /// <param name="variableJArray"></param>
        /// <returns></returns>
        public JArray AddVariableList(JToken contextJToken, JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加三菱PLC变量列表...");

            JArray changeStorageAreaList = null;

            // 读取参数
            string variableGroupId = addVariableListParam.Value<string>("ParentId");

            // 构建参数
            JToken addVariableParam = new JObject();
            // Only ParentId is carried into the per-variable parameter. Other keys of
            // addVariableListParam are not passed on.
            addVariableParam["ParentId"] = variableGroupId;

            // 执行添加
            List<string> changeStorageAreaL = new List<string>();
            foreach (JToken variableJToken in variableJArray)
            {
                // Each call gets its own copy of the parameter object. AddVariable returns the new
                // variable id, so the collected list holds ids in input order, not storage areas.
                // An exception from any call stops the loop, and variables added before it remain
                // stored.
                string changeStorageArea = AddVariable(contextJToken, addVariableParam.DeepClone(), variableJToken);
                if (changeStorageArea != null && changeStorageArea.Length > 0)
                {
                    changeStorageAreaL.Add(changeStorageArea);
                }
            }
            if (changeStorageAreaL.Count > 0)
            {
                changeStorageAreaList = JArray.FromObject(changeStorageAreaL);
            }

            log.Debug("添加完成");
            // Returns null rather than an empty array when variableJArray is empty. The touched
            // storage areas are reported only through the context's StorageAreaList.
            if (changeStorageAreaList != null && changeStorageAreaList.Count > 0)
            {
                return changeStorageAreaList;
            }
            return null;
        }

        /// <summary>
        /// 添加三菱PLC变量
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="addVariableParam"></param>
        /// <param name="variableJToken"></param>
        /// <returns></returns>
        public string AddVariable(JToken contextJToken, JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加三菱PLC变量...");

            // Precondition: contextJToken must hold a StorageAreaList array. The array is read
            // here but appended to only after the database add succeeds.
            JArray changeStorageAreaList = contextJToken["StorageAreaList"] as JArray;

            // 读取参数
            string variableGroupId = addVariableParam.Value<string>("ParentId");
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            bool opc = variableJToken.Value<bool>("OPC");
            string plcAddress = variableJToken.Value<string>("PLCAddress");
            string storageArea = variableJToken.Value<string>("StorageArea");
            string sizePrefix = variableJToken.Value<string>("SizePrefix");
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            string description = variableJToken.Value<string>("Description");

            // 添加PLC变量
            log.Debug("调用数据库模块添加PLC变量");
            string variableId = null;
            // Fields are copied one by one from the input, so keys not listed here are not stored.
            // OrderNumber is always sent as 0.
            JToken addVariableJToken = new JObject();
            addVariableJToken["ParentId"] = variableGroupId;
            addVariableJToken["Name"] = name;
            addVariableJToken["DataType"] = dataType;
            addVariableJToken["IOType"] = ioType;
            addVariableJToken["OPC"] = opc;
            addVariableJToken["PLCAddress"] = plcAddress;
            addVariableJToken["StorageArea"] = storageArea;
            addVariableJToken["SizePrefix"] = sizePrefix;
            addVariableJToken["AddrOffset"] = addrOffset;
            addVariableJToken["BitOffset"] = bitOffset;
            addVariableJToken["OrderNumber"] = 0;
            addVariableJToken["Description"] = description;
            ServerClient.CreateRequest("/PLC/AddVariable", addVariableJToken).Success(variableIdObject =>
            {
                log.Debug("数据库模块成功添加PLC变量");
                // The database module answers with the new id. A non-string or empty answer counts
                // as failure, the same as a request error.
                variableId = variableIdObject as string;
            }).Error(ex =>
            {
                log.Debug("数据库模块未能成功添加PLC变量");
            }).Request();
            if (variableId == null || variableId.Length < 1)
            {
                throw new System.NullReferenceException("无法添加PLC变量");
            }

            // 添加变更存储区域
            changeStorageAreaList.Add(storageArea);

            log.Debug("添加完成");
            return variableId;
        }

        /// <summary>
        /// 修改三菱PLC变量列表
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variableJArray"></param>
        public void UpdateVariableList(JToken contextJToken, JArray variableJArray)
        {
            log.Debug("修改三菱PLC变量列表...");

            foreach (JToken variableJToken in variableJArray)
            {
                // Items are updated and recorded in the context one at a time. A failure stops the
                // loop, and earlier updates remain saved.
                UpdateVariable(contextJToken, variableJToken);
            }

            log.Debug("修改完成");
        }

        /// <summary>
        /// 修改三菱PLC变量
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variableJToken"></param>
        public void UpdateVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("修改三菱PLC变量...");

            JArray changeStorageAreaList = contextJToken["StorageAreaList"] as JArray;

            // 读取参数
            string id = variableJToken.Value<string>("Id");
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            bool opc = variableJToken.Value<bool>("OPC");
            string plcAddress = variableJToken.Value<string>("PLCAddress");
            string storageArea = variableJToken.Value<string>("StorageArea");
            string sizePrefix = variableJToken.Value<string>("SizePrefix");
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            string description = variableJToken.Value<string>("Description");

            // 获取需要修改的PLC变量
            log.Debug("调用数据库模块获取需要修改的PLC变量");
            JToken oldVariableJToken = null;
            // The stored record is fetched first so that its old storage area is known and its
            // other fields can be kept.
            ServerClient.CreateRequest("/PLC/GetVariable", id).Success(oldVariableObject =>
            {
                log.Debug("数据库模块成功获取需要修改的PLC变量");
                oldVariableJToken = oldVariableObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功获取需要修改的PLC变量");
            }).Request();
            if (oldVariableJToken == null)
            {
                throw new NullReferenceException("无法获取需要修改的PLC变量");
            }
            string oldStorageArea = oldVariableJToken.Value<string>("StorageArea");

            // 修改PLC变量
            log.Debug("调用数据库模块修改PLC变量");
            // Starting from a deep copy of the stored record keeps every stored field not
            // overwritten below. The Id from variableJToken is used only for the lookup, and the
            // fetched token itself is not modified.
            JToken updateVariableJToken = oldVariableJToken.DeepClone();
            updateVariableJToken["Name"] = name;
            updateVariableJToken["DataType"] = dataType;
            updateVariableJToken["IOType"] = ioType;
            updateVariableJToken["OPC"] = opc;
            updateVariableJToken["PLCAddress"] = plcAddress;
            updateVariableJToken["StorageArea"] = storageArea;
            updateVariableJToken["SizePrefix"] = sizePrefix;
            updateVariableJToken["AddrOffset"] = addrOffset;
            updateVariableJToken["BitOffset"] = bitOffset;
            updateVariableJToken["Description"] = description;
            bool updated = false;
            // updated is set only in the Success callback, so any request error ends in the
            // exception below before the context list changes.
            ServerClient.CreateRequest("/PLC/UpdateVariable", updateVariableJToken).Success(_ =>
            {
                log.Debug("数据库模块成功修改PLC变量");
                updated = true;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功修改PLC变量");
            }).Request();
            if (!updated)
            {
                throw new NullReferenceException("无法修改PLC变量");
            }

            // 添加变更存储区域
            if (oldStorageArea != storageArea)
            {
                // A variable that moves touches both areas. Moving from area A to area B appends A
                // and then B, while an unchanged area is appended once.
                changeStorageAreaList.Add(oldStorageArea);
            }
            changeStorageAreaList.Add(storageArea);

            log.Debug("修改完成");
        }

        /// <summary>
        /// 删除三菱PLC变量列表
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variableJArray"></param>
        public void DeleteVariableList(JToken contextJToken, JArray variableJArray)
        {
            log.Debug("删除三菱PLC变量列表...");

            foreach (JToken variableJToken in variableJArray)
            {
                // The first failure throws, and the remaining items are left undeleted.
                DeleteVariable(contextJToken, variableJToken);
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除三菱PLC变量
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variableJToken"></param>
        public void DeleteVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("删除三菱PLC变量...");

            JArray changeStorageAreaList = contextJToken["StorageAreaList"] as JArray;

            // 读取参数
            string id = variableJToken.Value<string>("Id");
            // Only Id and StorageArea are read. The area recorded in the context comes from the
            // caller's token, not from the database record.
            string storageArea = variableJToken.Value<string>("StorageArea");

            // 删除PLC变量
            log.Debug("调用数据库模块删除PLC变量");
            // The storage area is appended to the list only after the delete request succeeds.
            bool deleted = false;
            ServerClient.CreateRequest("/PLC/DeleteVariable", id).Success(_ =>
            {
                log.Debug("数据库模块成功删除PLC变量");
                deleted = true;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功删除PLC变量");
            }).Request();
            if (!deleted)
            {
                throw new NullReferenceException("无法删除PLC变量");
            }

            // 添加变更存储区域
            changeStorageAreaList.Add(storageArea);

            log.Debug("删除完成");
        }


        /// <summary>
        /// 分配变量
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variableJToken"></param>
        public void AllocVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("分配三菱PLC变量...");

            // 读取上下文
            JToken gGroupJToken = contextJToken["GGroup"];
            // The context must carry GGroup and VariableGroup tokens. VariableGroup is written to
            // at the end, so the caller sees the updated EndAddress and VarCount.
            string gGroupId = gGroupJToken.Value<string>("DataId");
            string gGroupName = gGroupJToken.Value<string>("Name");

            JToken variableGroupJToken = contextJToken["VariableGroup"];
            string variableGroupId = variableGroupJToken.Value<string>("Id");
            string mBlockId = variableGroupJToken.Value<string>("MBlockId");
            int groupAddrOffset = variableGroupJToken.Value<int>("AddrOffset");
            // VarCount is incremented and stored back only after every request below succeeds.
            int variableCount = variableGroupJToken.Value<int>("VarCount");

            // 读取参数
            string id = variableJToken.Value<string>("Id");
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            bool opc = variableJToken.Value<bool>("OPC");
            string storageArea = variableJToken.Value<string>("StorageArea");
            // AddrOffset and BitOffset give the variable's PLC position, which is converted into a
            // memory position below.
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            string description = variableJToken.Value<string>("Description");

            // 计算变量的偏移位置
            int mAddrOffset = addrOffset - groupAddrOffset;
            // This is a bit index relative to the group start: the address distance times 8, plus
            // the bit. Example: AddrOffset 12, group AddrOffset 10 and BitOffset 3 give (12 - 10)
            // * 8 + 3 = 19, which is sent below as StartIndex.
            mAddrOffset *= 8;
            mAddrOffset += bitOffset;

            // 获取数据类型
            log.Debug("调用公共模块获取数据类型");
            JToken dataTypeJToken = null;
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType).Success(dataTypeObject =>
            {
                log.Debug("公共模块成功获取数据类型");
                dataTypeJToken = dataTypeObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "公共模块未能成功获取数据类型");
            }).Request();
            if (dataTypeJToken == null)
            {
                throw new NullReferenceException("无法获取数据类型：" + dataType);
            }
            // Size from the data type record is used as the memory variable size and, via Size /
            // 8, as a byte count, so it is treated as a number of bits.
            int variableSize = dataTypeJToken.Value<int>("Size");

            // 添加PLC变量分组关系
            log.Debug("调用数据库模块添加PLC变量分组关系");
            JToken relationJToken = new JObject();
            relationJToken["GroupId"] = variableGroupId;
            relationJToken["VariableId"] = id;
            bool relationAdded = false;
            // The steps run in a fixed order, and each throws before the next begins: group
            // relation, memory variable, absolute address, address conversion, then global
            // variable.
            ServerClient.CreateRequest("/PLC/VariableGroup/AddRelation", relationJToken).Success(_ =>
            {
                log.Debug("数据库模块成功添加PLC变量分组关系");
                relationAdded = true;
            }).Error(ex =>
            {
                log.Error(ex, "数据库模块未能成功添加PLC变量分组关系");
            }).Request();
            if (!relationAdded)
            {
                throw new NullReferenceException("无法添加PLC变量分组关系");
            }

            // 添加PLC变量的内存变量
            log.Debug("调用内存管理模块添加PLC变量的内存变量");
            string mVariableId = null;
            JToken mVariableJToken = new JObject();
            // The memory variable is placed in the variable group's memory block, area M3,
            // category PLC, with Size and MinSize both set to the type size.
            mVariableJToken["ParentId"] = mBlockId;
            mVariableJToken["DataId"] = id;
            mVariableJToken["StorageArea"] = "M3";
            mVariableJToken["Category"] = "PLC";
            mVariableJToken["Size"] = variableSize;
            mVariableJToken["MinSize"] = variableSize;
            mVariableJToken["StartIndex"] = mAddrOffset;
            ServerClient.CreateRequest("/TMMM/InsertVariable", mVariableJToken).Success(mVariableIdObject =>
            {
                log.Debug("内存管理模块成功添加PLC变量的内存变量");
                mVariableId = mVariableIdObject as string;
            }).Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功添加PLC变量的内存变量");
            }).Request();
            if (mVariableId == null || mVariableId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC变量的内存变量");
            }

            // 获取PLC变量的内存地址
            log.Debug("调用内存管理模块获取PLC变量的内存地址");
            // A failed address request stops the method below, so address 0 is never used for it.
            int address = 0;
            bool addressFound = false;
            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId).Success(addressObject =>
            {
                log.Debug("内存管理模块成功获取PLC变量的内存地址");
                // The cast expects the reply to be a boxed int; a reply of any other type fails
                // here.
                address = (int)addressObject;
                addressFound = true;
            }).Error(ex =>
            {
                log.Error(ex, "内存管理模块未能成功获取PLC变量的内存地址");
            }).Request();
            if (!addressFound)
            {
                throw new NullReferenceException("无法获取PLC变量的内存地址");
            }

            // 反向解析PLC变量的内存地址为PLC地址
            log.Debug("调用全局变量管理模块获取PLC变量的地址");
            JToken addressJToken = null;
            // Turns the absolute memory address back into AddrOffset and BitOffset within the
            // group. These converted values, not the input offsets, are stored on the global
            // variable.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address).Success(addressObject =>
            {
                log.Debug("全局变量管理模块成功获取PLC变量的地址");
                addressJToken = addressObject as JToken;
            }).Error(ex =>
            {
                log.Error(ex, "全局变量管理模块未能成功获取PLC变量的地址");
            }).Request();
            if (addressJToken == null)
            {
                throw new NullReferenceException("无法获取PLC变量的地址");
            }
            int groupAddress = addressJToken.Value<int>("AddrOffset");
            int groupBit = addressJToken.Value<int>("BitOffset");

            // 添加PLC变量的全局变量
            log.Debug("调用全局变量管理模块添加PLC变量的全局变量");
            // The global variable is keyed by the PLC variable id, placed under the context's
            // global group, in area M3, category PLC.
            JToken gVariableJToken = new JObject();
            gVariableJToken["DataId"] = id;
            gVariableJToken["GroupId"] = gGroupId;
            gVariableJToken["GroupName"] = gGroupName;
            gVariableJToken["Name"] = name;
            gVariableJToken["DataType"] = dataType;
            gVariableJToken["StorageArea"] = "M3";
            gVariableJToken["Category"] = "PLC";
            gVariableJToken["AddrOffset"] = groupAddress;
            gVariableJToken["BitOffset"] = groupBit;
            gVariableJToken["OPC"] = opc;
            gVariableJToken["Description"] = description;
            bool gVariableAdded = false;
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", gVariableJToken).Success(_ =>
            {
                log.Debug("全局变量管理模块成功添加PLC变量的全局变量");
                gVariableAdded = true;
            }).Error(ex =>
            {
                log.Error(ex, "全局变量管理模块未能成功添加PLC变量的全局变量");
            }).Request();
            if (!gVariableAdded)
            {
                throw new NullReferenceException("无法添加PLC变量的全局变量");
            }

            // EndAddress is one past the variable's last byte. Sizes under 8 take one byte, and
            // larger sizes take Size / 8 bytes with integer division. Example: with AddrOffset 12,
            // Size 1 gives 13, Size 16 gives 14 and Size 12 gives 13.
            int endAddress = addrOffset;
            if (variableSize < 8)
            {
                endAddress++;
            }
            else
            {
                int addrOffset2 = variableSize / 8;
                endAddress += addrOffset2;
            }
            // The value is overwritten rather than maximised, so after several calls it holds the
            // end of the most recently allocated variable.
            variableGroupJToken["EndAddress"] = endAddress;

            // VarCount grows by one per successful allocation and is written back to the context
            // group.
            variableCount++;
            variableGroupJToken["VarCount"] = variableCount;

            log.Debug("分配完成");
        }
    }
}
