/*
 * Creates variables for an interface submodule. For each variable it derives a name and
 * description, adds a database record, adds a memory variable that returns an address, and, unless
 * the data type is "UNKNOWN", registers a global variable at that address. The steps run in a
 * fixed order because each one needs the id or address produced by the one before it. A failed
 * step stops the later steps for that variable only and is logged, not thrown.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableAService", Type = typeof(IDataLinkProfiNetVariableAService))]
    public class DataLinkProfiNetVariableAServiceImpl : IDataLinkProfiNetVariableAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Creates the memory variable and returns the address token whose AddrOffset and BitOffset
        /// feed the global variable.
        /// </summary>
        [AppResource("ProfiNetVariableMemoryHelper")]
        public IProfiNetVariableMemoryHelper MemoryHelper;
        
        /// <summary>
        /// Registers the global variable once a memory address exists.
        /// </summary>
        [AppResource("ProfiNetVariableCALVOMEXHelper")]
        public IProfiNetVariableCALVOMEXHelper CALVOMEXHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null or empty array does nothing. Every entry is added with the same shared param, and
        /// one failed entry does not stop the rest, since AddVariable only logs and returns.
        /// </summary>
        public void AddVariableList(JToken addVariableListParam, JArray variableJArray)
        {
            log.Debug("添加PROFINET变量列表...");

            if (variableJArray != null && variableJArray.Count >= 1)
            {
                foreach (var variableJToken in variableJArray)
                {
                    AddVariable(addVariableListParam, variableJToken);
                }
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// addVariableParam holds the context shared by all variables, while variableJToken holds
        /// the per-variable DataType, Size, OPC and OrderNumber.
        /// </summary>
        public void AddVariable(JToken addVariableParam, JToken variableJToken)
        {
            log.Debug("添加PROFINET变量...");

            string iSubmoduleId = addVariableParam.Value<string>("ParentId");
            string groupId = addVariableParam.Value<string>("GGroupId");
            string groupName = addVariableParam.Value<string>("GGroupName");
            string name = addVariableParam.Value<string>("Name");
            string description = addVariableParam.Value<string>("Description");
            string mblockId = addVariableParam.Value<string>("MBlockId");
            string storageArea = addVariableParam.Value<string>("StorageArea");
            string ioType = addVariableParam.Value<string>("IOType");

            string dataType = variableJToken.Value<string>("DataType");
            int size = variableJToken.Value<int>("Size");
            bool OPC = variableJToken.Value<bool>("OPC");
            int orderNumber = variableJToken.Value<int>("OrderNumber");

            string IOTypeString = null;
            // The mapped text is used only in the description. The raw ioType string is still sent
            // to the database.
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                IOTypeString = "Input";
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                IOTypeString = "Output";
            }
            else
            {
                IOTypeString = "Unknown";
            }

            // Name example: Name "Dev1_ISMX1", StorageArea "A", OrderNumber 3 gives
            // "Dev1_ISMX1_CHA03". PadLeft only pads up to two digits, so 123 stays "123".
            StringBuilder variableNameSB = new StringBuilder(name);
            variableNameSB.Append("_CH");
            variableNameSB.Append(storageArea);
            variableNameSB.Append(orderNumber.ToString().PadLeft(2, '0'));
            string variableName = variableNameSB.ToString();

            // Description example: "Dev1 desc", Input, OrderNumber 3 gives "Dev1 desc Input
            // Variable(3)". The order number is not padded here.
            StringBuilder descriptionSB = new StringBuilder(description);
            descriptionSB.Append(" ");
            descriptionSB.Append(IOTypeString);
            descriptionSB.Append(" Variable(");
            descriptionSB.Append(orderNumber.ToString());
            descriptionSB.Append(")");
            string variableDescription = descriptionSB.ToString();

            log.Debug("调用数据库模块添加PROFINET变量");
            string variableId = null;
            {
                JToken variableCreateParam = new JObject();
                variableCreateParam["ParentId"] = iSubmoduleId;
                variableCreateParam["Name"] = variableName;
                variableCreateParam["DataType"] = dataType;
                variableCreateParam["IOType"] = ioType;
                variableCreateParam["Size"] = size;
                variableCreateParam["OPC"] = OPC;
                variableCreateParam["OrderNumber"] = orderNumber;
                variableCreateParam["Description"] = variableDescription;

                // variableId is set only in the Success callback and is read right after
                // Request(), so the callback must have completed by then. A non-string result
                // leaves it null.
                ServerClient.CreateRequest("/ProfiNet/AddVariable", variableCreateParam)
                    .Success((object variableIdObject) =>
                    {
                        log.Debug("数据库模块成功添加PROFINET变量");
                        variableId = variableIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功添加PROFINET变量");
                    })
                    .Request();
            }

            // Without a database id, neither the memory variable nor the global variable is
            // created.
            if (string.IsNullOrEmpty(variableId))
            {
                log.Error("无法添加PROFINET变量");
                log.Debug("添加完成");
                return;
            }

            log.Debug("添加PROFINET变量的内存变量");
            {
                JToken pMemoryVariableAddParam = new JObject();
                // The memory variable is linked to the database record through DataId and reuses
                // the same description.
                pMemoryVariableAddParam["DataId"] = variableId;
                pMemoryVariableAddParam["MBlockId"] = mblockId;
                pMemoryVariableAddParam["StorageArea"] = storageArea;
                pMemoryVariableAddParam["Size"] = size;
                pMemoryVariableAddParam["Description"] = variableDescription;
                JToken addressJToken = MemoryHelper.AddVariable(pMemoryVariableAddParam);

                // With no address, no global variable is created, but the database record and any
                // memory variable already added stay in place.
                if (addressJToken == null)
                {
                    log.Error("无法添加PROFINET变量的内存变量");
                }
                else
                {
                    int addressOffset = addressJToken.Value<int>("AddrOffset");
                    int bitOffset = addressJToken.Value<int>("BitOffset");

                    // "UNKNOWN" variables get a database record and memory but no global variable.
                    // The OPC update in the transport service skips them the same way.
                    if (dataType != "UNKNOWN")
                    {
                        log.Debug("添加PROFINET变量的全局变量");
                        JToken variableAddParam = new JObject();
                        variableAddParam["DataId"] = variableId;
                        variableAddParam["GroupId"] = groupId;
                        variableAddParam["GroupName"] = groupName;
                        variableAddParam["Name"] = variableName;
                        variableAddParam["DataType"] = dataType;
                        variableAddParam["StorageArea"] = storageArea;
                        variableAddParam["AddrOffset"] = addressOffset;
                        variableAddParam["BitOffset"] = bitOffset;
                        variableAddParam["OPC"] = OPC;
                        variableAddParam["Description"] = variableDescription;
                        // The global variable reuses the database id as DataId, which is the key
                        // the transport service uses later when updating OPC.
                        CALVOMEXHelper.AddVariable(variableAddParam);
                    }
                }
            }

            log.Debug("添加完成");
        }
    }
}
