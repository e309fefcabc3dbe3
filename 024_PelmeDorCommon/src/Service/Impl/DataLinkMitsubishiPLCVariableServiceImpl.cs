/*
 * Adds Mitsubishi PLC variables across several modules, and deletes them. AddVariableList gives
 * each variable entry its own deep copy of the shared context and calls AddVariable. AddVariable
 * asks for the data type size, computes a memory bit position and an absolute PLC offset, and gets
 * the address string from the configuration endpoint. It then creates the database variable and
 * its group relation, inserts a memory variable, reads that variable's absolute address, turns it
 * into a global address and registers a global variable. Steps whose results feed later steps
 * throw when the result is missing; the relation and global-variable requests only log their
 * failures. DeleteVariableList forwards a filter string to a single delete request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Only ServerClient is needed. The group service calls AddVariableList with a context built
    /// from the group it has just created.
    /// </summary>
    [AppService(
        Name = "DataLinkMitsubishiPLCVariableService",
        Type = typeof(IDataLinkMitsubishiPLCVariableService)
    )]
    public class DataLinkMitsubishiPLCVariableServiceImpl
        : IDataLinkMitsubishiPLCVariableService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// A clone per variable keeps the shared context unchanged between calls. The first
        /// variable that throws ends the loop, and the variables before it stay stored.
        /// </summary>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加三菱PLC变量列表...");

            foreach (JToken variableJToken in variableJArray)
            {
                AddVariable(addVariableListParam.DeepClone(), variableJToken);
            }

            log.Debug("添加完成");
        }

        public void AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加三菱PLC变量...");

            string parentId = addVariableParam.Value<string>("ParentId");
            string storageArea = addVariableParam.Value<string>("StorageArea");
            string groupId = addVariableParam.Value<string>("GroupId");
            int plcAddrOffset = addVariableParam.Value<int>("AddrOffset");
            string ggroupId = addVariableParam.Value<string>("GGroupId");
            string ggroupName = addVariableParam.Value<string>("GGroupName");
            string mBlockId = addVariableParam.Value<string>("MBlockId");

            // The per-variable AddrOffset and BitOffset are relative to the group. OPC is passed
            // through to both the database row and the global variable.
            string name = variableJToken.Value<string>("Name");
            string dataType = variableJToken.Value<string>("DataType");
            string ioType = variableJToken.Value<string>("IOType");
            int addrOffset = variableJToken.Value<int>("AddrOffset");
            int bitOffset = variableJToken.Value<int>("BitOffset");
            bool opc = variableJToken.Value<bool>("OPC");

            log.Debug("调用资源模块获取PLC变量的数据类型");

            JToken dataTypeJToken = null;

            // The data type name is sent as a bare string. The reply's Size becomes the memory
            // variable's Size.
            ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType)
                .Success((object dataTypeObject) =>
                {
                    log.Debug("资源模块成功获取PLC变量的数据类型");

                    dataTypeJToken = dataTypeObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "资源模块未能成功获取PLC变量的数据类型");
                })
                .Request();

            if (dataTypeJToken == null)
            {
                throw new NullReferenceException("无法获取PLC变量的数据类型");
            }

            int size = dataTypeJToken.Value<int>("Size");
            // mAddrOffset is the variable's bit position inside its group's memory block, taken
            // from the group-relative offsets. For example, AddrOffset 3 and BitOffset 5 give
            // 3*8+5 = 29, which is used as the memory StartIndex.
            int mAddrOffset = addrOffset * 8 + bitOffset;

            // From here addrOffset is absolute. For example, a group offset of 100 and a variable
            // offset of 3 give 103.
            addrOffset = plcAddrOffset + addrOffset;

            // For storage area "M" only, the absolute offset is folded into a single bit index and
            // BitOffset is cleared: 103 with bit 5 becomes 103*8+5 = 829 with bit 0. Other areas
            // keep the word offset and the bit offset apart. The address request and the database
            // row both get these adjusted values.
            if (storageArea == "M")
            {
                addrOffset = addrOffset * 8 + bitOffset;
                bitOffset = 0;
            }

            log.Debug("调用配置模块获取三菱PLC地址字符串");

            JToken addressJToken = null;
            JToken addressParam = new JObject();
            addressParam["StorageArea"] = storageArea;
            addressParam["DataType"] = dataType;
            addressParam["AddrOffset"] = addrOffset;
            addressParam["BitOffset"] = bitOffset;

            // The reply supplies PLCAddress and SizePrefix for this area, data type and the
            // adjusted offsets, and both are stored with the variable.
            ServerClient.CreateRequest("/Config/PLC/Mitsubishi/GetPLCAdderss", addressParam)
                .Success((object addressObject) =>
                {
                    log.Debug("配置模块成功获取三菱PLC地址字符串");

                    addressJToken = addressObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "配置模块未能成功获取三菱PLC地址字符串");
                })
                .Request();

            if (addressJToken == null)
            {
                throw new NullReferenceException("无法获取三菱PLC地址字符串：" + name);
            }

            string plcAddress = addressJToken.Value<string>("PLCAddress");
            string sizePrefix = addressJToken.Value<string>("SizePrefix");

            log.Debug("调用数据库模块添加PLC变量");

            // The variable row stores the adjusted offsets, not the group-relative ones, and
            // OrderNumber is always 0. The returned id links the relation, the memory variable and
            // the global variable that follow.
            string variableId = null;
            JToken variableParam = new JObject();
            variableParam["ParentId"] = parentId;
            variableParam["Name"] = name;
            variableParam["DataType"] = dataType;
            variableParam["IOType"] = ioType;
            variableParam["OPC"] = opc;
            variableParam["PLCAddress"] = plcAddress;
            variableParam["StorageArea"] = storageArea;
            variableParam["SizePrefix"] = sizePrefix;
            variableParam["AddrOffset"] = addrOffset;
            variableParam["BitOffset"] = bitOffset;
            variableParam["OrderNumber"] = 0;

            ServerClient.CreateRequest("/PLC/AddVariable", variableParam)
                .Success((object variableIdObject) =>
                {
                    log.Debug("数据库模块成功添加PLC变量");

                    variableId = variableIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC变量");
                })
                .Request();

            if (variableId == null || variableId.Length < 1)
            {
                throw new NullReferenceException("无法添加三菱PLC变量");
            }

            log.Debug("调用数据库模块添加PLC变量分组关系");

            // Links the new variable to the group id from the context. A failed request is only
            // logged, so the addition goes on without the relation.
            JToken variableGroupParam = new JObject();
            variableGroupParam["GroupId"] = groupId;
            variableGroupParam["VariableId"] = variableId;

            ServerClient.CreateRequest("/PLC/VariableGroup/AddRelation", variableGroupParam)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功添加PLC变量分组关系");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PLC变量分组关系");
                })
                .Request();

            log.Debug("调用内存管理模块添加PLC变量的内存变量");

            // The memory variable sits under the group's memory block (MBlockId) and is keyed by
            // the variable id. It starts at bit position mAddrOffset and takes the data type's
            // Size.
            string mVariableId = null;
            JToken mVariableParam = new JObject();
            mVariableParam["ParentId"] = mBlockId;
            mVariableParam["DataId"] = variableId;
            mVariableParam["StorageArea"] = "M3";
            mVariableParam["Category"] = "PLC";
            mVariableParam["StartIndex"] = mAddrOffset;
            mVariableParam["Size"] = size;

            // A failed insert leaves mVariableId null and stops the addition below.
            ServerClient.CreateRequest("/TMMM/InsertVariable", mVariableParam)
                .Success((object mVariableIdObject) =>
                {
                    log.Debug("内存管理模块成功添加PLC变量的内存变量");

                    mVariableId = mVariableIdObject as string;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功添加PLC变量的内存变量");
                })
                .Request();

            if (mVariableId == null || mVariableId.Length < 1)
            {
                throw new NullReferenceException("无法添加PLC变量的内存变量：" + name);
            }

            log.Debug("调用内存管理模块获取PLC变量的内存地址");

            // address starts at 0, so addressFound is what tells a real address of 0 apart from no
            // reply.
            int address = 0;
            bool addressFound = false;

            ServerClient.CreateRequest("/TMMM/Variable/GetAbsoluteAddress", mVariableId)
                .Success((object addressObject) =>
                {
                    log.Debug("内存管理模块成功获取PLC变量的内存地址");

                    // This cast assumes the reply is a boxed int. If the request fails, the check
                    // below stops the addition.
                    address = (int)addressObject;
                    addressFound = true;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "内存管理模块未能成功获取PLC变量的内存地址");
                })
                .Request();

            if (!addressFound)
            {
                throw new NullReferenceException("无法获取PLC变量的内存地址：" + name);
            }

            log.Debug("调用全局管理模块获取PLC变量的地址");

            // The absolute memory address is sent to the global module, and its reply supplies the
            // AddrOffset and BitOffset written to the global variable.
            JToken addressJToken2 = null;

            ServerClient.CreateRequest("/CALVOMEX/GenerateAddress", address)
                .Success((object addressObject) =>
                {
                    log.Debug("全局管理模块成功获取PLC变量的地址");

                    addressJToken2 = addressObject as JToken;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局管理模块未能成功获取PLC变量的地址");
                })
                .Request();

            int globalAddrOffset = addressJToken2.Value<int>("AddrOffset");
            int globalBitOffset = addressJToken2.Value<int>("BitOffset");

            log.Debug("调用全局变量管理模块添加PLC变量的全局变量");

            // The global variable takes the global group id and name from the context, the
            // database id as DataId, and the global offsets rather than the PLC ones. A failed
            // request is only logged, so AddVariable returns normally with the PLC and memory
            // records in place.
            JToken gVariableParam = new JObject();
            gVariableParam["Name"] = name;
            gVariableParam["DataId"] = variableId;
            gVariableParam["GroupId"] = ggroupId;
            gVariableParam["GroupName"] = ggroupName;
            gVariableParam["DataType"] = dataType;
            gVariableParam["StorageArea"] = "M3";
            gVariableParam["AddrOffset"] = globalAddrOffset;
            gVariableParam["BitOffset"] = globalBitOffset;
            gVariableParam["OPC"] = opc;
            gVariableParam["Category"] = "PLC";

            ServerClient.CreateRequest("/CALVOMEX/AddVariable", gVariableParam)
                .Success((object _) =>
                {
                    log.Debug("全局变量管理模块成功添加PLC变量的全局变量");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功添加PLC变量的全局变量");
                })
                .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// param goes unchanged as the request body. Only this one database request is made; a
        /// failure is logged, and the method still returns normally.
        /// </summary>
        public void DeleteVariableList(string param)
        {
            log.Debug("删除三菱PLC变量列表...");

            log.Debug("调用数据库模块删除PLC变量列表");

            ServerClient.CreateRequest("/PLC/DeleteVariableList", param)
                .Success((object _) =>
                {
                    log.Debug("数据库模块成功删除PLC变量列表");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量列表");
                })
                .Request();

            log.Debug("删除完成");
        }

    }
}
