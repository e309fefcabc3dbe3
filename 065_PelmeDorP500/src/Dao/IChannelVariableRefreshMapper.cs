/*
 * Updates a variable's name and description by id and returns an integer.
 */
namespace PelmeDor.P500.Dao
{
    public interface IChannelVariableRefreshMapper
    {
        int UpdateVariable(string variableId, string name, string desc);
    }
}
