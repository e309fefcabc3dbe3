using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVariableGroupAService", Type = typeof(IDataLinkProfiNetVariableGroupAService))]
    public class DataLinkProfiNetVariableGroupAServiceImpl : IDataLinkProfiNetVariableGroupAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();


        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource("DataLinkProfiNetCPUCMemoryHelper")]
        public IDataLinkProfiNetCPUCMemoryHelper CPUMemoryHelper;
        [AppResource("ProfiNetVariableGroupMemoryHelper")]
        public IProfiNetVariableGroupMemoryHelper MemoryHelper;
        [AppResource("DataLinkProfiNetVariableAService")]
        public IDataLinkProfiNetVariableAService VariableService;
        [AppResource("PresentationProfiNetDataLengthPresetBService")]
        public IPresentationProfiNetDataLengthPresetBService PresentationPresetService;
        [AppResource("TransportProfiNetDataLengthPresetService")]
        public ITransportProfiNetDataLengthPresetService TransportPresetService;
        /// <summary>
        /// Adds every group of a list under one shared parameter object, which carries ParentId,
        /// Name, Description and TGSDId for all of them.
        /// </summary>
        public void AddGroupList(JToken addGroupListParam, JArray groupJArray)
        {
            log.Debug("添加PROFINET变量分组列表...");


            // With no groups supplied, the list is fetched from the hardware module by TGSDId. If
            // that fetch fails too, nothing is added.
            if (groupJArray == null || groupJArray.Count < 1)
            {
                String tgsdId = addGroupListParam.Value<String>("TGSDId");


                log.Debug("调用硬件模块获取PROFINET变量分组列表");
                ServerClient.CreateRequest("/Hardware/ProfiNet/Variable/GetGroupList", tgsdId)
                    .Success(delegate (Object groupListObject)
                    {
                        log.Debug("硬件模块成功获取PROFINET变量分组列表");
                        groupJArray = groupListObject as JArray;
                    })
                    .Error(delegate (Exception ex)
                    {
                        log.Error(ex, "硬件模块未能成功获取PROFINET变量分组列表");
                    })
                    .Request();
            }


            if (groupJArray != null && groupJArray.Count > 0)
            {
                // OrderNumber is rewritten in list order, 0, 1, 2 and so on, overwriting any value
                // the entries carried. The tokens are changed in place, so the caller's array sees
                // the new numbers.
                Int32 orderNumber = 0;
                foreach (JToken groupJToken in groupJArray)
                {
                    groupJToken["OrderNumber"] = orderNumber;
                    ++orderNumber;


                    AddGroup(addGroupListParam, groupJToken);
                }
            }


            log.Debug("添加完成");
        }

        public void AddGroup(JToken addGroupParam, JToken groupJToken)
        {
            log.Debug("添加PROFINET变量分组...");


            String parentId = addGroupParam.Value<String>("ParentId");
            String groupName = addGroupParam.Value<String>("Name");
            String description = addGroupParam.Value<String>("Description");
            String gGroupId = addGroupParam.Value<String>("GGroupId");
            String gGroupName = addGroupParam.Value<String>("GGroupName");
            String tabName = groupJToken.Value<String>("TabName");
            String ioType = groupJToken.Value<String>("IOType");
            Int32 size = groupJToken.Value<Int32>("Size");
            Int32 addrIn = groupJToken.Value<Int32>("AddrIn");
            Int32 addrOut = groupJToken.Value<Int32>("AddrOut");
            Int32 orderNumber = groupJToken.Value<Int32>("OrderNumber");
            JArray variableJArray = groupJToken["VariableList"] as JArray;
            // A group without variables is skipped entirely: no database record, memory block or
            // count change is made for it.
            if (variableJArray == null || variableJArray.Count < 1)
            {
                log.Debug("添加完成");
                return;
            }


            String storageArea = null;
            Int32 startIndex = 0;
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                storageArea = "I";
                startIndex = addrIn * 8;
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                storageArea = "Q";
                startIndex = addrOut * 8;
            }
            else
            {
                log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                log.Debug("添加完成");
                return;
            }


            // The stored group name joins the shared name and the tab name, e.g. Name "Pump" with
            // TabName "In" gives "Pump_In".
            StringBuilder groupSignalNameBuilder = new StringBuilder(groupName);
            groupSignalNameBuilder.Append("_");
            groupSignalNameBuilder.Append(tabName);
            String groupSignalName = groupSignalNameBuilder.ToString();


            // The description gets the tab name in brackets, e.g. "Main line" with TabName "In"
            // becomes "Main line IO(In)". This text is reused for the memory group.
            StringBuilder groupDescriptionBuilder = new StringBuilder(description);
            groupDescriptionBuilder.Append(" IO(");
            groupDescriptionBuilder.Append(tabName);
            groupDescriptionBuilder.Append(")");
            String groupDescription = groupDescriptionBuilder.ToString();


            log.Debug("调用数据库模块添加PROFINET变量分组");
            // The group record is created first because its returned id becomes the DataId of the
            // memory group and the ParentId of the variables. Without it nothing else can be
            // linked, so the method stops.
            String groupId = null;
            JToken addGroupJToken = new JObject();
            addGroupJToken["ParentId"] = parentId;
            addGroupJToken["TabName"] = tabName;
            addGroupJToken["Name"] = groupSignalName;
            addGroupJToken["IOType"] = ioType;
            addGroupJToken["Size"] = size;
            addGroupJToken["OrderNumber"] = orderNumber;
            addGroupJToken["Description"] = groupDescription;
            ServerClient.CreateRequest("/ProfiNet/Variable/AddGroup", addGroupJToken)
                .Success(delegate (Object groupIdObject)
                {
                    log.Debug("数据库模块成功添加PROFINET变量分组");
                    groupId = groupIdObject as String;
                })
                .Error(delegate (Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET变量分组");
                })
                .Request();
            if (String.IsNullOrEmpty(groupId))
            {
                log.Error("无法添加PROFINET变量分组");
                log.Debug("添加完成");
                return;
            }


            // If no CPU memory group exists for the storage area, the database group stays but
            // gets no memory block or variables.
            JToken cpuGroupJToken = CPUMemoryHelper.GetGroupByStorageArea(storageArea);
            if (cpuGroupJToken == null)
            {
                log.Error("无法获取控制器设备PROFINET内存分组");
                log.Debug("添加完成");
                return;
            }
            String parentMemoryId = cpuGroupJToken.Value<String>("Id");


            log.Debug("添加PROFINET变量分组的内存分组");
            // Size is rounded up to a whole multiple of 8, with a minimum of 8. Size 3 gives 8;
            // Size 13 gives 16 (13 / 8 = 1, plus 1, times 8); Size 16 stays 16; Size 0 or below
            // gives 8.
            Int32 memoryGroupSize = size;
            if (size < 8)
            {
                memoryGroupSize = 8;
            }
            else
            {
                Int32 mod = size % 8;
                if (mod != 0)
                {
                    Int32 quo = size / 8;
                    Int32 plus = quo + 1;
                    memoryGroupSize = plus * 8;
                }
            }


            JToken addMemoryGroupJToken = new JObject();
            addMemoryGroupJToken["ParentId"] = parentMemoryId;
            addMemoryGroupJToken["DataId"] = groupId;
            addMemoryGroupJToken["StorageArea"] = storageArea;
            addMemoryGroupJToken["StartIndex"] = startIndex;
            addMemoryGroupJToken["Size"] = memoryGroupSize;
            addMemoryGroupJToken["Description"] = groupDescription;
            // The memory block id links the variables to their reserved memory. An empty id ends
            // the method before any variable is added.
            String mblockId = MemoryHelper.AddGroup(addMemoryGroupJToken);
            if (String.IsNullOrEmpty(mblockId))
            {
                log.Error("无法添加PROFINET变量分组的内存分组");
                log.Debug("添加完成");
                return;
            }


            // Variables are added under the new group id. GGroupId carries the shared ParentId,
            // and GGroupName carries the shared name.
            JToken addVariableListJToken = new JObject();
            addVariableListJToken["ParentId"] = groupId;
            addVariableListJToken["Name"] = groupName;
            addVariableListJToken["Description"] = description;
            addVariableListJToken["GGroupId"] = parentId;
            addVariableListJToken["GGroupName"] = groupName;
            addVariableListJToken["MBlockId"] = mblockId;
            addVariableListJToken["StorageArea"] = storageArea;
            addVariableListJToken["IOType"] = ioType;
            VariableService.AddVariableList(addVariableListJToken, variableJArray);


            // The preset count grows by the raw Size, not by the rounded memory size: an
            // InputLengthCount of 16 plus a group of Size 13 becomes 29. With no preset reachable
            // from the parent id, the counts are left alone.
            JToken presetJToken = PresentationPresetService.GetPresetByReference(parentId);
            if (presetJToken != null)
            {
                String presetId = presetJToken.Value<String>("Id");
                if (ioType == ProfiNetVariableIOTypeEnum.Input)
                {
                    Int32 lengthCount = presetJToken.Value<Int32>("InputLengthCount");
                    lengthCount += size;
                    JToken updateCountJToken = new JObject();
                    // The preset's own id goes under "Id", the key the preset service reads.
                    updateCountJToken["Id"] = presetId;
                    updateCountJToken["Count"] = lengthCount;
                    TransportPresetService.UpdateInputLengthCount(updateCountJToken);
                }
                else if (ioType == ProfiNetVariableIOTypeEnum.Output)
                {
                    // Output groups update OutputLengthCount the same way, through their own
                    // request.
                    Int32 lengthCount = presetJToken.Value<Int32>("OutputLengthCount");
                    lengthCount += size;
                    JToken updateCountJToken = new JObject();
                    updateCountJToken["Id"] = presetId;
                    updateCountJToken["Count"] = lengthCount;
                    TransportPresetService.UpdateOutputLengthCount(updateCountJToken);
                }
                else
                {
                    log.Error("无法识别的PROFINET读写类型: {0}", ioType);
                }
            }


            log.Debug("添加完成");
        }
    }
}
