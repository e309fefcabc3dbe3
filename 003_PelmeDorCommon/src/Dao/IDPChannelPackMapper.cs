/*
 * Mapper contract updating a pack's description by id and returning an int.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    public interface IDPChannelPackMapper
    {
        int UpdatePack(string packId,string description);
    }
}
