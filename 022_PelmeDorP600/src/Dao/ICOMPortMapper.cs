/*
 * Declares COM port persistence: a full update from JSON and an enable-flag update by port id,
 * both returning an int.
 */
namespace PelmeDor.P600.Dao
{
    using Newtonsoft.Json.Linq;

    public interface ICOMPortMapper
    {
        int UpdatePort(JToken param);

        int UpdateEnable(string portId, bool enable);
    }
}
