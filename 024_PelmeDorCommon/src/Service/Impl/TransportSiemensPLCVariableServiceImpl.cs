/*
 * Adds, updates, deletes and allocates Siemens PLC variables through requests on the injected
 * event server client to database, memory-management and global-variable modules. Each method
 * reads fields from JSON tokens and issues its requests in a fixed order. It reads the callbacks'
 * results right after Request() and throws NullReferenceException when a result is missing, so a
 * later step runs only after every earlier one succeeded. Add, update and delete append the
 * affected storage areas to the caller's contextJToken["StorageAreaList"] JArray. AllocVariable
 * reads GGroup and VariableGroup from the context and writes EndAddress and VarCount back into
 * VariableGroup.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using System;
using System.Runtime;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportSiemensPLCVariableService", Type = typeof(ITransportSiemensPLCVariableService))]
    public class TransportSiemensPLCVariableServiceImpl : ITransportSiemensPLCVariableService
    {
        /*系统日志对象*/
        private static Logger log = LogManager.GetCurrentClassLogger();

        /*事件服务客户端链接资源*/
        [AppResource]
        public IEventServerClient ServerClient;

        /**
         * 添加西门子PLC变量列表
         * @param contextJToken
         * @param addVariableListParam
         * @param variableJArray
         * @return JArray
         */
        public JArray AddVariableList(JToken contextJToken, JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加西门子PLC变量列表...");
            /*创建新建了PLC变量的存储区域类型*/
            JArray addedStorageAreaJArray = null;
            /*获取父对象身份编号*/
            string parentId = addVariableListParam.Value<string>("ParentId");
            // This template carries only ParentId and is cloned for each variable, so no call can
            // alter the parameter the next one receives.
            JToken addVariableParam = new JObject();
            addVariableParam["ParentId"] = parentId;
            /*创建新建了PLC变量的存储区域类型列表*/
            List<string> addedStorageAreaList = new List<string>();
            /*遍历循环添加PLC变量列表，与添加PLC变量不同的一个返回值判断方式*/
            foreach (JToken variableJToken in variableJArray)
            {
                // AddVariable returns the new variable's id, so the collected list holds the ids
                // of added variables. If AddVariable throws, the loop stops and the exception
                // reaches the caller.
                string storageArea = this.AddVariable(contextJToken, addVariableParam.DeepClone(), variableJToken);
                if ((null != storageArea) && (storageArea.Length > 0))
                {
                    addedStorageAreaList.Add(storageArea);
                }
            }
            if (addedStorageAreaList.Count > 0)
            {
                addedStorageAreaJArray = JArray.FromObject(addedStorageAreaList);
            }
            log.Debug("添加完成");
            // The array exists only when something was collected, so an empty input array yields
            // null, not an empty JArray.
            if ((null != addedStorageAreaJArray) && (addedStorageAreaJArray.Count > 0))
            {
                return addedStorageAreaJArray;
            }
            else
            {
                return null;
            }
        }

        /**
         * 添加西门子PLC变量
         * @param contextJToken - 上下文对象
         * @param addVariableParam - 添加PLC变量参数
         * @param variableJToken - 西门子PLC变量对象
         * @return string
         */
        public string AddVariable(JToken contextJToken, JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加西门子PLC变量...");
            // The context must hold a JArray under StorageAreaList; a missing key or another token
            // type makes the as cast yield null.
            JArray storageAreaJArray = contextJToken["StorageAreaList"] as JArray;

            string parentId = addVariableParam.Value<string>("ParentId");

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

            log.Debug("调用数据库模块添加PLC变量");
            string variableId = null;
            JToken variableDataJToken = new JObject();
            variableDataJToken["ParentId"] = parentId;
            variableDataJToken["Name"] = name;
            variableDataJToken["DataType"] = dataType;
            variableDataJToken["IOType"] = ioType;
            variableDataJToken["OPC"] = opc;
            variableDataJToken["PLCAddress"] = plcAddress;
            variableDataJToken["StorageArea"] = storageArea;
            variableDataJToken["SizePrefix"] = sizePrefix;
            variableDataJToken["AddrOffset"] = addrOffset;
            variableDataJToken["BitOffset"] = bitOffset;
            // New records always start with OrderNumber 0.
            variableDataJToken["OrderNumber"] = 0;
            variableDataJToken["Description"] = description;
            // variableId is read right after Request(), so this relies on Success having run by
            // the time Request() returns. The Error callback only logs and leaves the id null.
            ServerClient.CreateRequest("/PLC/AddVariable", variableDataJToken)
            .Success((object variableIdObject) =>
            {
                log.Debug("数据库模块成功添加PLC变量");
                variableId = variableIdObject as string;
            })
            .Error((Exception ex) =>
            {
                log.Debug("数据库模块未能成功添加PLC变量");
            }
            )
            .Request();

            // A failed request and an empty id both end here, and the storage area is recorded
            // only after this check passes.
            if ((null == variableId) || (variableId.Length < 1)) 
            {
                throw new NullReferenceException("无法添加PLC变量");
            }

            // JArray.Add does not skip duplicates, so adding several variables in one area records
            // that area once per variable.
            storageAreaJArray.Add(storageArea);

            log.Debug("添加完成");

            return variableId;
        }

        /**
         * 修改西门子PLC变量列表
         * @param contextJToken
         * @param variableJArray
         */
        public void UpdateVariableList(JToken contextJToken, JArray variableJArray)
        {
            log.Debug("修改西门子PLC变量列表...");
            /*遍历修改PLC变量列表*/
            foreach (JToken variableJToken in variableJArray)
            {
                this.UpdateVariable(contextJToken, variableJToken);
            }
            log.Debug("修改完成");
        }

        /**
         * 修改西门子PLC变量
         * @param contextJToken
         * @param variableJToken
         */
        public void UpdateVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("修改西门子PLC变量...");
            JArray storageAreaJArray = contextJToken["StorageAreaList"] as JArray;

            string id = variableJToken.Value<string>("Id");

            string newName = variableJToken.Value<string>("Name");
            string newDataType = variableJToken.Value<string>("DataType");
            string newIoType = variableJToken.Value<string>("IOType");
            bool newOpc = variableJToken.Value<bool>("OPC");
            string newPlcAddress = variableJToken.Value<string>("PLCAddress");
            string newStorageArea = variableJToken.Value<string>("StorageArea");
            string newSizePrefix = variableJToken.Value<string>("SizePrefix");
            int newAddrOffset = variableJToken.Value<int>("AddrOffset");
            int newBitOffset = variableJToken.Value<int>("BitOffset");
            string newDescription = variableJToken.Value<string>("Description");

            log.Debug("调用数据库模块获取需要修改的PLC变量");
            JToken oldVariableJToken = null;
            // The stored record is fetched first, so every field the input does not set is carried
            // over into the update unchanged.
            ServerClient.CreateRequest("/PLC/GetVariable", id)
            .Success((object oldVariableObject) =>
            {
                log.Debug("数据库模块成功获取需要修改的PLC变量");
                oldVariableJToken = oldVariableObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要修改的PLC变量");
            }
            )
            .Request();
            if (null == oldVariableJToken)
            {
                throw new NullReferenceException("无法获取需要修改的PLC变量");
            }
            // This is read before the clone is edited, so it still holds the area the variable had
            // before this update.
            string oldStorageArea = oldVariableJToken.Value<string>("StorageArea");
            
            log.Debug("调用数据库模块修改PLC变量");
            JToken variableDataJToken = oldVariableJToken.DeepClone();
            variableDataJToken["Name"] = newName;
            variableDataJToken["DataType"] = newDataType;
            variableDataJToken["IOType"] = newIoType;
            variableDataJToken["OPC"] = newOpc;
            variableDataJToken["PLCAddress"] = newPlcAddress;
            variableDataJToken["StorageArea"] = newStorageArea;
            variableDataJToken["SizePrefix"] = newSizePrefix;
            variableDataJToken["AddrOffset"] = newAddrOffset;
            variableDataJToken["BitOffset"] = newBitOffset;
            variableDataJToken["Description"] = newDescription;
            // A failed update stops here, before the storage areas below are recorded.
            bool updated = false;
            ServerClient.CreateRequest("/PLC/UpdateVariable", variableDataJToken)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功修改PLC变量");
                updated = true;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改PLC变量");
            }
            )
            .Request();
            if (!updated)
            {
                throw new NullReferenceException("无法修改PLC变量");
            }

            // Moving a variable touches two areas: old "I" and new "Q" append both, while an
            // unchanged area is appended once.
            if (oldStorageArea != newStorageArea) 
            {
                storageAreaJArray.Add(oldStorageArea);
            }
            storageAreaJArray.Add(newStorageArea);

            log.Debug("修改完成");
        }

        /**
         * 删除西门子PLC变量列表
         * @param contextJToken
         * @param variableJArray
         */
        public void DeleteVariableList(JToken contextJToken, JArray variableJArray)
        {
            log.Debug("删除西门子PLC变量列表...");
            /*遍历删除PLC变量列表*/
            foreach (JToken variableJToken in variableJArray)
            {
                this.DeleteVariable(contextJToken, variableJToken);
            }
            log.Debug("删除完成");
        }

        /**
         * 删除西门子PLC变量
         * @param contextJToken
         * @param variableJToken
         */
        public void DeleteVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("删除西门子PLC变量...");
            JArray storageAreaJArray = contextJToken["StorageAreaList"] as JArray;

            // Only Id and StorageArea are read from the input; its other fields are ignored.
            string id = variableJToken.Value<string>("Id");
            string storageArea = variableJToken.Value<string>("StorageArea");

            log.Debug("调用数据库模块删除PLC变量");
            // A failed delete stops here, and the storage area comes from the input, not from the
            // stored record.
            bool deleted = false;
            ServerClient.CreateRequest("/PLC/DeleteVariable", id)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除PLC变量");
                deleted = true;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除PLC变量");
            }
            )
            .Request();
            if (!deleted)
            {
                throw new NullReferenceException("无法删除PLC变量");
            }

            storageAreaJArray.Add(storageArea);

            log.Debug("删除完成");
        }

        /**
         * 分配变量到变量组
         * @param contextJToken
         * @param variableJToken - 变量对象
         */
        public void AllocVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("分配西门子PLC变量...");
            // The context must hold GGroup and VariableGroup objects. VariableGroup is edited in
            // place at the end, and that is how the caller receives the new count and end address.
            JToken gGroup = contextJToken["GGroup"];
            // 全局分组数据身份编号
            string gGroupDataId = gGroup.Value<string>("DataId");
            string gGroupName = gGroup.Value<string>("Name");

            JToken vGroup = contextJToken["VariableGroup"];
            // 变量分组身份编号
            string vGroupId = vGroup.Value<string>("Id");
            // 内存块身份编号
            string mBlockId = vGroup.Value<string>("MBlockId");
            // 分组的地址偏移量
            int vGroupAddrOffset = vGroup.Value<int>("AddrOffset");
            // 变量数
            int varCount = vGroup.Value<int>("VarCount");

            // 变量身份编号
            string varId = variableJToken.Value<string>("Id");
            // 变量名称
            string varName = variableJToken.Value<string>("Name");
            // 变量数据类型
            string dataType = variableJToken.Value<string>("DataType");
            // 变量外部可访问
            bool opc = variableJToken.Value<bool>("OPC");
            // 变量存储区域
            string storageArea = variableJToken.Value<string>("StorageArea");
            // 变量的地址偏移量
            int varAddrOffset = variableJToken.Value<int>("AddrOffset");
            // 变量的二进制位偏移量
            int varBitOffset = variableJToken.Value<int>("BitOffset");
            // 变量备注
            string varDesc = variableJToken.Value<string>("Description");

            // 相对起始地址偏移量
            int startIndex = varAddrOffset - vGroupAddrOffset;
            // startIndex becomes a bit position relative to the group start. T entries span 5
            // bytes and C entries 3 bytes per address, and non-BOOL values skip the first byte.
            // With group offset 10, variable offset 12, area T, type INT and bit offset 0, the
            // result is (2*5+1)*8+0 = 88. Other areas use one byte per address, so an offset of 4
            // from the group with BOOL bit 3 gives 4*8+3 = 35.
            if (storageArea == "T")
            {
                startIndex *= 5;
                if (dataType != "BOOL") 
                {
                    startIndex += 1; // 需要跳过第一个字节
                }
            }
            else if (storageArea == "C")
            {
                startIndex *= 3;
                if (dataType != "BOOL")
                {
                    startIndex += 1; // 需要跳过第一个字节
                }
            }
            // 转换为二进制位计数
            startIndex *= 8;
            // 加上二进制位偏移量
            startIndex += varBitOffset;

            // 获取数据类型，获取数据类型的大小
            log.Debug("调用公共模块获取数据类型");
            JToken dataTypeJToken = null;
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
            .Success((object dataTypeObject) =>
            {
                log.Debug("公共模块成功获取数据类型");
                dataTypeJToken = dataTypeObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "公共模块未能成功获取数据类型");
            }
            )
            .Request();
            if (null == dataTypeJToken) 
            {
                throw new NullReferenceException("无法获取数据类型：" + dataType);
            }
            // Size feeds both the memory variable's Size and MinSize and the end-address step
            // below.
            int size = dataTypeJToken.Value<int>("Size");

            // 添加变量分组的PLC变量记录
            log.Debug("调用数据库模块添加PLC变量分组关系");
            JToken paramJToken = new JObject();
            paramJToken["GroupId"] = vGroupId;
            paramJToken["VariableId"] = varId;
            bool relationAdded = false;
            ServerClient.CreateRequest("/PLC/VariableGroup/AddRelation", paramJToken)
            .Success((object _) => 
            {
                log.Debug("数据库模块成功添加PLC变量分组关系");
                relationAdded = true;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加PLC变量分组关系");
            }
            )
            .Request();
            if (!relationAdded)
            {
                throw new NullReferenceException("无法添加PLC变量分组关系");
            }

            // 添加内存变量
            log.Debug("调用内存管理模块添加PLC变量的内存变量");
            string mVariableId = null;
            JToken mVariableDataJToken = new JObject();
            mVariableDataJToken["ParentId"] = mBlockId;
            mVariableDataJToken["DataId"] = varId;
            // Memory variables always go to area M3 with category PLC under the group's memory
            // block, starting at the bit position computed above.
            mVariableDataJToken["StorageArea"] = "M3";
            mVariableDataJToken["Category"] = "PLC";
            mVariableDataJToken["Size"] = size;
            mVariableDataJToken["MinSize"] = size;
            mVariableDataJToken["StartIndex"] = startIndex;
            // The returned memory-variable id is what the absolute-address request below needs.
            ServerClient.CreateRequest("/TMMM/InsertVariable", mVariableDataJToken)
            .Success((object mVariableIdObject) =>
            {
                log.Debug("内存管理模块成功添加PLC变量的内存变量");
                mVariableId = mVariableIdObject as string;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "内存管理模块未能成功添加PLC变量的内存变量");
            }
            )
            .Request();
            if ((null == mVariableId) || (mVariableId.Length < 1))
            {
                throw new NullReferenceException("无法添加PLC变量的内存变量");
            }

            // 获取开始存储地址
            log.Debug("调用内存管理模块获取PLC变量的内存地址");
            int address = 0;
            bool addressFound = false;
            // If this request fails, the exception below stops the addition.
            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
            .Success((object addressObject) =>
            {
                log.Debug("内存管理模块成功获取PLC变量的内存地址");
                // The cast unboxes, so the Success payload must be a boxed int; any other type
                // throws InvalidCastException inside the callback.
                address = (int) addressObject;
                addressFound = true;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "内存管理模块未能成功获取PLC变量的内存地址");
            }
            )
            .Request();
            if (!addressFound)
            {
                throw new NullReferenceException("无法获取PLC变量的内存地址");
            }

            // 生成标准化地址
            log.Debug("调用全局变量管理模块获取PLC变量的地址");
            JToken addressJToken = null;
            // The absolute memory address is turned into the AddrOffset and BitOffset pair that
            // the global variable record stores.
            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
            .Success((object addressObject) =>
            {
                log.Debug("全局变量管理模块成功获取PLC变量的地址");
                addressJToken = addressObject as JToken;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量管理模块未能成功获取PLC变量的地址");
            }
            )
            .Request();
            if (null == addressJToken)
            {
                throw new NullReferenceException("无法获取PLC变量的地址");
            }
            int addrOffset = addressJToken.Value<int>("AddrOffset");
            int bitOffset = addressJToken.Value<int>("BitOffset");

            // 创建全局变量
            log.Debug("调用全局变量管理模块添加PLC变量的全局变量");
            // The global variable keeps the PLC variable's name, type, OPC flag and description,
            // but it uses the generated M3 address instead of the PLC address. Its GroupId is the
            // global group's DataId, not the variable group's Id.
            JToken gVariableDataJToken = new JObject();
            gVariableDataJToken["DataId"] = varId;
            gVariableDataJToken["Name"] = varName;
            gVariableDataJToken["GroupId"] = gGroupDataId;
            gVariableDataJToken["GroupName"] = gGroupName;
            gVariableDataJToken["DataType"] = dataType;
            gVariableDataJToken["StorageArea"] = "M3";
            gVariableDataJToken["Category"] = "PLC";
            gVariableDataJToken["AddrOffset"] = addrOffset;
            gVariableDataJToken["BitOffset"] = bitOffset;
            gVariableDataJToken["OPC"] = opc;
            gVariableDataJToken["Description"] = varDesc;
            // A failed global variable add stops here, before the group counters are advanced.
            bool gVariableAdded = false;
            ServerClient.CreateRequest("/CALVOMEX/AddVariable", gVariableDataJToken)
            .Success((object _) =>
            {
                log.Debug("全局变量管理模块成功添加PLC变量的全局变量");
                gVariableAdded = true;
            })
            .Error((Exception ex) =>
            {
                log.Error(ex, "全局变量管理模块未能成功添加PLC变量的全局变量");
            }
            )
            .Request();
            if (!gVariableAdded)
            {
                throw new NullReferenceException("无法添加PLC变量的全局变量");
            }

            // 下一个变量地址偏移量，如果类型不是BOOL或不是Char，则存在结束地址
            int endAddrOffset = varAddrOffset;
            // Size is in bits. Sizes under 8 still take one address, so size 1 gives offset+1.
            // Larger types advance by whole bytes, so size 32 at offset 20 gives 24, and integer
            // division drops any remainder, so size 12 advances by 1.
            if (size < 8) 
            {
                endAddrOffset += 1;
            }
            else 
            {
                int byteSize = size / 8;
                endAddrOffset += byteSize; 
            }
            // These writes change the VariableGroup object inside contextJToken, so the caller
            // sees the new end address and the count raised by one.
            vGroup["EndAddress"] = endAddrOffset;
            varCount += 1;
            vGroup["VarCount"] = varCount;

            log.Debug("分配完成");
        }
    }
}
