/*
 * Declares a hub update by parent id with name and description, returning an int.
 */
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelGroupHubMapper
    {
        int UpdateHubByParentId(string parentId, string name, string desc);
    }
}
