/*
 * Places PLC variables into variable groups during allocation. AllocVariableList passes one shared
 * context to AllocVariable for every variable, in array order. AllocVariable decides whether the
 * current group in the context can take the variable or whether a new group must be created
 * through the transport group service. It stores that group back into the context under
 * VariableGroup and then hands the variable to the transport variable service. Because the context
 * is shared and changed along the way, the order of the variables decides where the group
 * boundaries fall.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "PresentationMitsubishiPLCVariableService",
        Type = typeof(IPresentationMitsubishiPLCVariableService)
    )]
    public class PresentationMitsubishiPLCVariableServiceImpl
        : IPresentationMitsubishiPLCVariableService
    {

        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("TransportMitsubishiPLCVariableGroupService")]
        public ITransportMitsubishiPLCVariableGroupService GroupService;

        [AppResource("TransportMitsubishiPLCVariableService")]
        public ITransportMitsubishiPLCVariableService VariableService;

        /// <summary>
        /// Nothing is cloned here: the VariableGroup that one call sets is the one the next call
        /// sees.
        /// </summary>
        public void AllocVariableList(JToken contextJToken, JArray variableJArray)
        {
            foreach (JToken variableJToken in variableJArray)
            {
                AllocVariable(contextJToken, variableJToken);
            }
        }

        public void AllocVariable(JToken contextJToken, JToken variableJToken)
        {
            log.Debug("分配三菱PLC变量...");

            string parentId = contextJToken.Value<string>("ParentId");

            JToken storageAreaJToken = contextJToken["StorageArea"];
            JToken groupJToken = contextJToken["VariableGroup"];

            string name = storageAreaJToken.Value<string>("Name");

            JToken mBlockJToken = storageAreaJToken["MBlock"];
            string parentMBlockId = mBlockJToken.Value<string>("Id");

            int addrOffset = variableJToken.Value<int>("AddrOffset");

            // A new group starts at this variable's AddrOffset when there is no group yet, when
            // the current group has more than MAX_VARIABLE variables, or when the variable lies
            // more than 2 past the group's EndAddress.
            if (groupJToken == null)
            {
                JToken groupParam = new JObject();
                groupParam["ParentId"] = parentId;
                groupParam["StorageArea"] = name;
                groupParam["AddrOffset"] = addrOffset;
                groupParam["ParentMBlockId"] = parentMBlockId;

                groupJToken = GroupService.CreateGroup(groupParam);

                contextJToken["VariableGroup"] = groupJToken;
            }
            else
            {
                int varCount = groupJToken.Value<int>("VarCount");

                if (varCount > PLCConstantClass.MAX_VARIABLE)
                {
                    JToken groupParam = new JObject();
                    groupParam["ParentId"] = parentId;
                    groupParam["StorageArea"] = name;
                    groupParam["AddrOffset"] = addrOffset;
                    groupParam["ParentMBlockId"] = parentMBlockId;

                    groupJToken = GroupService.CreateGroup(groupParam);

                    contextJToken["VariableGroup"] = groupJToken;
                }
                else
                {
                    int endAddress = groupJToken.Value<int>("EndAddress");

                    // For example, with EndAddress 10, AddrOffset 12 is a gap of 2 and stays in
                    // the group, while 13 is a gap of 3 and starts a new group. An offset at or
                    // below EndAddress never starts a new group here.
                    if (addrOffset > endAddress)
                    {
                        int artOffset = addrOffset - endAddress;

                        if (artOffset > 2)
                        {
                            JToken groupParam = new JObject();
                            groupParam["ParentId"] = parentId;
                            groupParam["StorageArea"] = name;
                            groupParam["AddrOffset"] = addrOffset;
                            groupParam["ParentMBlockId"] = parentMBlockId;

                            groupJToken = GroupService.CreateGroup(groupParam);

                            contextJToken["VariableGroup"] = groupJToken;
                        }
                    }
                }
            }

            // The transport variable service gets the context with VariableGroup already set, so
            // the variable goes into the group chosen above. VarCount and EndAddress are read from
            // that group token, and this method does not change them itself.
            VariableService.AllocVariable(contextJToken, variableJToken);

            log.Debug("分配完成");
        }

    }
}
