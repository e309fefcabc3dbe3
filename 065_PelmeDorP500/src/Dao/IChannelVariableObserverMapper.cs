/*
 * Updates a variable's name, OPC flag and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelVariableObserverMapper
    {
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
