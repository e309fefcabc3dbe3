/*
 * Declares variable updates keyed by data id, plus a group-name update keyed by group id; each
 * returns an int.
 */
namespace PelmeDor.Common.CALVOMEX.Dao
{
    public interface IGlobalVariableMapper
    {
        int UpdateGroupName(string groupId, string groupName);
        int UpdateVariableId(string dataId, int varaibleId);
        int UpdateVariable(string dataId, string name, string dataType, bool opc, string desc);
        int UpdateVariableWithDataType(string dataId, string name, string dataType, bool opc, string desc);
    }
}
