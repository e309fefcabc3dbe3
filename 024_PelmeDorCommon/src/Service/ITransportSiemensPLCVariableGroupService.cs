/*
 * Declares group operations: CreateGroup returns a JToken for a JToken argument, while the list
 * and single deletes return nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportSiemensPLCVariableGroupService
    {
        JToken CreateGroup(JToken param);
        void DeleteGroupList(JToken param);
        void DeleteGroup(JToken param);
    }
}
