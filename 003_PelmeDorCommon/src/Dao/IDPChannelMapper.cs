/*
 * Mapper contract with two channel updates, one of which also sets an opc flag; both return ints.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace PelmeDor.Common.Dao
{
    public interface IDPChannelMapper
    {
        int UpdateChannel(string channelId,string name,bool opc,string desc);

        int UpdateName(string channelId, string name, string desc);
    }
}
