/*
 * Declares a variable update by id, name and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelStatusRefreshMapper
    {
        int UpdateVariable(string variableId, string name, string desc);
    }
}
