/*
 * Declares a variable update by id, name, opc flag and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelStatusObserverMapper
    {
        int UpdateVariable(string variableId, string name, bool opc, string desc);
    }
}
