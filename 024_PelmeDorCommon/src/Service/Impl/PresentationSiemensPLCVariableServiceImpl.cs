/*
 * Decides, for each Siemens PLC variable being allocated, whether it can join the variable group
 * held in the context token or needs a new group, then passes the variable on to the transport
 * variable service. The context must carry ParentId, a StorageArea object with Name and MBlock.Id,
 * and optionally the current VariableGroup. Whenever a group is created through the group service,
 * it replaces VariableGroup in the context, so later calls sharing that context build on it.
 * AllocVariableList relies on this by reusing one context for the whole array.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name="PresentationSiemensPLCVariableService", Type=typeof(IPresentationSiemensPLCVariableService))]
    public class PresentationSiemensPLCVariableServiceImpl: IPresentationSiemensPLCVariableService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportSiemensPLCVariableGroupService")]
        public ITransportSiemensPLCVariableGroupService GroupService;
        [AppResource("TransportSiemensPLCVariableService")]
        public ITransportSiemensPLCVariableService VariableService;


        /// <summary>
        /// Variables are handled in array order with one shared context, so the group chosen or
        /// created for one variable is the starting point for the next.
        /// </summary>
        public void AllocVariableList(JToken contextJToken, JArray variableJArray)
        {
            foreach (var variableJToken in variableJArray)
            {
                AllocVariable(contextJToken, variableJToken);
            }
        }

        /// <summary>
        /// StorageArea and StorageArea.MBlock must be present in the context, because Name and Id
        /// are read from them without a null check. Each branch that needs a new group builds the
        /// same four-field request, starting the group at this variable's AddrOffset.
        /// </summary>
        public void AllocVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("分配西门子PLC变量...");
            string parentId = contextJToken.Value<string>("ParentId");

            JToken storageAreaJToken = contextJToken["StorageArea"];
            JToken varGroupJToken = contextJToken["VariableGroup"];

            string storageArea = storageAreaJToken.Value<string>("Name");
            JToken mBlockJToken = storageAreaJToken["MBlock"];
            string mBlockId = mBlockJToken.Value<string>("Id");

            int addrOffset = variableJToken.Value<int>("AddrOffset");
            // No group in the context yet, so the first variable always opens one.
            if (varGroupJToken == null)
            {
                JToken newGroupJToken = new JObject();
                newGroupJToken["ParentId"] = parentId;
                newGroupJToken["StorageArea"] = storageArea;
                newGroupJToken["AddrOffset"] = addrOffset;
                newGroupJToken["ParentMBlockId"] = mBlockId;
                varGroupJToken = GroupService.CreateGroup(newGroupJToken);
                contextJToken["VariableGroup"] = varGroupJToken;
            }
            else
            {
                int varCount = varGroupJToken.Value<int>("VarCount");
                // The comparison is strict, so a count equal to MAX_VARIABLE still reuses the
                // current group.
                if (varCount > PLCConstantClass.MAX_VARIABLE)
                {
                    JToken newGroupJToken = new JObject();
                    newGroupJToken["ParentId"] = parentId;
                    newGroupJToken["StorageArea"] = storageArea;
                    newGroupJToken["AddrOffset"] = addrOffset;
                    newGroupJToken["ParentMBlockId"] = mBlockId;
                    varGroupJToken = GroupService.CreateGroup(newGroupJToken);
                    contextJToken["VariableGroup"] = varGroupJToken;
                }
                else if (storageArea == "T" || storageArea == "C")
                {
                    int groupAddrOffset = varGroupJToken.Value<int>("AddrOffset");
                    if (groupAddrOffset != addrOffset)
                    {
                        JToken newGroupJToken = new JObject();
                        newGroupJToken["ParentId"] = parentId;
                        newGroupJToken["StorageArea"] = storageArea;
                        newGroupJToken["AddrOffset"] = addrOffset;
                        newGroupJToken["ParentMBlockId"] = mBlockId;
                        varGroupJToken = GroupService.CreateGroup(newGroupJToken);
                        contextJToken["VariableGroup"] = varGroupJToken;
                    }
                }
                else
                {
                    // For other areas, a variable at or below the group's EndAddress reuses the
                    // group. Only a jump beyond it by more than 2 starts a new one: with
                    // EndAddress 10, offset 12 stays (gap 2) and offset 13 creates a group (gap
                    // 3).
                    int groupEndAddress = varGroupJToken.Value<int>("EndAddress");
                    if (addrOffset > groupEndAddress)
                    {
                        int equDwordNum = addrOffset - groupEndAddress;
                        if (equDwordNum > 2)
                        {
                            JToken newGroupJToken = new JObject();
                            newGroupJToken["ParentId"] = parentId;
                            newGroupJToken["StorageArea"] = storageArea;
                            newGroupJToken["AddrOffset"] = addrOffset;
                            newGroupJToken["ParentMBlockId"] = mBlockId;
                            varGroupJToken = GroupService.CreateGroup(newGroupJToken);
                            contextJToken["VariableGroup"] = varGroupJToken;
                        }
                    }
                }
            }
            // Runs for every variable, with the context now holding the group the variable belongs
            // to.
            VariableService.AllocVariable(contextJToken, variableJToken);
            log.Debug("分配完成");
        }
    }
}
