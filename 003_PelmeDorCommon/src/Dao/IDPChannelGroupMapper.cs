/*
 * Mapper contract updating a group's description by id and returning an int.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    public interface IDPChannelGroupMapper
    {
        int UpdateGroup(string groupId,string description);
    }
}
